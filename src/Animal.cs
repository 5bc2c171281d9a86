/*
 * Models a huntable animal. A template built from data is cloned for each spawn with ShallowCopy,
 * which rolls a fresh resource amount, and ToGameObject then builds its sprite and animator.
 * Combat runs two ways: LoseHealth takes damage from settlers, marks death once and notifies
 * GameManager, and Attack strikes back at a settler. A dead animal hands out its resource through
 * GetResource. Animate, GetResource and CheckLowResource use the animator and gameObject fields,
 * so ToGameObject must run first.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Animal {
	public string id;
	public string name;
	public string description;
	public Animator animator;
	public RuntimeAnimatorController animatorController;
	public Dictionary<string, int> attributes;
	/// <summary>
	/// The resource kind this animal yields and how many units remain, rolled per clone in
	/// ShallowCopy.
	/// </summary>
	public KeyValuePair<Resource, int> resource;
	public State state;
	public int spawnRatio;

	private string resourceName;
	private int resourceMax;
	private GameObject gameObject;
	private string activeTrigger;

	/// <summary>
	/// Set when a settler hunts this animal; CheckLowResource shows the Low marker only once this
	/// is true.
	/// </summary>
	public bool discovered;

	public Animal(string _id, string _name, string _description, RuntimeAnimatorController _animator, Dictionary<string,int> _attributes, int _spawnRatio, string _resourceName, int _resourceMax) {
		id = _id;
		name = _name;
		description = _description;
		animatorController = _animator;
		attributes = _attributes;
		spawnRatio = _spawnRatio;
		resourceName = _resourceName;
		resourceMax = _resourceMax;
	}


	public GameObject ToGameObject() {
		gameObject = GameObject.Instantiate(Resources.Load("Prefabs/Animal")) as GameObject;
		gameObject.name = id;
		animator = gameObject.GetComponent<Animator>();
		animator.runtimeAnimatorController = animatorController;

		CheckLowResource();

		return gameObject;
	}

	public Animal ShallowCopy() {
		// MemberwiseClone copies references, so the clone's attributes dictionary is the same
		// object as the source's. Unity's integer Random.Range excludes its max, so resourceMax 20
		// yields 1 to 19 units.
		Animal newClone = (Animal)this.MemberwiseClone();
		newClone.resource = new KeyValuePair<Resource, int>(GameManager.data.resources[resourceName], Random.Range(1, resourceMax));
		return newClone;
	}	

	public void AddAttributes(Dictionary<string,VariableRange> newAttributes) {
		this.attributes = Util.AttributeUtil.CombineAttribute(this.attributes, newAttributes);
	}

	public void AddAttribute(KeyValuePair<string,VariableRange> newAttribute) {
		this.attributes = Util.AttributeUtil.CombineAttribute(this.attributes, new Dictionary<string,VariableRange>{ { newAttribute.Key, newAttribute.Value } });
	}		

	/// <summary>
	/// Missing attributes read as 0 and negatives are clamped to 0, so HP pushed below zero still
	/// reads as 0.
	/// </summary>
	public int GetAttribute(string attribute) {
		int val = attributes.ContainsKey(attribute) ? attributes[attribute] : 0;
		return val < 0 ? 0 : val;
	}	

	public void SetAttribute(string attribute, int value) {
		attributes[attribute] = value;
	}

	public bool LoseHealth(int power) {

		this.SetAttribute("HP", this.GetAttribute("HP") - power);

		bool dead = this.GetAttribute("HP") <= 0;

		// The state check makes the death side effects run once, even if a corpse keeps taking
		// hits.
		if (dead && this.state != State.Dead) {
			this.state = State.Dead;
			GameManager.instance.WatchAnimal(this);

			if (this.name == "Mammoth") {
				GameManager.instance.mammothVictory = true;
			}
		}	

		Animate();

		return dead;
	}

	public void AddResource(KeyValuePair<Resource, int> _resource) {
		this.resource = _resource;
	}

	/// <summary>
	/// Gives at most what remains: with 5 units left and skill 8, it returns 5 and leaves 0.
	/// </summary>
	public KeyValuePair<Resource, int> GetResource(int skill) {

		int giveAmount = skill;

		giveAmount = giveAmount > this.resource.Value ? this.resource.Value : giveAmount;

		this.resource = new KeyValuePair<Resource, int>(
			this.resource.Key,
			this.resource.Value - giveAmount
		);

		if (giveAmount > 0) {
			animator.SetInteger("Resources", this.resource.Value);
		}

		return new KeyValuePair<Resource, int>(
			this.resource.Key,
			giveAmount
		);
	}

	public void Attack(Settler settler) {
		bool attack = false;

		switch (settler.state) {
			case State.Attack:
				attack = true;
				break;

			case State.Walk:
			case State.Gather:
			case State.Flee:
				// Settlers that are walking, gathering or fleeing are struck with a chance of
				// Aggression percent, since Random.Range(0,100) yields 0 to 99. Settlers already
				// attacking are always struck, and those in any other state never are.
				attack = Random.Range(0,100) < this.GetAttribute("Aggression");
				break;
		}

		if (attack) {
			settler.LoseHealth(this.GetAttribute("Attack"));
			GameManager.ui.Log(
				this.name +
			" attacked " +
				settler.name + (settler.description != string.Empty ? " " + settler.description : string.Empty) +
			" for " +
				this.GetAttribute("Attack") +
			" damage (" +
				settler.GetAttribute("HP") +
			" left)");
		}
	}

	public void Clean() {
		GameObject.Destroy(gameObject);
	}

	public void Animate() {
		animator.ResetTrigger("IdleTrigger");
		animator.ResetTrigger("AttackTrigger");
		animator.ResetTrigger("DeadTrigger");
		animator.SetInteger("Resources", this.resource.Value);

		switch (state) {
			case State.Idle:
				activeTrigger = "IdleTrigger";
				break;

			case State.Attack:
				activeTrigger = "AttackTrigger";
				break;

			case State.Dead:
				activeTrigger = "DeadTrigger";
				break;
		}

		animator.SetTrigger(activeTrigger);
	}

	public void CheckLowResource() {
		// The marker shows for 1 to 9 remaining units.
		if (resource.Value > 0 && resource.Value < 10 && this.discovered) {
			gameObject.transform.FindChild("Low").GetComponent<SpriteRenderer>().enabled = true;
		}
		else {
			gameObject.transform.FindChild("Low").GetComponent<SpriteRenderer>().enabled = false;
		}
	}

}
