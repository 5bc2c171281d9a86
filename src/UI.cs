using UnityEngine;
using UnityEngine.UI; 
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;
using Util;

public class UI : MonoBehaviour {

	[HideInInspector]
	public static GameObject grid;
	[HideInInspector]
	public Texture2D mouse, mouseSelect;

	[HideInInspector]
	public string currentSettler;
	[HideInInspector]
	public bool squareSelect;

	private bool touchStarted;
	private bool touchEnded;
	private Vector2 inputPosition;

	private GameObject actionBar;
	private Button craftButton;
	private Button gatherButton;
	private Button huntButton;

	private Dictionary<string, GameObject> settlers = new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> settlerStats = new Dictionary<string, GameObject>();
	private Dictionary<string, Text> settlerStatName = new Dictionary<string, Text>();
	private Dictionary<string, Text> settlerStatStats = new Dictionary<string, Text>();
	private Dictionary<string, Button> settlerButtons = new Dictionary<string, Button>();

	private static Color settlerColor = new Color(1, 1, 1);
	private static Color submittedSettlerColor = new Color(0, 1f, 0.09019608f);

	private GameObject craftModal;
	private Text spearCountText, masterSpearCountText, basketCountText, masterBasketCountText;
	private int spearCount, masterSpearCount, basketCount, masterBasketCount;

	private GameObject statsBar;
	private Text resourceStats1, resourceStats2,tick;
	private Button executeButton;
	private Toggle autoplayToggle;
	private Button nextDayButton;
	private int positionX , positionY;
	private bool victoryShown;

	private bool logWindowHidden = true;
	[HideInInspector]
	public ScrollRect logScroll;
	private Text logText;

	public void Awake() {
		Cursor.SetCursor(mouse, Vector2.zero, CursorMode.Auto);
	}

	public void Update() {

		if (squareSelect) {
			// Detect mouse click
			#if UNITY_EDITOR || UNITY_STANDALONE
			if (Input.GetMouseButtonDown(0) && !touchStarted) {
				touchStarted = true;
				touchEnded = false;
			}
			else if (Input.GetMouseButtonUp(0) && touchStarted) {
				touchStarted = false;
				touchEnded = true;
			}
			#endif

			inputPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			// React to detected mouse click
			if (touchEnded) {
				touchEnded = false;

				if (currentSettler != string.Empty) {
					if (squareSelect) {
						ShowSetup(currentSettler, inputPosition);
					}
				}
			}
		}
	}

