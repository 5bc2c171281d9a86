/*
 * Runs the game end to end through the Play helpers. Each test starts a scene with
 * Player.Host.Start, or through NewGame, then sends the player's text commands (click, tap, hover,
 * leave, wait) and checks scene objects, GameManager.instance and the texts on screen. Checks that
 * come after a wait depend on how much waiting has gone before them, so the waits and checks must
 * stay in this order. Squares are addressed as offsets from the camp, and the action-bar tests go
 * through the portrait, tap and button steps that Order performs.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Util;
using Xunit;

// one test a job, each run from the player's scenes and commands
public class JobTests : Play {
	[Fact]
	public void SplashFadesShowsTheSplashPlaysTheTrumpetAndLoadsTheGame() {
		// Scene "0" shows the splash; its fields are read directly from the Splash component.
		Player.Host.Start("0");
		Splash splash = Find("Splash").GetComponent<Splash>();
		Do("wait 3");
		// At 3 the background is partway through its fade, and the splash picture is still hidden.
		Assert.InRange(splash.background.color.a, 0.01f, 0.99f);
		Assert.False(splash.splash.activeSelf);
		Do("wait 2.5");
		// By 5.5 the picture and the trumpet are on, but no game manager exists yet.
		Assert.True(splash.splash.activeSelf);
		Assert.True(splash.trumpet.isPlaying);
		Assert.True(game == null);
		Do("wait 2");
		// By 7.5 the game has loaded and a root named Loader is present.
		Assert.True(game != null);
		Assert.NotNull(GameObject.Find("Loader"));
	}

	[Fact]
	public void StartingAGameSetsUpSettlersMapAndUi() {
		NewGame();
		Assert.True(PlayerPrefs.HasKey("id"));
		// Exactly one root object may hold a GameManager.
		Assert.Single(Engine.Roots, root => root.GetComponent<GameManager>() != null);
		Assert.Equal(10, game.settlers.Count);
		foreach (Settler settler in game.settlers.Values) {
			Assert.Equal(new[] { game.campX, game.campY }, new[] { settler.currentPositionX, settler.currentPositionY });
			Assert.Contains(settler.description, GameManager.data.settlerAttributes.Keys);
		}
		// The eight squares around the camp; at least one berry and one water square must be among
		// them, and they are all that is known at the start.
		SquareType[] start = new[] { At(-1, -1), At(0, -1), At(1, -1), At(-1, 0), At(1, 0), At(-1, 1), At(0, 1), At(1, 1) }.Select(square => square.squareType).ToArray();
		Assert.Equal(SquareType.Camp, At(0, 0).squareType);
		Assert.Contains(SquareType.Berry, start);
		Assert.Contains(SquareType.Water, start);
		Assert.Equal(8, game.knownSpaces.Count);
		Assert.Equal("Attack: 5", Shown("MasterSpearBox/Stats"));
		Assert.Equal("10", Shown("MasterBasketBox/ReedCount"));
		Assert.StartsWith(game.settlers["Settler3"].name, Shown("Settler3_Stats/Name"));
		Do("wait 1");
		// After one wait the log sits at y -100. That is the same height the second click in
		// TheTickButtonTogglesTheLog returns it to.
		Assert.Equal(-100, Find("Log").transform.localPosition.y);
	}

	[Fact]
	public void TheActionBarOffersWhatTheSquareHolds() {
		NewGame();
		Button craft = Find("CraftButton").GetComponent<Button>(), gather = Find("GatherButton").GetComponent<Button>(), hunt = Find("HuntButton").GetComponent<Button>();
		Do("click Settler1_Button");
		// The camp square, with a settler selected, offers only Craft.
		Tap(0, 0);
		Assert.True(Find("Actions").activeSelf);
		Assert.Equal(new[] { true, false, false }, new[] { craft.interactable, gather.interactable, hunt.interactable });

		// A neighbour with no animal on it still has a resource, so only Gather is enabled.
		int[] free = FreeNeighbour();
		Tap(free[0], free[1]);
		Assert.Equal(new[] { false, true, false }, new[] { craft.interactable, gather.interactable, hunt.interactable });

		Square square = At(free[0], free[1]);
		square.SpawnAnimal(SquareUtil.RandomAnimal(square.squareType));
		// The test taps again after each change to the square before it reads the bar: once a
		// living animal is present Hunt is enabled, and once the animal is dead the button reads
		// Collect Meat.
		Tap(free[0], free[1]);
		Assert.True(hunt.interactable);
		Assert.Equal("Hunt", Shown("HuntButton/Text"));
		square.animal.LoseHealth(1000);
		Tap(free[0], free[1]);
		Assert.Equal("Collect\nMeat", Shown("HuntButton/Text"));

		// Four squares east lies outside the eight known squares, and tapping there hides the bar.
		Tap(4, 0);
		Assert.False(Find("Actions").activeSelf);
	}

	[Fact]
	public void GatheringTakesTheBestBasketAndCountsWhatCameBack() {
		NewGame();
		// With one plain and one master basket in stock, the order takes the master basket, so its
		// count drops to 0 until the trip ends.
		game.tools[Tool("basket")] = 1;
		game.tools[Tool("masterbasket")] = 1;
		Settler settler = Best("Gather");
		int[] free = FreeNeighbour();
		Square square = At(free[0], free[1]);
		// The gathered amount is before minus after; for example, 10 before and 7 after gives 3,
		// which must appear in the stats as "name: 3 (".
		int before = square.resource.Value;

		Order(settler, free[0], free[1], "GatherButton");
		Assert.Same(Tool("masterbasket"), settler.tasks[0].taskTool);
		Assert.Equal(0, game.tools[Tool("masterbasket")]);
		Do("click ExecuteButton", "wait 12");

		int gathered = before - square.resource.Value;
		Assert.True(gathered > 0);
		Assert.Contains(square.resource.Key.name + ": " + gathered + " (", Shown("StatsText"));
		Assert.Equal(1, game.tools[Tool("masterbasket")]);
		// By 12 the basket is back and the settler stands on the camp square again.
		Assert.Equal(new[] { game.campX, game.campY }, new[] { settler.currentPositionX, settler.currentPositionY });
	}

	[Fact]
	public void HuntingTakesTheBestWeaponAndBringsBackMeat() {
		NewGame();
		game.tools[Tool("spear")] = 1;
		game.tools[Tool("masterspear")] = 1;
		// Only settlers with some Gather are considered; among them, the one with the highest
		// Attack is picked.
		Settler hunter = game.settlers.Values.Where(settler => settler.GetAttribute("Gather") > 0).OrderByDescending(settler => settler.GetAttribute("Attack")).First();
		int[] free = FreeNeighbour();
		Square square = At(free[0], free[1]);
		// Water gives a fish. Aggression 100 makes it strike, and Attack 1 keeps its blows light.
		square.SpawnAnimal(SquareUtil.RandomAnimal(SquareType.Water));
		Animal fish = square.animal;
		// the fish strikes first: the hunter fights back with the master spear and brings it home
		fish.SetAttribute("Aggression", 100);
		fish.SetAttribute("Attack", 1);

		Order(hunter, free[0], free[1], "HuntButton");
		Assert.Same(Tool("masterspear"), hunter.tasks[0].taskTool);
		Do("click ExecuteButton", "wait 15");

		Assert.Equal(State.Dead, fish.state);
		// The stats must show between one and nine fish, and the master spear must be back in
		// stock.
		Assert.Matches("Fish: [1-9]", Shown("StatsText"));
		Assert.Equal(1, game.tools[Tool("masterspear")]);
	}

	[Fact]
	public void CraftingWeighsPlusAndMinusAgainstTheSupplyAndAddsTools() {
		NewGame();
		// Each spear costs one wood and one stone. A third Plus finds no wood left, so the count
		// stops at 2, with wood at 0 and stone at 1; Minus gives back one of each.
		game.supply[ResourceType.Wood] = 2;
		game.supply[ResourceType.Stone] = 3;
		Settler settler = Best("Craft");
		Order(settler, 0, 0, "CraftButton");
		Do("wait 1");
		// The craft modal slides to y 0 when open and back to 420 once DoCraft closes it.
		Assert.Equal(0, Find("CraftModal").transform.localPosition.y);

		Do("click SpearBox/Plus", "click SpearBox/Plus", "click SpearBox/Plus");
		Assert.Equal("2", Shown("SpearBox/ItemCount/Text"));
		Assert.Equal(new[] { 0, 1 }, new[] { game.supply[ResourceType.Wood], game.supply[ResourceType.Stone] });
		Do("click SpearBox/Minus");
		Assert.Equal(new[] { 1, 2 }, new[] { game.supply[ResourceType.Wood], game.supply[ResourceType.Stone] });

		Do("click DoCraft", "wait 1");
		Assert.Equal(420, Find("CraftModal").transform.localPosition.y);
		Task task = Assert.Single(settler.tasks);
		Assert.Same(Tool("spear"), task.craftTool);
		// The sharpstone tool also takes a stone, so stone drops from 2 to 1. It is back at 2 once
		// the task has run.
		Assert.Same(Tool("sharpstone"), task.taskTool);
		Assert.Equal(1, game.supply[ResourceType.Stone]);

		Do("click ExecuteButton", "wait 8");
		Assert.True(task.finished);
		// A spear is added only when the task succeeded.
		Assert.Equal(task.success ? 1 : 0, game.tools[Tool("spear")]);
		Assert.Equal(2, game.supply[ResourceType.Stone]);

		Do("click NextDay");
		Order(settler, 0, 0, "CraftButton");
		// Cancel gives back what Plus took and resets the count, so the next craft order starts at
		// 0 with wood 1 and stone 2.
		Do("click SpearBox/Plus", "click CraftCancel");
		Order(settler, 0, 0, "CraftButton");
		Assert.Equal("0", Shown("SpearBox/ItemCount/Text"));
		Assert.Equal(new[] { 1, 2 }, new[] { game.supply[ResourceType.Wood], game.supply[ResourceType.Stone] });

		// a crafter whose health runs out dies and crafts nothing
		int spears = game.tools[Tool("spear")];
		settler.SetAttribute("HP", 2);
		Do("click SpearBox/Plus", "click DoCraft", "click ExecuteButton", "wait 8");
		Assert.Equal(State.Dead, settler.state);
		Assert.Equal(spears, game.tools[Tool("spear")]);
	}

	[Fact]
	public void ADayRunsTicksAndWalkingRevealsTheMap() {
		NewGame();
		// no animal on the way to stop the walk
		At(1, 0).animal = At(0, 1).animal = At(1, 1).animal = null;
		// (1,1) is the diagonal neighbour; the three squares cleared above lie around it.
		Order(Best("Gather"), 1, 1, "GatherButton");
		Do("click ExecuteButton", "wait 2");
		// After 2 the display reads tick 2 of day 0; 14 more, 16 in all, roll it over to day 1,
		// tick 0.
		Assert.Equal("Day 0\nTick 2", Shown("Tick/Text"));
		Do("wait 14");
		Assert.Equal("Day 1\nTick 0", Shown("Tick/Text"));
		Assert.True(game.knownSpaces.Count > 8);
		Position revealed = game.knownSpaces.Last();
		// The last revealed square has its NightTime child inactive.
		Assert.False(game.grid[revealed.x, revealed.y].gameObject.transform.FindChild("NightTime").gameObject.activeSelf);
	}

	[Fact]
	public void WithAutoplayOffEachTickWaitsForNext() {
		NewGame();
		// With autoplay off, one Execute runs a single tick however long the wait, and the button
		// then reads Next for the following tick.
		Do("click Autoplay", "click ExecuteButton", "wait 3");
		Assert.Equal(1, game.tick);
		Assert.Equal("Next", Shown("ExecuteButton/Text"));
		Do("click ExecuteButton", "wait 3");
		Assert.Equal(2, game.tick);
	}

	[Fact]
	public void TheDayEndsWithIdleSettlersPunishedAndStatsShown() {
		NewGame();
		int[] hp = game.settlers.Values.Select(settler => settler.GetAttribute("HP")).ToArray();
		Do("click ExecuteButton", "wait 8");
		// With no orders, a full day costs every settler exactly 2 HP.
		Assert.Equal(hp.Select(value => value - 2), game.settlers.Values.Select(settler => settler.GetAttribute("HP")));
		Assert.Contains("Food consumed by Settlers: 0", Shown("StatsText"));
		Assert.Equal(-100, Find("StatsModal").transform.localPosition.y);
		Assert.False(Find("ExecuteButton").GetComponent<Button>().interactable);
		// At day end nothing was eaten, the stats modal sits at y -100, Execute is disabled and
		// the neighbour (1,0) is hidden.
		Assert.False(At(1, 0).gameObject.activeSelf);
	}

	[Fact]
	public void TheNextDaySpawnsAnimalsAndRegrowsOrPerishesSquares() {
		NewGame();
		Square full = At(1, 0), empty = At(-1, 0);
		full.resource = new System.Collections.Generic.KeyValuePair<Resource, int>(full.resource.Key, 10);
		empty.resource = new System.Collections.Generic.KeyValuePair<Resource, int>(empty.resource.Key, 0);
		Do("click ExecuteButton", "wait 8");
		int chance = GameData.animalChance;
		// animalChance is static, so it is restored in finally even if NextDay throws; otherwise
		// later tests would keep the chance of 100.
		GameData.animalChance = 100;
		try {
			Do("click NextDay", "wait 1");
		}
		finally {
			GameData.animalChance = chance;
		}
		Assert.Equal(Stage.Setup, game.stage);
		Assert.All(game.knownSpaces.Where(space => game.grid[space.x, space.y] != empty), space => Assert.NotNull(game.grid[space.x, space.y].animal));
		// Over the night, the square set to 10 grows to 11 and the emptied square turns to grass.
		Assert.Equal(11, full.resource.Value);
		Assert.Equal(SquareType.Grass, empty.squareType);
		Assert.True(full.gameObject.activeSelf);
		// After the next day the stats modal sits at y -350 and (1,0) is visible again.
		Assert.Equal(-350, Find("StatsModal").transform.localPosition.y);
	}

	[Fact]
	public void WhenAllAreDeadTheGameIsOverAndNewGameStartsAFreshOne() {
		NewGame();
		GameManager old = game;
		// 100 damage kills every settler, so the day ends in game over. NextDay then drops the old
		// manager and builds a fresh one with ten living settlers and empty stats.
		foreach (Settler settler in game.settlers.Values) settler.LoseHealth(100);
		Do("click ExecuteButton", "wait 8");
		Assert.True(game.gameover);
		Assert.Contains("GAME OVER", Shown("StatsText"));
		Do("click NextDay");
		Assert.True(old == null);
		Assert.True(game != null);
		Assert.False(game.gameover);
		Assert.Equal(10, game.settlers.Values.Count(settler => settler.state != State.Dead));
		Assert.Equal(string.Empty, Shown("StatsText"));
	}

	[Fact]
	public void KillingTheMammothIsAVictoryAndPlayGoesOn() {
		NewGame();
		// A mammoth is built from the data template with its attributes added, rather than drawn
		// at random.
		Animal mammoth = GameManager.data.animals["mammoth"].ShallowCopy();
		mammoth.AddAttributes(GameManager.data.animalAttributes);
		At(1, 0).SpawnAnimal(mammoth);
		// Killing it before the day runs is enough for the victory text, the Continue Playing
		// label and the camera's audio.
		mammoth.LoseHealth(1000);
		Do("click ExecuteButton", "wait 8");
		Assert.Contains("You killed the Mammoth!", Shown("StatsText"));
		Assert.Equal("Continue\nPlaying", Shown("NextDay/Text"));
		Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
		Do("click NextDay");
		Assert.Equal(Stage.Setup, game.stage);
	}

	[Fact]
	public void TheTickButtonTogglesTheLog() {
		NewGame();
		Do("click TickButton", "wait 1");
		// The first click moves the log to -350, and the second brings it back to -100.
		Assert.Equal(-350, Find("Log").transform.localPosition.y);
		Do("click TickButton", "wait 1");
		Assert.Equal(-100, Find("Log").transform.localPosition.y);
	}

	[Fact]
	public void HoveringAPortraitShowsTheSettlersStats() {
		NewGame();
		Do("hover Settler2_Button");
		Assert.True(Find("Settler2_Stats").activeSelf);
		// The stats text starts with the settler's current HP.
		Assert.StartsWith("HP: " + game.settlers["Settler2"].GetAttribute("HP"), Shown("Settler2_Stats/Stats"));
		Do("leave Settler2_Button");
		Assert.False(Find("Settler2_Stats").activeSelf);
	}

	[Fact]
	public void AChangedOrderGivesBackTheToolsAndSupplies() {
		NewGame();
		game.supply[ResourceType.Wood] = 1;
		game.supply[ResourceType.Stone] = 2;
		Settler settler = Best("Craft");
		Order(settler, 0, 0, "CraftButton");
		Do("click SpearBox/Plus", "click DoCraft");
		// One spear and its sharpstone use up the one wood and two stones set here.
		Assert.Equal(new[] { 0, 0 }, new[] { game.supply[ResourceType.Wood], game.supply[ResourceType.Stone] });

		int[] free = FreeNeighbour();
		// Giving the same settler a gather order replaces the craft task and returns both
		// supplies.
		Order(settler, free[0], free[1], "GatherButton");
		Assert.Equal(new[] { 1, 2 }, new[] { game.supply[ResourceType.Wood], game.supply[ResourceType.Stone] });
		Assert.Equal(TaskType.Gather, Assert.Single(settler.tasks).taskType);
	}

	[Fact]
	public void BasicsMovesTwoCubesBackAndForthForEver() {
		Player.Host.Start("Basics");
		Transform cubeA = Find("CubeA").transform, cubeB = Find("CubeB").transform;
		// Positions are sampled 0.02 past whole seconds, and Near allows 0.1 either way. At 1.02,
		// A is at (-2,2) and B at x 0; at 2.02, A is at x 0 and B at x 2.
		Do("wait 1.02");
		Near(-2, cubeA.position.x);
		Near(2, cubeA.position.y);
		Near(0, cubeB.position.x);
		Do("wait 1");
		Near(0, cubeA.position.x);
		Near(2, cubeB.position.x);
		Do("wait 6");
		// A's y is 0 at 8.02 and 2 again at 9.02, so the motion repeats.
		Near(0, cubeA.position.y);
		Do("wait 1");
		Near(2, cubeA.position.y);
	}

	[Fact]
	public void SequencesMovesRotatesAndScalesInFourYoyoLoops() {
		Player.Host.Start("Sequences");
		Transform cube = Find("Cube").transform;
		// At 1.02 the cube is at (2,2), turned 135° about y, with y scale 1. At 2.02 it is at x 4
		// with y scale 0.2, and by 4.02 it is back at the origin.
		Do("wait 1.02");
		Near(2, cube.position.x);
		Near(2, cube.position.y);
		Near(135, cube.eulerAngles.y);
		Near(1, cube.localScale.y);
		Do("wait 1");
		Near(4, cube.position.x);
		Near(0.2f, cube.localScale.y);
		Do("wait 2");
		Near(0, cube.position.x);
		Near(0, cube.position.y);
		Do("wait 3");
		// Later checks at 7.02, 9.02 and 10.02 find the loops still running.
		Near(2, cube.position.y);
		Do("wait 2");
		Near(0, cube.position.x);
		Near(1, cube.localScale.y);
		Do("wait 1");
		Near(0, cube.position.x);
	}
}
