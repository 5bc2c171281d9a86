// The host's part for the engine stand-in (not the game's code): blank placeholder art and
// prefabs, the scenes built in code with only the objects that the scripts look up, and the
// commands click, tap, hover, leave, wait and look.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player {
	public static class Host {
		private static GameObject gameManager;

		public static void Start(string scene) {
			if (gameManager == null) Setup();
			Engine.Reset();
			int index;
			if (int.TryParse(scene, out index)) Engine.LoadScene(index);
			else Engine.LoadScene(scene);
		}

		public static void Run(string line) {
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
			switch (words[0]) {
				case "click": Click(argument); break;
				case "tap": Tap(argument.Split(' ').Select(float.Parse).ToArray()); break;
				case "hover": Point(argument, EventTriggerType.PointerEnter); break;
				case "leave": Point(argument, EventTriggerType.PointerExit); break;
				case "wait": Wait(float.Parse(argument)); break;
				case "look": Look(argument); break;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		}

		// a Button is pressed, a Toggle flipped; an inactive or non-interactable one can't be
		private static void Click(string path) {
			GameObject target = Target(path);
			if (target == null) return;
			Button button = target.GetComponent<Button>();
			Toggle toggle = target.GetComponent<Toggle>();
			// A click here calls the Button's onClick listeners directly, with no EventSystem
			// raycast, so another control covering this one does not block it; in Unity a pointer
			// click reaches a button only through the event system.
			if (button != null && button.interactable) button.onClick.Invoke();
			else if (toggle != null && toggle.interactable) toggle.isOn = !toggle.isOn;
			else Console.WriteLine(path + " can't be clicked");
		}

		// the mouse goes down on a world point in one frame and up in the next
		private static void Tap(float[] point) {
			Input.mousePosition = new Vector3(point[0], point[1], 0);
			Input.leftDown = true;
			Engine.Frame();
			Input.leftDown = false;
			Input.leftUp = true;
			Engine.Frame();
			Input.leftUp = false;
		}

		private static void Point(string path, EventTriggerType type) {
			GameObject target = Target(path);
			EventTrigger trigger = target != null ? target.GetComponent<EventTrigger>() : null;
			if (trigger == null) return;
			foreach (EventTrigger.Entry entry in trigger.triggers.Where(entry => entry.eventID == type).ToList()) {
				// Each matching entry gets a bare BaseEventData, not the PointerEventData that
				// Unity's event system passes for PointerEnter and PointerExit, so a callback
				// finds no pointer data in its argument.
				entry.callback.Invoke(new BaseEventData());
			}
		}

		private static void Wait(float seconds) {
			// Time moves only in whole fixed steps, unlike Unity's varying frame time: at the
			// default 0.02-second deltaTime, "wait 0.5" runs 25 frames and "wait 0.03" runs 2,
			// since 1.5 rounds to the even 2.
			for (int i = 0; i < Math.Round(seconds / Engine.deltaTime); i++) Engine.Frame();
		}

		private static void Look(string path) {
			GameObject target = Lookup(path);
			if (target == null) return;
			Console.WriteLine(Describe(target) + " at " + target.transform.position);
			Describe(target.transform, "  ");
		}

		private static void Describe(Transform parent, string indent) {
			for (int i = 0; i < parent.childCount; i++) {
				Console.WriteLine(indent + Describe(parent.GetChild(i).gameObject));
				Describe(parent.GetChild(i), indent + "  ");
			}
		}

		private static string Describe(GameObject gameObject) {
			Text text = gameObject.GetComponent<Text>();
			return gameObject.name + (gameObject.activeSelf ? string.Empty : " (inactive)") + (text != null ? ": " + text.text.Replace("\n", "\\n") : string.Empty);
		}

		// an active object, else a line that says why not
		private static GameObject Target(string path) {
			GameObject target = Lookup(path);
			if (target != null && !target.activeInHierarchy) Console.WriteLine(path + " is not active");
			return target != null && target.activeInHierarchy ? target : null;
		}

		// an active object by that path first, else an inactive one
		private static GameObject Lookup(string path) {
			GameObject target = Engine.Find(path, false) ?? Engine.Find(path, true);
			if (target == null) Console.WriteLine("no " + path);
			return target;
		}

		private static void Setup() {
			Resources.Add("Sprites/bigsprites", new[] { "tile_berry", "tile_camp", "tile_grass", "tile_stone", "tile_tree", "tile_water" }.Select(name => new Sprite { name = name }).ToArray());
			Resources.Add("Sprites/cavefolk", new Sprite { name = "cavefolk" });
			foreach (string icon in new[] { "water", "stone", "wood", "reed", "food", "hp", "aggression", "attack", "gather", "craft" }) {
				Resources.Add("Sprites/" + icon + "-icon", new Sprite { name = icon + "-icon" });
			}
			foreach (string animation in new[] { "Animals/squirrel", "Animals/bear", "Animals/deer", "Animals/mammoth", "Animals/fish", "Settlers/settler1", "Settlers/settler2" }) {
				Resources.Add("Animation/" + animation, new RuntimeAnimatorController { name = animation });
			}

			Engine.Build(() => {
				Resources.Add("Prefabs/Square", Tile("Square"));
				Resources.Add("Prefabs/SquareCamp", Tile("SquareCamp"));
				Resources.Add("Prefabs/Settler", Figure("Settler"));
				Resources.Add("Prefabs/Animal", Figure("Animal"));
				gameManager = Engine.Prefab(new GameObject("GameManager", typeof(GameManager), typeof(UI)));
			});

			Engine.AddScene("Splash", SplashScene);
			Engine.AddScene("Game", GameScene);
			Engine.AddScene("Basics", BasicsScene);
			Engine.AddScene("Sequences", () => new GameObject("Sequences", typeof(Sequences)).GetComponent<Sequences>().target = new GameObject("Cube").transform);
		}

		private static GameObject Tile(string name) {
			GameObject tile = new GameObject(name, typeof(SpriteRenderer));
			Child(tile, "NightTime");
			Child(tile, "Low", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
			return Engine.Prefab(tile);
		}

		private static GameObject Figure(string name) {
			GameObject figure = new GameObject(name, typeof(Animator));
			Child(figure, "Low", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
			return Engine.Prefab(figure);
		}

		private static void SplashScene() {
			GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
			Splash splash = new GameObject("Splash", typeof(Splash)).GetComponent<Splash>();
			splash.background = Ui(canvas, "Background", typeof(Image)).GetComponent<Image>();
			splash.background.color = new Color(0, 0, 0, 1);
			splash.pelrimex = Ui(canvas, "Pelrimex", typeof(Image)).GetComponent<Image>();
			splash.splash = Ui(canvas, "SplashScreen");
			splash.splash.SetActive(false);
			splash.trumpet = new GameObject("Trumpet", typeof(AudioSource)).GetComponent<AudioSource>();
		}

		private static void BasicsScene() {
			Basics basics = new GameObject("Basics", typeof(Basics)).GetComponent<Basics>();
			basics.cubeA = new GameObject("CubeA").transform;
			basics.cubeB = new GameObject("CubeB").transform;
			basics.cubeB.position = new Vector3(2, 0, 0);
		}

		private static void GameScene() {
			new GameObject("Main Camera", typeof(Camera), typeof(AudioSource));
			new GameObject("Grid");
			GameObject canvas = new GameObject("UI", typeof(RectTransform));
			((RectTransform)canvas.transform).sizeDelta = new Vector2(1280, 720);

			GameObject actions = Ui(canvas, "Actions");
			Labelled(Ui(actions, "CraftButton", typeof(Button)), "Craft");
			Labelled(Ui(actions, "GatherButton", typeof(Button)), "Gather");
			Labelled(Ui(actions, "HuntButton", typeof(Button)), "Hunt");

			GameObject statsModal = Ui(canvas, "StatsModal");
			statsModal.transform.localPosition = new Vector3(0, -350, 0);
			Ui(statsModal, "StatsText", typeof(Text));
			Labelled(Ui(statsModal, "NextDay", typeof(Button)), "Next\nDay");

			GameObject craftModal = Ui(canvas, "CraftModal");
			craftModal.transform.localPosition = new Vector3(0, 420, 0);
			foreach (string box in new[] { "SpearBox", "MasterSpearBox", "BasketBox", "MasterBasketBox" }) {
				GameObject toolBox = Ui(craftModal, box);
				Ui(toolBox, "Stats", typeof(Text));
				Labelled(Ui(toolBox, "ItemCount"), "0");
				Ui(toolBox, "Plus", typeof(Button));
				Ui(toolBox, "Minus", typeof(Button));
				Ui(toolBox, "WoodCount", typeof(Text));
				Ui(toolBox, "StoneCount", typeof(Text));
				Ui(toolBox, "ReedCount", typeof(Text));
			}
			Ui(craftModal, "DoCraft", typeof(Button));
			Ui(craftModal, "CraftCancel", typeof(Button));

			GameObject log = Ui(canvas, "Log", typeof(ScrollRect));
			log.transform.localPosition = new Vector3(0, -350, 0);
			Ui(log, "LogContent", typeof(Text));
			foreach (string stats in new[] { "ResourceStats1", "ResourceStats2", "Tick" }) Labelled(Ui(canvas, stats), string.Empty);
			Ui(canvas, "TickButton", typeof(Button));
			Labelled(Ui(canvas, "ExecuteButton", typeof(Button)), "Execute");
			Ui(canvas, "Autoplay", typeof(Toggle)).GetComponent<Toggle>().isOn = true;

			for (int i = 1; i <= GameData.settlerSize; i++) {
				Ui(Ui(canvas, "Settler" + i + "_Handle"), "Settler" + i + "_Button", typeof(Button), typeof(Image));
				GameObject settlerStats = Ui(canvas, "Settler" + i + "_Stats");
				Ui(settlerStats, "Name", typeof(Text));
				Ui(settlerStats, "Stats", typeof(Text));
			}

			new GameObject("Loader", typeof(Loader)).GetComponent<Loader>().gameManager = gameManager;
		}

		private static GameObject Child(GameObject parent, string name, params Type[] components) {
			GameObject child = new GameObject(name, components);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		// every object on the canvas has a RectTransform
		private static GameObject Ui(GameObject parent, string name, params Type[] components) {
			return Child(parent, name, components.Prepend(typeof(RectTransform)).ToArray());
		}

		private static void Labelled(GameObject gameObject, string text) {
			Ui(gameObject, "Text", typeof(Text)).GetComponent<Text>().text = text;
		}
	}
}
