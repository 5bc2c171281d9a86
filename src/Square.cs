/*
 * Holds one grid cell: its terrain type, a resource stock and an optional animal. ToGameObject
 * builds the sprite, with the animal as a child, under UI.grid; Visible, Perish and
 * CheckLowResource use that gameObject, so it must run first. Settlers draw from the cell through
 * GatherResources and HuntResources, and Perish turns it into empty grass.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public class Square {
	public SquareType squareType;
	public KeyValuePair<Resource, int> resource;
	public Animal animal;
	public GameObject gameObject;
	/// <summary>
	/// Set by the first gather; the Low marker stays hidden until then.
	/// </summary>
	private bool discovered;

	public Square(SquareType _squareType) {
		this.squareType = _squareType;
	}

	public GameObject ToGameObject(int x, int y, bool visible = false) {

		gameObject = squareType == SquareType.Camp ? GameObject.Instantiate(Resources.Load("Prefabs/SquareCamp")) as GameObject : GameObject.Instantiate(Resources.Load("Prefabs/Square")) as GameObject;
		gameObject.name = this.squareType + "[" + x + "," + y + "]";

		SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
		renderer.sprite = GameManager.data.squareSprites[squareType];

		if (this.animal != null) {
			GameObject animalObject = animal.ToGameObject();
			animalObject.transform.SetParent(gameObject.transform);
		}

		if (visible) {
			Visible(visible);
		}

		gameObject.transform.position = new Vector2(x, y);
		gameObject.transform.SetParent(UI.grid.transform);

		this.CheckLowResource();

		return gameObject;
	}

	public void Visible(bool visible) {
		Transform nighttimeTransform = gameObject.transform.FindChild("NightTime");
		nighttimeTransform.gameObject.SetActive(!visible);
	}

	public KeyValuePair<Resource, int> GatherResources(int skill, bool crit) {
		discovered = true;

		// A crit doubles skill before clamping: skill 3 with a crit asks for 6, and with 4 units
		// left it returns 4.
		int giveAmount = crit ? skill * 2 : skill;

		giveAmount = giveAmount > this.resource.Value ? this.resource.Value : giveAmount;

		this.resource = new KeyValuePair<Resource, int>(
			this.resource.Key,
			this.resource.Value - giveAmount
		);

		return new KeyValuePair<Resource, int>(
			this.resource.Key,
			giveAmount
		);
	}

	public KeyValuePair<Resource, int> HuntResources(Settler settler, bool crit) {
		animal.discovered = true;

		int taskToolAttributeMod = settler.currentTask.taskTool != null ? settler.currentTask.taskTool.GetAttribute("Attack") : 0;

		// Power is the settler's Attack plus the tool's Attack, doubled on a crit.
		int power = crit ? (settler.GetAttribute("Attack") + taskToolAttributeMod) * 2 : settler.GetAttribute("Attack") + taskToolAttributeMod;

		bool dead = animal.LoseHealth(power);

		// Resources come only from a kill, sized by Gather plus the tool's Gather; a hit that does
		// not kill returns 0 of the animal's resource kind.
		if (dead) {
			int taskToolAttributeResourceMod = settler.currentTask.taskTool != null ? settler.currentTask.taskTool.GetAttribute("Gather") : 0;
			animal.CheckLowResource();
			return animal.GetResource(settler.GetAttribute("Gather") + taskToolAttributeResourceMod);
		}	

		return new KeyValuePair<Resource, int>(animal.resource.Key, 0);	
	}

	public void SpawnAnimal(Animal spawnAnimal) {
		animal = spawnAnimal;
		GameObject gameObject = animal.ToGameObject();
		// Passing false keeps the animal's local transform, placing it relative to the square.
		gameObject.transform.SetParent(this.gameObject.transform, false);
	}

	public void Perish() {
		resource = new KeyValuePair<Resource,int>(resource.Key, 0);
		// Only water squares lose their animal; on other types the animal stays after the square
		// becomes grass.
		if (squareType == SquareType.Water && animal != null) {
			animal.Clean();
			animal = null;
		}

		squareType = SquareType.Grass;
		SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
		renderer.sprite = GameManager.data.squareSprites[squareType];	
	}

	public void CheckLowResource() {
		if (squareType == SquareType.Camp) { return; }

		if (resource.Value > 0 && resource.Value < 10 && discovered) {
			gameObject.transform.FindChild("Low").GetComponent<SpriteRenderer>().enabled = true;
		}
		else {
			gameObject.transform.FindChild("Low").GetComponent<SpriteRenderer>().enabled = false;
		}
	}
}