	public void Setup() {


		grid = GameObject.Find("Grid");
		actionBar = GameObject.Find("Actions");		
		statsBar = GameObject.Find("StatsModal");
		craftModal = GameObject.Find("CraftModal");
		logScroll = GameObject.Find("Log").GetComponent<ScrollRect>();
		logText = GameObject.Find("LogContent").GetComponent<Text>();

		resourceStats1 = GameObject.Find("ResourceStats1").GetComponentInChildren<Text>();
		resourceStats2 = GameObject.Find("ResourceStats2").GetComponentInChildren<Text>();
		tick = GameObject.Find("Tick").GetComponentInChildren<Text>();
		Button tickButton = GameObject.Find("TickButton").GetComponent<Button>();
		tickButton.onClick.RemoveAllListeners();
		tickButton.onClick.AddListener(() => {
			
			ToggleLog();
		});

		executeButton = GameObject.Find("ExecuteButton").GetComponent<Button>();
		executeButton.onClick.RemoveAllListeners();
		executeButton.onClick.AddListener(() => {

			if (GameManager.instance.stage != Stage.Execute) {			
				foreach(KeyValuePair<string, Button> portrait in settlerButtons) {
					portrait.Value.GetComponent<Image>().color = settlerColor;
				}
				GameManager.instance.RoundUpIdle();
				GameManager.instance.stage = Stage.Execute;
				GameManager.instance.start = true;
				executeButton.GetComponentInChildren<Text>().text = "Next";
			}
			else {
				GameManager.instance.next = true;
			}
		});

		autoplayToggle = GameObject.Find("Autoplay").GetComponent<Toggle>();
		autoplayToggle.onValueChanged.RemoveAllListeners();
		autoplayToggle.onValueChanged.AddListener((bool toggleValue) => {
			GameManager.instance.autoPlay = toggleValue;
		});
	
		nextDayButton = statsBar.GetComponentInChildren<Button>();
		nextDayButton.onClick.RemoveAllListeners();
		nextDayButton.onClick.AddListener(() => {
			statsBar.GetComponent<RectTransform>().DOLocalMoveY(-350, 0.5f);
			GameManager.instance.stage = Stage.Setup;
			GameManager.instance.SpawnAnimals();
			GameManager.instance.ReplenishSquare();
			StartCoroutine(GameManager.instance.ToggleKnownPlaces(true));
		});


		craftButton = GameObject.Find("CraftButton").GetComponent<Button>();
		craftButton.onClick.RemoveAllListeners();
		craftButton.onClick.AddListener(() => {
			Debug.Log("Craft");
			actionBar.SetActive(false);
			ExitSquareSelect();
			ShowCraftMenu();
		});

		gatherButton = GameObject.Find("GatherButton").GetComponent<Button>();
		gatherButton.onClick.RemoveAllListeners();
		gatherButton.onClick.AddListener(() => {
			actionBar.SetActive(false);
			AddTask(TaskType.Gather);
			ExitSquareSelect();
		});

		huntButton = GameObject.Find("HuntButton").GetComponent<Button>();
		huntButton.onClick.RemoveAllListeners();
		huntButton.onClick.AddListener(() => {
			actionBar.SetActive(false);
			AddTask(TaskType.Hunt);
			ExitSquareSelect();
		});

		actionBar.SetActive(false);

		for (var i = 1; i <= GameData.settlerSize; i++) {

			GameObject settlerHandle = GameObject.Find("Settler" + i + "_Handle");
			Button portraitButton = settlerHandle.GetComponentInChildren<Button>();
			portraitButton.onClick.RemoveAllListeners();

			string id = "Settler" + i;

			portraitButton.onClick.AddListener(() => {
				Image img = portraitButton.GetComponent<Image>();
				img.color = settlerColor;
				currentSettler = id;

				if (GameManager.instance.stage == Stage.Setup) {
					squareSelect = true;
					Cursor.SetCursor(mouseSelect, Vector2.zero, CursorMode.Auto);
				}
			});

			EventTrigger.Entry entryStart = new EventTrigger.Entry();
			entryStart.eventID = EventTriggerType.PointerEnter;
			entryStart.callback.AddListener((eventData) => { ShowSettlerStats(eventData, id); });
			EventTrigger.Entry entryEnd = new EventTrigger.Entry();
			entryEnd.eventID = EventTriggerType.PointerExit;
			entryEnd.callback.AddListener((eventData) => { HideSettlerStats(eventData, id); });

			portraitButton.gameObject.AddComponent<EventTrigger>();
			portraitButton.gameObject.GetComponent<EventTrigger>().triggers.Add(entryStart);
			portraitButton.gameObject.GetComponent<EventTrigger>().triggers.Add(entryEnd);

			settlers.Add(id, settlerHandle);
			settlerButtons.Add(id, portraitButton);

			GameObject settlerStat = GameObject.Find(id + "_Stats");
			settlerStats.Add(id, settlerStat);
			settlerStatName.Add(id, settlerStat.transform.FindChild("Name").GetComponent<Text>());
			settlerStatStats.Add(id, settlerStat.transform.FindChild("Stats").GetComponent<Text>());
			settlerStat.SetActive(false);


			// Spear
			GameObject spearBox = GameObject.Find("SpearBox");
			spearBox.transform.FindChild("Stats").GetComponent<Text>().text = PrintUtil.StatsToString(GameManager.data.tools["spear"].attributes);
			spearCountText = spearBox.transform.FindChild("ItemCount").GetComponentInChildren<Text>();
			spearCountText.text = spearCount.ToString();
			Button spearBoxPlus = spearBox.transform.FindChild("Plus").GetComponent<Button>();
			spearBoxPlus.onClick.RemoveAllListeners();
			spearBoxPlus.onClick.AddListener(() => {
				bool canAfford = true;
				foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["spear"].cost) {
					if (GameManager.instance.supply[cost.Key] < cost.Value) {
						canAfford = false;
					}
				}

				if (canAfford) {
					foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["spear"].cost) {
						GameManager.instance.supply[cost.Key] -= cost.Value;
					}

					UpdateStats();
					spearCount++;
					spearCountText.text = spearCount.ToString();
				}
			});
			spearBox.transform.FindChild("WoodCount").GetComponent<Text>().text = GameManager.data.tools["spear"].GetCost(ResourceType.Wood).ToString();
			spearBox.transform.FindChild("StoneCount").GetComponent<Text>().text = GameManager.data.tools["spear"].GetCost(ResourceType.Stone).ToString();
			spearBox.transform.FindChild("ReedCount").GetComponent<Text>().text = GameManager.data.tools["spear"].GetCost(ResourceType.Reed).ToString();

