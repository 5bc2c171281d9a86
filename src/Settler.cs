/*
 * Drives one settler. It holds the settler's attributes, a queue of tasks, a grid position and a
 * state, and advances one step on each MakeMove call. MakeMove takes the next task, walks one tile
 * at a time to the task's cell, runs Task.Do, heads back to camp when asked, and completes the
 * task there. Walk changes the grid position at once, tweens the sprite, and reveals the
 * neighbouring squares when the tween ends. LoseHealth reacts to damage by dying, fleeing or
 * turning to fight. ToGameObject must run before MakeMove, Walk, Animate or CheckLowHealth, since
 * they use the animator and gameObject it sets.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

public class Settler {
	public string id;
	public string name;
	public string description;
	public Animator animator;
	public RuntimeAnimatorController animatorController;
	public Dictionary<string, int> attributes;
	/// <summary>
	/// Kept apart so GetBonusAttribute can report them; the constructor has already merged them
	/// into attributes.
	/// </summary>
	public Dictionary<string, int> bonusAttributes;

	public Task currentTask;
	public int currentPositionX;
	public int currentPositionY;

	public State state;
	public GameObject gameObject;

	/// <summary>
	/// Holds the last Task.Do result; while true, the settler walks back to camp and completes the
	/// task on arrival.
	/// </summary>
	public bool returning;

	public List<Task> tasks = new List<Task>();

	private string activeTrigger;

	public Settler(string _id, string _name, string _description, RuntimeAnimatorController _animator, Dictionary<string, int> _attributes, Dictionary<string, int> _bonusAttributes) {
		id = _id;
		name = _name;
		description = _description;
		animatorController = _animator;
		attributes = Util.AttributeUtil.CombineAttribute(_attributes, _bonusAttributes);
		bonusAttributes = _bonusAttributes;
	}

	public GameObject ToGameObject() {
		gameObject = GameObject.Instantiate(Resources.Load("Prefabs/Settler")) as GameObject;
		gameObject.name = id;
		animator = gameObject.GetComponent<Animator>();
		animator.runtimeAnimatorController = animatorController;
		gameObject.transform.position = new Vector2(
			this.currentPositionX + Random.Range(-.33f, .33f),
			this.currentPositionY + Random.Range(-.33f, .33f)
		);

		return gameObject;
	}

	/// <summary>
	/// Returns false when the settler is dead, is idle with an empty queue, or has just reached
	/// camp from a Walk or Flee; otherwise true.
	/// </summary>
	public bool MakeMove() {
		this.CheckLowHealth();
		bool keepGoing = true;

		if (state == State.Dead) {
			return false;
		}

		if (this.currentTask == null && this.tasks.Count == 0) {
			state = State.Idle;
			returning = false;
			return false;
		}

		// Tasks come from the front of the queue, so they run in the order they were added.
		if (this.currentTask == null) {
			this.currentTask = this.tasks[0];
			this.tasks.RemoveAt(0);
		}

		switch (state) {
			case State.Idle:
				if (currentTask != null) {
					if (currentTask.positionX != currentPositionX || currentTask.positionY != currentPositionY) {
						state = State.Walk;
						Walk(currentTask.positionX, currentTask.positionY);
					}
					else {
						state = Util.TaskUtil.TaskToState(currentTask.taskType);
						returning = currentTask.Do(this);
					}
				}
			break;

			case State.Walk: 
				if (returning) {
					if (GameManager.instance.campX != currentPositionX || GameManager.instance.campY != currentPositionY ) {
						Walk(GameManager.instance.campX, GameManager.instance.campY);
					} 
					else {
						state = State.Idle;
						currentTask.Complete(this);
						currentTask = null;
						keepGoing = false;
					}
				}
				else {
					if (currentTask.positionX != currentPositionX || currentTask.positionY != currentPositionY) {
						Walk(currentTask.positionX, currentTask.positionY);
					}
					else {
						state = Util.TaskUtil.TaskToState(currentTask.taskType);
						returning = currentTask.Do(this);
					}				
				}
			break;

			case State.Flee:
				// A flee walks straight to camp and drops the current task without completing it.
				GameManager.ui.Log(this.name + (description != string.Empty ? " " + description : string.Empty) + " is fleeing!");
				if (GameManager.instance.campX != currentPositionX || GameManager.instance.campY != currentPositionY ) {
					Walk(GameManager.instance.campX, GameManager.instance.campY);
				} 
				else {
					state = State.Idle;
					currentTask = null;
					keepGoing = false;
				}
			break;

			case State.Craft:
				if (state != State.Flee) {
					this.SetAttribute("HP", this.GetAttribute("HP") - 1);
				}

				if (this.GetAttribute("HP") <= 0) {
					GameManager.ui.Log(this.name + (description != string.Empty ? " " + description : string.Empty) + " died!");
					state = State.Dead;
				}
				else if (!returning) {
					state = State.Idle;
					currentTask.Complete(this);
					currentTask = null;
				}
				else {
					returning = false;
				}				

			break;

			case State.Gather:
			case State.Attack:
				if(returning) {
					if(GameManager.instance.campX != currentPositionX || GameManager.instance.campY != currentPositionY ) {
						state = State.Walk;
						returning = true;
						Walk(GameManager.instance.campX, GameManager.instance.campY);
					}
					else {
						state = State.Idle;
						currentTask.Complete(this);
						currentTask = null;
					}
				}
				else {
					// Manhattan distance, which equals the number of Walk steps to camp, since
					// each step moves one axis by 1.
					int homeDistance = Mathf.Abs(currentPositionX - GameManager.instance.campX) + Mathf.Abs(currentPositionY - GameManager.instance.campY);

					// Run away when I am about to die
					if (homeDistance == this.GetAttribute("HP") - 1) {
						returning = true;
						state = State.Flee;
						Walk(GameManager.instance.campX, GameManager.instance.campY);
					}
					else {
						returning = currentTask.Do(this);
					}
				}
			break;
		}

		Animate();

		GameManager.ui.UpdateSettlerPortrait(this);

		return keepGoing;
	}

	public void Animate() {
		// Stops this settler's id-tagged movement tween whenever it is no longer moving.
		if (state != State.Walk && state != State.Flee) {
			DOTween.Kill(id);
		}

		animator.ResetTrigger("IdleTrigger");
		animator.ResetTrigger("WalkTrigger");
		animator.ResetTrigger("AttackTrigger");
		animator.ResetTrigger("GatherTrigger");
		animator.ResetTrigger("CraftTrigger");
		animator.ResetTrigger("FleeTrigger");
		animator.ResetTrigger("DeadTrigger");

		// Tool and Weapon are set only while the current task has a tool; without one Tool resets
		// to 0 and Weapon keeps its last value.
		if(currentTask != null && currentTask.taskTool != null) {
			switch(currentTask.taskType) {
			case TaskType.Craft: 
			case TaskType.Gather: animator.SetInteger("Tool", 1); break;
			case TaskType.Hunt: 
				if(currentTask.taskTool == GameManager.data.tools["spear"] || currentTask.taskTool == GameManager.data.tools["masterspear"]) {
					animator.SetInteger("Weapon", 3);
				}
				else if(currentTask.taskTool == GameManager.data.tools["sharpstone"]) {
					animator.SetInteger("Weapon", 2);
				}
				else if(currentTask.taskTool == GameManager.data.tools["woodenlog"]) {
					animator.SetInteger("Weapon", 1);
				}
				break;
			}
		}
		else {
			animator.SetInteger("Tool", 0);
		}

		switch (state) {
			case State.Idle:
				activeTrigger = "IdleTrigger";
				break;

			case State.Walk:
				activeTrigger = "WalkTrigger";
				break;

			case State.Attack:
				activeTrigger = "AttackTrigger";
				break;

			case State.Gather:
				activeTrigger = "GatherTrigger";
				break;

			case State.Craft:
				activeTrigger = "CraftTrigger";
				break;

			case State.Flee:
				activeTrigger = "FleeTrigger";
				break;

			case State.Dead:
				activeTrigger = "DeadTrigger";
				break;
		}

		animator.SetTrigger(activeTrigger);
	}

	public void Walk(int x, int y) {
		int stepX = 0;
		int stepY = 0;

		// Each axis steps at most one tile toward the target, and when both differ a coin flip
		// keeps only one, so moves are never diagonal.
		if (currentPositionX != x) {
			stepX += currentPositionX > x ? -1 : 1;
		}

		if (currentPositionY != y) {
			stepY += currentPositionY > y ? -1 : 1;
		}

		int direction = Random.Range(0,2);

		if (stepX != 0 && stepY != 0 && direction == 0) {
			stepY = 0;
		}
		else if (stepX != 0 && stepY != 0 && direction == 1) {
			stepX = 0;
		}

		currentPositionX += stepX;
		currentPositionY += stepY;

		// Packs the step into one integer: +x gives 1, -x gives 3, -y gives 2, and +y or no move
		// gives 0.
		animator.SetInteger("Direction", (stepX < 0 ? 3 : stepX) + (stepY < 0 ? 2 : 0));

		Vector2 toPosition = new Vector2(
			currentPositionX + Random.Range(-.33f, .33f),
			currentPositionY + Random.Range(-.33f, .33f)
		);

		// 1.5 seconds per unit of distance to the jittered target, so a 1.2-unit move takes 1.8 s.
		float duration = Mathf.Sqrt(Mathf.Pow(gameObject.transform.position.x - toPosition.x,2) + Mathf.Pow(gameObject.transform.position.y - toPosition.y,2)) * 1.5f;

		gameObject.transform.DOMove(toPosition, duration).SetId(id).OnComplete(delegate() {
			List<Position> offsets = new List<Position>{
				new Position(-1, 1),
				new Position(0, 1),
				new Position(1, 1),
				new Position(1, 0),
				new Position(1, -1),
				new Position(0, -1),
				new Position(-1, -1),
				new Position(-1, 0)
			};

			// On arrival, each of the eight neighbouring cells that is not yet known and is not
			// the camp gets a random Square if the grid has none there, is added to knownSpaces
			// and is shown.
			foreach (Position offset in offsets) {
				Position newKnownSpace = new Position(
					currentPositionX + offset.x,
					currentPositionY + offset.y
				);

				if (!GameManager.instance.knownSpaces.Contains(newKnownSpace)) {
					if (newKnownSpace.x != GameManager.instance.campX || newKnownSpace.y != GameManager.instance.campY) {
						if (GameManager.instance.grid[newKnownSpace.x, newKnownSpace.y] == null) {
							GameManager.instance.grid[newKnownSpace.x, newKnownSpace.y] = Util.SquareUtil.RandomSquare();
							GameManager.instance.grid[newKnownSpace.x, newKnownSpace.y].ToGameObject(newKnownSpace.x, newKnownSpace.y, false);
						}

						GameManager.instance.knownSpaces.Add(newKnownSpace);
						GameManager.instance.grid[newKnownSpace.x, newKnownSpace.y].Visible(true);
					}
				}
			}
		});

		// The HP cost is paid when the step starts, not when the tween ends.
		if (state != State.Flee) {
			this.SetAttribute("HP", this.GetAttribute("HP") - 1);
		}

		if (this.GetAttribute("HP") <= 0) {
			GameManager.ui.Log(this.name + (description != string.Empty ? " " + description : string.Empty) + " died!");
			state = State.Dead;
			this.CheckLowHealth();
		}
	}

	public void CompleteTask() {
	}

	public void LoseHealth(int power, bool attacked = true) {
		
		this.SetAttribute("HP", this.GetAttribute("HP") - power);

		bool dead = this.GetAttribute("HP") <= 0;

		if (dead) {
			state = State.Dead;
			DOTween.Kill(id);
			this.CheckLowHealth();
		}
		else if (attacked) {
			int homeDistance = Mathf.Abs(currentPositionX - GameManager.instance.campX) + Mathf.Abs(currentPositionY - GameManager.instance.campY) + power;

			// When distance plus damage reaches the remaining HP, a roll of Random.Range(1, HP),
			// which gives 1 to HP-1, decides. A roll of at least power means flee with HP set to
			// 1; anything lower means death. For example, 2 tiles out, hit for 3 and left with 5
			// HP gives 5 >= 5, and rolls of 3 or 4 flee.
			if (homeDistance >= this.GetAttribute("HP") && power > 0) {
				if (Random.Range(1, this.GetAttribute("HP")) >= power) {
					state = State.Flee;
					this.tasks.Clear();
					this.SetAttribute("HP", 1);
				}
				else {
					state = State.Dead;
					this.SetAttribute("HP", 0);
				}
			}
			else if (state != State.Walk || (state == State.Walk && !this.returning)) {
				this.tasks.Clear();
				// fight back here with the tool in hand
				Tool taskTool = this.currentTask != null ? this.currentTask.taskTool : null;
				this.currentTask = new Task(TaskType.Hunt, currentPositionX, currentPositionY);
				this.currentTask.taskTool = taskTool;
				state = State.Attack;
			}
			else {
				this.tasks.Clear();
				state = State.Flee;
			}
		}

		Animate();
		CheckLowHealth();
		GameManager.ui.UpdateSettlerPortrait(this);
	}

	public Settler ShallowCopy() {
		return (Settler)this.MemberwiseClone();
	}

	public int GetAttribute(string attribute) {
		int val = attributes.ContainsKey(attribute) ? attributes[attribute] : 0;
		return val < 0 ? 0 : val;
	}

	public int GetBonusAttribute(string attribute) {
		return bonusAttributes.ContainsKey(attribute) ? bonusAttributes[attribute] : 0;
	}	

	public void SetAttribute(string attribute, int value) {
		attributes[attribute] = value;
	}

	public void CheckLowHealth() {
		// Low marker for living settlers with 1 to 3 HP.
		if (state != State.Dead && this.GetAttribute("HP") > 0 && this.GetAttribute("HP") < 4) { 
			gameObject.transform.FindChild("Low").GetComponent<SpriteRenderer>().enabled = true;
		}
		else {
			gameObject.transform.FindChild("Low").GetComponent<SpriteRenderer>().enabled = false;
		}
	}

}