			Button spearBoxMinus = spearBox.transform.FindChild("Minus").GetComponent<Button>();
			spearBoxMinus.onClick.RemoveAllListeners();
			spearBoxMinus.onClick.AddListener(() => {
				if (spearCount > 0) {
					spearCount--;
					spearCountText.text = spearCount.ToString();

					foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["spear"].cost) {
						GameManager.instance.supply[cost.Key] += cost.Value;
					}
					UpdateStats();

				}
			});
			
			// Master Spear
			GameObject masterSpearBox = GameObject.Find("MasterSpearBox");
			masterSpearBox.transform.FindChild("Stats").GetComponent<Text>().text = PrintUtil.StatsToString(GameManager.data.tools["masterspear"].attributes);
			masterSpearCountText = masterSpearBox.transform.FindChild("ItemCount").GetComponentInChildren<Text>();
			masterSpearCountText.text = masterSpearCount.ToString();
			Button masterSpearBoxPlus = masterSpearBox.transform.FindChild("Plus").GetComponent<Button>();
			masterSpearBoxPlus.onClick.RemoveAllListeners();
			masterSpearBoxPlus.onClick.AddListener(() => {

				bool canAfford = true;
				foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["masterspear"].cost) {
					if (GameManager.instance.supply[cost.Key] < cost.Value) {
						canAfford = false;
					}
				}

				if (canAfford) {
					foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["masterspear"].cost) {
						GameManager.instance.supply[cost.Key] -= cost.Value;
					}

					UpdateStats();
					masterSpearCount++;
					masterSpearCountText.text = masterSpearCount.ToString();
				}
			});
			masterSpearBox.transform.FindChild("WoodCount").GetComponent<Text>().text = GameManager.data.tools["masterspear"].GetCost(ResourceType.Wood).ToString();
			masterSpearBox.transform.FindChild("StoneCount").GetComponent<Text>().text = GameManager.data.tools["masterspear"].GetCost(ResourceType.Stone).ToString();
			masterSpearBox.transform.FindChild("ReedCount").GetComponent<Text>().text = GameManager.data.tools["masterspear"].GetCost(ResourceType.Reed).ToString();

			Button masterSpearBoxMinus = masterSpearBox.transform.FindChild("Minus").GetComponent<Button>();
			masterSpearBoxMinus.onClick.RemoveAllListeners();
			masterSpearBoxMinus.onClick.AddListener(() => {
				if (masterSpearCount > 0) {
					masterSpearCount--;
					masterSpearCountText.text = masterSpearCount.ToString();

					foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["masterspear"].cost) {
						GameManager.instance.supply[cost.Key] += cost.Value;
					}
					UpdateStats();

				}
			});



			// Basket
			GameObject basketBox = GameObject.Find("BasketBox");
			basketBox.transform.FindChild("Stats").GetComponent<Text>().text = PrintUtil.StatsToString(GameManager.data.tools["basket"].attributes);
			basketCountText = basketBox.transform.FindChild("ItemCount").GetComponentInChildren<Text>();
			basketCountText.text = basketCount.ToString();
			Button basketBoxPlus = basketBox.transform.FindChild("Plus").GetComponent<Button>();
			basketBoxPlus.onClick.RemoveAllListeners();
			basketBoxPlus.onClick.AddListener(() => {

				bool canAfford = true;
				foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["basket"].cost) {
					if (GameManager.instance.supply[cost.Key] < cost.Value) {
						canAfford = false;
					}
				}

				if (canAfford) {
					foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["basket"].cost) {
						GameManager.instance.supply[cost.Key] -= cost.Value;
					}

					UpdateStats();
					basketCount++;
					basketCountText.text = basketCount.ToString();
				}
			});
			basketBox.transform.FindChild("WoodCount").GetComponent<Text>().text = GameManager.data.tools["basket"].GetCost(ResourceType.Wood).ToString();
			basketBox.transform.FindChild("StoneCount").GetComponent<Text>().text = GameManager.data.tools["basket"].GetCost(ResourceType.Stone).ToString();
			basketBox.transform.FindChild("ReedCount").GetComponent<Text>().text = GameManager.data.tools["basket"].GetCost(ResourceType.Reed).ToString();

			Button basketBoxMinus = basketBox.transform.FindChild("Minus").GetComponent<Button>();
			basketBoxMinus.onClick.RemoveAllListeners();
			basketBoxMinus.onClick.AddListener(() => {
				if (basketCount > 0) {
					basketCount--;
					basketCountText.text = basketCount.ToString();

					foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["basket"].cost) {
						GameManager.instance.supply[cost.Key] += cost.Value;
					}
					UpdateStats();

				}
			});


			// Master Basket
			GameObject masterBasketBox = GameObject.Find("MasterBasketBox");
			masterBasketBox.transform.FindChild("Stats").GetComponent<Text>().text = PrintUtil.StatsToString(GameManager.data.tools["masterbasket"].attributes);
			masterBasketCountText = masterBasketBox.transform.FindChild("ItemCount").GetComponentInChildren<Text>();
			masterBasketCountText.text = masterBasketCount.ToString();
			Button masterBasketBoxPlus = masterBasketBox.transform.FindChild("Plus").GetComponent<Button>();
			masterBasketBoxPlus.onClick.RemoveAllListeners();
			masterBasketBoxPlus.onClick.AddListener(() => {

				bool canAfford = true;
				foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["masterbasket"].cost) {
					if (GameManager.instance.supply[cost.Key] < cost.Value) {
						canAfford = false;
					}
				}

				if (canAfford) {
					foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["masterbasket"].cost) {
						GameManager.instance.supply[cost.Key] -= cost.Value;
					}

					UpdateStats();
					masterBasketCount++;
					masterBasketCountText.text = masterBasketCount.ToString();
				}
			});
			masterBasketBox.transform.FindChild("WoodCount").GetComponent<Text>().text = GameManager.data.tools["masterbasket"].GetCost(ResourceType.Wood).ToString();
			masterBasketBox.transform.FindChild("StoneCount").GetComponent<Text>().text = GameManager.data.tools["masterbasket"].GetCost(ResourceType.Stone).ToString();
			masterBasketBox.transform.FindChild("ReedCount").GetComponent<Text>().text = GameManager.data.tools["masterbasket"].GetCost(ResourceType.Reed).ToString();

			Button masterBasketBoxMinus = masterBasketBox.transform.FindChild("Minus").GetComponent<Button>();
			masterBasketBoxMinus.onClick.RemoveAllListeners();
			masterBasketBoxMinus.onClick.AddListener(() => {
				if (masterBasketCount > 0) {
					masterBasketCount--;
					masterBasketCountText.text = masterBasketCount.ToString();

					foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools["masterbasket"].cost) {
						GameManager.instance.supply[cost.Key] += cost.Value;
					}
					UpdateStats();

				}
			});


			Button doCraftButton = GameObject.Find("DoCraft").GetComponent<Button>();
			doCraftButton.onClick.RemoveAllListeners();
			doCraftButton.onClick.AddListener(() => {

				HideCraftMenu();
				var tools = new Dictionary<string, int>() {
					{ "spear", spearCount },
					{ "masterspear", masterSpearCount },
					{ "basket", basketCount },
					{ "masterbasket", masterBasketCount }
				};
				AddCraftTasks(tools);

				spearCount = 0;
				masterSpearCount = 0;
				basketCount = 0;
				masterBasketCount = 0;
			});
			Button craftCancel = GameObject.Find("CraftCancel").GetComponent<Button>();
			craftCancel.onClick.RemoveAllListeners();
			craftCancel.onClick.AddListener(() => {
				// give back the supplies that the plus buttons took
				var tools = new Dictionary<string, int>() {
					{ "spear", spearCount },
					{ "masterspear", masterSpearCount },
					{ "basket", basketCount },
					{ "masterbasket", masterBasketCount }
				};
				foreach(KeyValuePair<string, int> tool in tools) {
					foreach(KeyValuePair<ResourceType, int> cost in GameManager.data.tools[tool.Key].cost) {
						GameManager.instance.supply[cost.Key] += cost.Value * tool.Value;
					}
				}
				UpdateStats();

				spearCount = 0;
				masterSpearCount = 0;
				basketCount = 0;
				masterBasketCount = 0;
				HideCraftMenu();
			});
		}
	}

	public void UpdateSettlerPortrait(Settler settler) { 

		UpdateSettlerPortrait(settler, settlers[settler.id]);
	}
	public void UpdateSettlerPortrait(Settler settler,  GameObject settlerStat) { 
	
		Tool tool = settler.tasks.Count > 0 ? settler.tasks[0].taskTool : null;

		string hp = "HP: " 
			+ settler.GetAttribute("HP") 
			+ ((settler.GetBonusAttribute("HP") + GameManager.instance.hpBonus) != 0 ? " (" + (settler.GetBonusAttribute("HP") + GameManager.instance.hpBonus  > 0 ? "<color=#0B8C0B>+" : "<color=#ff0000>") + (settler.GetBonusAttribute("HP") + GameManager.instance.hpBonus) + "</color>)" : string.Empty)
			+ "\n";

		int toolBonusAttack = tool != null ? tool.GetAttribute("Attack") : 0;
		int bonusAttack = settler.GetBonusAttribute("Attack") + toolBonusAttack;
		string attack = "Attack: " 
			+ (settler.GetAttribute("Attack") + toolBonusAttack) 
			+ (bonusAttack != 0 ? " (" + (bonusAttack > 0 ? "<color=#0B8C0B>+" : "<color=#ff0000>") +  bonusAttack + "</color>)" : string.Empty)
			+ "\n";

		int toolBonusCraft = tool != null ? tool.GetAttribute("Craft") : 0;
		int bonusCraft = settler.GetBonusAttribute("Craft") + toolBonusCraft;
		string craft = "Craft: " 
			+ (settler.GetAttribute("Craft") + toolBonusCraft) 
			+ (bonusCraft != 0 ? " (" + (bonusCraft > 0 ? "<color=#0B8C0B>+" : "<color=#ff0000>") + bonusCraft + "</color>)" : string.Empty)
			+ "\n";

		int toolBonusGather = tool != null ? tool.GetAttribute("Gather") : 0;
		int bonusGather = settler.GetBonusAttribute("Gather") + toolBonusGather;
		string gather = "Gather: " 
			+ (settler.GetAttribute("Gather") + toolBonusGather) 
			+ (bonusGather != 0 ? " (" + (bonusGather > 0 ? "<color=#0B8C0B>+" : "<color=#ff0000>") + bonusGather + "</color>)" : string.Empty)
			+ "\n";

		settlerStatName[settler.id].text = settler.name + "\n<size=9>" + settler.description + "</size>";
		settlerStatStats[settler.id].text = hp + attack + craft + gather;

		if (settler.state == State.Dead) {
			settlers[settler.id].transform.FindChild(settler.id + "_Button").GetComponent<Button>().interactable = false;
		}
	}

	public void UpdateSettlers() {

		foreach(KeyValuePair<string, GameObject> settlerStat in settlerStats) {
			Settler settler = GameManager.instance.settlers[settlerStat.Key];
			UpdateSettlerPortrait(settler, settlerStat.Value);
		}
	}

	public void ShowSettlerStats(BaseEventData eventData, string settlerId) {
		#if UNITY_STANDALONE
		if (GameManager.instance.settlers.ContainsKey(settlerId)) {
			Settler settler = GameManager.instance.settlers[settlerId];
			UpdateSettlerPortrait(settler);
			if(settler.state != State.Dead) {
				settlerStats[settlerId].SetActive(true);
			}
		}
		#endif
	}

	public void HideSettlerStats(BaseEventData eventData, string settlerId) {
		#if UNITY_STANDALONE
		if (GameManager.instance.settlers.ContainsKey(settlerId)) {
			settlerStats[settlerId].SetActive(false);
		}
		#endif
	}

	public void ShowSetup(string settlerId, Vector2 position) {


		int positionX = Mathf.RoundToInt(position.x);
		int positionY = Mathf.RoundToInt(position.y);

		if (positionY > GameManager.instance.campY + 4 || positionY < GameManager.instance.campY - 4) {
			return;
		}

		Cursor.SetCursor(mouse, Vector2.zero, CursorMode.Auto);

		this.positionX = positionX;
		this.positionY = positionY;

		if (!GameManager.instance.knownSpaces.Contains(new Position(positionX, positionY))) {
			if (positionX != GameManager.instance.campX || positionY != GameManager.instance.campY) {
				actionBar.SetActive(false);
				Cursor.SetCursor(mouseSelect, Vector2.zero, CursorMode.Auto);
				return;
			}
		}

		Square square = GameManager.instance.grid[positionX, positionY];
		GameObject gameObject = square.gameObject;

		RectTransform rect = actionBar.GetComponent<RectTransform>();

		//calculate transform.position as a screen point  
		RectTransform canvasRect = GameObject.Find("UI").GetComponent<RectTransform>();
		Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(gameObject.transform.position);
		Vector2 WorldObject_ScreenPosition = new Vector2(
			((ViewportPosition.x * canvasRect.sizeDelta.x) - (canvasRect.sizeDelta.x * 0.5f)),
			((ViewportPosition.y * canvasRect.sizeDelta.y) - (canvasRect.sizeDelta.y * 0.5f)));

		rect.anchoredPosition = WorldObject_ScreenPosition;

		//Setting buttons
		craftButton.interactable = false;
		gatherButton.interactable = false;
		huntButton.interactable = false;

		switch(square.squareType) {
			case SquareType.Camp: craftButton.interactable = true; break;
			case SquareType.Grass:
			case SquareType.Water:
			case SquareType.Tree:
			case SquareType.Stone:
			case SquareType.Grain:
			case SquareType.Berry:
				if (square.resource.Value > 0) {
					gatherButton.interactable = true; 
				}
				break;
		}
		//Animal overrides hunting stuff
		if(square.animal != null && square.animal.resource.Value > 0) {
			huntButton.interactable = true;

			if (square.animal.state == State.Dead) {
				huntButton.GetComponentInChildren<Text>().text = "Collect\nMeat";
			}
			else {
				huntButton.GetComponentInChildren<Text>().text = "Hunt";
			}
		}

		if (!huntButton.interactable) {
			huntButton.GetComponentInChildren<Text>().text = "Hunt";
		}

		actionBar.SetActive(true);
	}

	public void ShowCraftMenu() {

		spearCountText.text = spearCount.ToString();
		masterSpearCountText.text = masterSpearCount.ToString();
		basketCountText.text = basketCount.ToString();
		masterBasketCountText.text = masterBasketCount.ToString();

		craftModal.transform.DOLocalMoveY(0, 0.5f);
	}
	public void HideCraftMenu() {
		craftModal.transform.DOLocalMoveY(420, 0.5f);
	}

	public void AddTask(TaskType taskType) {
		if (!executeButton.interactable) {
			executeButton.interactable = true;
		}

		Image portrait = settlers[currentSettler].transform.FindChild(currentSettler + "_Button").GetComponent<Image>();
		portrait.color = submittedSettlerColor;

		GameManager.instance.AddTask(currentSettler, taskType, positionX, positionY);

		UpdateStats();
	}

	public void AddCraftTasks(Dictionary<string, int> tools) {
		if (!executeButton.interactable) {
			executeButton.interactable = true;
		}
		Image portrait = settlers[currentSettler].transform.FindChild(currentSettler + "_Button").GetComponent<Image>();
		portrait.color = submittedSettlerColor;

		GameManager.instance.AddCraftTask(currentSettler, tools);
		UpdateStats();
	}


	public void ExitSquareSelect() {
		Cursor.SetCursor(mouse, Vector2.zero, CursorMode.Auto);
		squareSelect = false;
	}

	public void UpdateStats() {
		
		resourceStats1.text = 
			"Food: " + GameManager.instance.supply[ResourceType.Food] + 
			"\nStone: " +  GameManager.instance.supply[ResourceType.Stone] + 
			"\nWood: " + GameManager.instance.supply[ResourceType.Wood] + 
			"\nReed: " + GameManager.instance.supply[ResourceType.Reed];

		resourceStats2.text = "Spear: " + GameManager.instance.tools[GameManager.data.tools["spear"]]
			+ "\nMaster Spear: " + GameManager.instance.tools[GameManager.data.tools["masterspear"]]
			+ "\nBasket: " + GameManager.instance.tools[GameManager.data.tools["basket"]]
			+ "\nMaster Basket: " + GameManager.instance.tools[GameManager.data.tools["masterbasket"]];
	}

	public void ShowStats() {

		executeButton.GetComponentInChildren<Text>().text = "Execute";
		executeButton.interactable = false;

		UpdateStats();

		Text statsText = GameObject.Find("StatsText").GetComponent<Text>();

		string statsString = GameManager.instance.resourceStatString;
		statsString += "\n\nFood consumed by Settlers: " + GameManager.instance.energyConsumed;

		if (GameManager.instance.gameover) {
			 statsString = "<size=30>GAME OVER</size>\n<size=18>All your friends are dead.</size>";

			nextDayButton.GetComponentInChildren<Text>().text = "New\nGame";
			nextDayButton.onClick.RemoveAllListeners();
			nextDayButton.onClick.AddListener(() => {
				Destroy(GameManager.instance.gameObject);
				SceneManager.LoadScene(1);

			});

		}
		else if (GameManager.instance.mammothVictory && !victoryShown) {
			statsString = "<size=30>Victory</size>\n<size=18>You killed the Mammoth!\nYour tribe will have food until the end of days.</size>";

			victoryShown = true;
			nextDayButton.GetComponentInChildren<Text>().text = "Continue\nPlaying";
			Camera.main.GetComponent<AudioSource>().Play();
		}
		else if (GameManager.instance.mammothVictory && victoryShown){
			nextDayButton.GetComponentInChildren<Text>().text = "Next\nDay";
		}

		statsText.text = statsString;
		statsBar.GetComponent<RectTransform>().DOLocalMoveY(-100, 0.5f);
	}

	public void UpdateTick() {
		tick.text = "Day " + Mathf.FloorToInt(GameManager.instance.tick / 10f) + "\nTick " + GameManager.instance.tick % 10;
	}

	public void Log(string log) {
		Debug.Log(log);

		logText.text = log + "\n" + logText.text;
	}

	public void ToggleLog() {
		RectTransform rect = GameObject.Find("Log").GetComponent<RectTransform>();
		if (logWindowHidden) {
			rect.DOLocalMoveY(-100, 0.5f);
		}
		else {
			rect.DOLocalMoveY(-350, 0.5f);
		}
		logWindowHidden = !logWindowHidden;
	}

	public void CleanUpSettler(Settler settler) {

		settlerStats.Remove(settler.id);
	}

}
