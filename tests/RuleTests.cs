/*
 * Checks single rules by calling GameManager, Settler, Animal, Square and the util methods
 * directly instead of clicking. Most tests first run NewGame so that GameManager.data and the game
 * instance exist, then set attributes, supplies, squares or the random source by hand to force one
 * branch. The task mapping, the gathering crit and the first half of the attribute test need no
 * game and run without one.
 */
using System.Collections.Generic;
using System.Linq;
using Util;
using Xunit;

// the rules, branches and error paths that the jobs rest on
public class RuleTests : Play {
	[Fact]
	public void CombiningAttributesAddsThemAndLeavesTheInputsAlone() {
		Dictionary<string, int> attributes = new Dictionary<string, int> { { "HP", 10 }, { "Attack", 2 } };
		// The result sums each key found in both inputs (10 + -2 = 8), keeps keys found on only
		// one side, and leaves the first dictionary unchanged.
		Dictionary<string, int> combined = AttributeUtil.CombineAttribute(attributes, new Dictionary<string, int> { { "HP", -2 }, { "Craft", 1 } });
		Assert.Equal(new Dictionary<string, int> { { "HP", 8 }, { "Attack", 2 }, { "Craft", 1 } }, combined);
		Assert.Equal(new Dictionary<string, int> { { "HP", 10 }, { "Attack", 2 } }, attributes);
		// Attack 2 with a range of 3 to 4 must give 5, that is 2 + 3.
		Assert.Equal(5, AttributeUtil.CombineAttribute(attributes, new Dictionary<string, VariableRange> { { "Attack", new VariableRange(3, 4) } })["Attack"]);
		Assert.Equal(2, attributes["Attack"]);

		NewGame();
		game.settlers["Settler1"].SetAttribute("HP", 1);
		// Changing one settler's HP leaves the base data at 10 and the other settlers untouched.
		Assert.Equal(10, GameManager.data.settlerBaseAttributes["HP"]);
		Assert.True(game.settlers["Settler2"].GetAttribute("HP") > 1);
	}

	[Fact]
	public void RandomSquaresAreNeverTheCampAndHoldAResourceOfTheirKind() {
		NewGame();
		// Seed 7 makes the 400 squares repeatable: a second run with the same seed must give the
		// same type, resource id and count for every square.
		RandomUtil.gridRand = new System.Random(7);
		List<Square> squares = Enumerable.Range(0, 400).Select(i => SquareUtil.RandomSquare()).ToList();
		foreach (Square square in squares) {
			Resource resource = square.resource.Key;
			Assert.InRange(square.resource.Value, 1, GameData.maxResources);
			switch (square.squareType) {
				case SquareType.Berry:
				case SquareType.Grain: Assert.Contains(resource.id, GameData.foodsPerSquare[square.squareType]); break;
				case SquareType.Grass: Assert.Equal("grass", resource.id); break;
				case SquareType.Tree: Assert.Equal(ResourceType.Wood, resource.resourceType); break;
				case SquareType.Stone: Assert.Equal(ResourceType.Stone, resource.resourceType); break;
				case SquareType.Water: Assert.Contains(resource.resourceType, new[] { ResourceType.Water, ResourceType.Reed }); break;
				// Any other type fails, Camp included.
				default: Assert.Fail("a square of type " + square.squareType); break;
			}
		}
		// Across 400 draws, at least one animal and at least one reed must appear.
		Assert.Contains(squares, square => square.animal != null);
		Assert.Contains(squares, square => square.resource.Key.resourceType == ResourceType.Reed);

		RandomUtil.gridRand = new System.Random(7);
		Assert.Equal(squares.Select(square => square.squareType + square.resource.Key.id + square.resource.Value), Enumerable.Range(0, 400).Select(i => SquareUtil.RandomSquare()).Select(square => square.squareType + square.resource.Key.id + square.resource.Value));
	}

	[Fact]
	public void WaterGivesFishAndNoTwoAnimalsShareWounds() {
		NewGame();
		Animal fish = SquareUtil.RandomAnimal(SquareType.Water), other = SquareUtil.RandomAnimal(SquareType.Water);
		Assert.Equal("Fish", fish.name);
		// Each call gives a separate animal: zeroing one's HP leaves the other animal and the
		// template at their own values.
		fish.SetAttribute("HP", 0);
		Assert.True(other.GetAttribute("HP") > 0);
		Assert.Equal(1, GameManager.data.animals["fish"].GetAttribute("HP"));
		Assert.All(Enumerable.Range(0, 50), i => Assert.NotEqual("Fish", SquareUtil.RandomAnimal(SquareType.Grass).name));
	}

	[Fact]
	public void TasksMapToStates() {
		Assert.Equal(State.Craft, TaskUtil.TaskToState(TaskType.Craft));
		Assert.Equal(State.Gather, TaskUtil.TaskToState(TaskType.Gather));
		Assert.Equal(State.Attack, TaskUtil.TaskToState(TaskType.Hunt));
	}

	[Fact]
	public void TheDietRatingCountsBerriesGrainAndFish() {
		NewGame();
		// Rate sets one unit of each named food, converts them, checks that resources are emptied
		// and returns hpBonus.
		int Rate(params string[] foods) {
			foreach (string food in foods) game.resources[GameManager.data.resources[food]] = 1;
			game.ConvertResources();
			Assert.Empty(game.resources);
			return game.hpBonus;
		}
		Assert.Equal(2, Rate("berry", "wholegrain", "fishmeat"));
		Assert.Equal(1, Rate("rye", "fishmeat"));
		Assert.Equal(1, Rate("berry", "quinoa"));
		Assert.Equal(0, Rate("berry"));
		Assert.Equal(-1, Rate("berry", "deermeat"));
		Assert.Equal(-2, Rate("deermeat"));
		// each unit gives a tenth of its efficiency, times ten, to the supply of its type
		Assert.Equal(2 + 2 + 7 + 3 + 7 + 2 + 5 + 2 + 2 + 8 + 8, game.supply[ResourceType.Food]);
		Rate("trunk");
		Assert.Equal(10, game.supply[ResourceType.Wood]);
		// The stat string holds only the latest conversion, the trunk.
		Assert.Equal("\nTree Trunk: 1 (Wood: 10)", game.resourceStatString);
	}

	[Fact]
	public void FoodGoesToTheHungriestFirst() {
		NewGame();
		// Everyone starts at 10 plus their own bonus, so only the two settlers lowered next are
		// hungry.
		foreach (Settler settler in game.settlers.Values) settler.SetAttribute("HP", 10 + settler.GetBonusAttribute("HP"));
		Settler hungriest = game.settlers["Settler1"], hungry = game.settlers["Settler2"], full = game.settlers["Settler3"];
		hungriest.SetAttribute("HP", 3);
		hungry.SetAttribute("HP", 5);
		game.supply[ResourceType.Food] = 2;
		game.hpBonus = 1;
		game.DistributeResources();
		// The hpBonus of 1 reaches everyone, as the full settler's rise shows. The 2 food units
		// bring the two hungry settlers level at 6, and both units count as consumed.
		Assert.Equal(new[] { 6, 6 }, new[] { hungriest.GetAttribute("HP"), hungry.GetAttribute("HP") });
		Assert.Equal(11 + full.GetBonusAttribute("HP"), full.GetAttribute("HP"));
		Assert.Equal(2, game.energyConsumed);
		Assert.Equal(0, game.supply[ResourceType.Food]);
	}

	[Fact]
	public void AGatheringCritDoublesUpToWhatIsLeft() {
		Square square = new Square(SquareType.Berry);
		square.resource = new KeyValuePair<Resource, int>(new Resource("berry", "Berries", string.Empty, ResourceType.Food), 5);
		Assert.Equal(2, square.GatherResources(2, false).Value);
		// A crit would double 2 to 4, but only 3 are left, so 3 is taken and the square is
		// emptied.
		Assert.Equal(3, square.GatherResources(2, true).Value);
		Assert.Equal(0, square.resource.Value);
	}

	[Fact]
	public void HuntersTakeTheBestWeaponThereIs() {
		NewGame();
		Square square = At(1, 0);
		square.SpawnAnimal(SquareUtil.RandomAnimal(SquareType.Grass));
		game.tools[Tool("masterspear")] = 1;
		game.tools[Tool("spear")] = 1;
		game.supply[ResourceType.Stone] = 1;
		game.supply[ResourceType.Wood] = 1;
		Tool Hunt(int settler) {
			// Settler n is ordered onto the animal's square; the helper returns the tool taken for
			// that first task.
			game.AddTask("Settler" + settler, TaskType.Hunt, game.campX + 1, game.campY);
			return game.settlers["Settler" + settler].tasks[0].taskTool;
		}
		// Each tool taken leaves the stock, so the five hunters get the master spear, the spear,
		// then sharpstone and woodenlog (with one stone and one wood in supply), and then nothing.
		Assert.Equal(new[] { Tool("masterspear"), Tool("spear"), Tool("sharpstone"), Tool("woodenlog"), null }, new[] { Hunt(1), Hunt(2), Hunt(3), Hunt(4), Hunt(5) });

		square.animal.LoseHealth(1000);
		game.tools[Tool("basket")] = 1;
		// Once the animal is dead, a hunt order takes a basket instead.
		Assert.Same(Tool("basket"), Hunt(6));
	}

	[Fact]
	public void ASettlerHitFightsBackFleesOrDies() {
		NewGame();
		Settler fighter = game.settlers["Settler1"], fleeing = game.settlers["Settler2"], returning = game.settlers["Settler3"], dying = game.settlers["Settler4"];
		fighter.SetAttribute("HP", 10);
		fighter.LoseHealth(1);
		// A hit at full health makes the settler fight back with a hunt task.
		Assert.Equal(State.Attack, fighter.state);
		Assert.Equal(TaskType.Hunt, fighter.currentTask.taskType);

		fleeing.currentPositionX = game.campX + 5;
		fleeing.SetAttribute("HP", 6);
		fleeing.tasks.Add(new Task(TaskType.Gather, game.campX + 5, game.campY));
		// Five squares out with 6 HP, one hit leaves 1 HP, sets the state to flee and clears the
		// tasks.
		fleeing.LoseHealth(1);
		Assert.Equal(State.Flee, fleeing.state);
		Assert.Equal(1, fleeing.GetAttribute("HP"));
		Assert.Empty(fleeing.tasks);

		returning.state = State.Walk;
		returning.returning = true;
		returning.SetAttribute("HP", 10);
		returning.LoseHealth(1);
		// A settler walking home flees instead of fighting.
		Assert.Equal(State.Flee, returning.state);

		dying.LoseHealth(100);
		Assert.Equal(State.Dead, dying.state);
		// A dead settler's portrait button is disabled.
		Assert.False(Find("Settler4_Button").GetComponent<UnityEngine.UI.Button>().interactable);
	}

	[Fact]
	public void AnimalsStrikeHuntersAlwaysAndIdleSettlersNever() {
		NewGame();
		Animal animal = SquareUtil.RandomAnimal(SquareType.Grass);
		At(1, 0).SpawnAnimal(animal);
		animal.SetAttribute("Attack", 3);
		animal.SetAttribute("Aggression", 0);
		Settler hunter = game.settlers["Settler1"], walker = game.settlers["Settler2"], idle = game.settlers["Settler3"];
		hunter.state = State.Attack;
		walker.state = State.Walk;
		int[] hp = new[] { hunter, walker, idle }.Select(settler => settler.GetAttribute("HP")).ToArray();
		// With Aggression 0, only the settler in the attack state takes the full 3 damage; the
		// walker and the idle settler keep their HP.
		foreach (Settler settler in new[] { hunter, walker, idle }) animal.Attack(settler);
		Assert.Equal(new[] { hp[0] - 3, hp[1], hp[2] }, new[] { hunter, walker, idle }.Select(settler => settler.GetAttribute("HP")));
	}

	[Fact]
	public void AtDayEndLostSettlersComeBackWithOneHpAndTheLongDeadLeave() {
		NewGame();
		Settler lost = game.settlers["Settler1"], dead = game.settlers["Settler2"];
		lost.currentPositionX = game.campX + 3;
		dead.LoseHealth(100);
		game.FindLostSettlers();
		Assert.Equal(1, lost.GetAttribute("HP"));
		// The lost settler is back on the camp column and idle. The state is compared through
		// GetHashCode so both values fit in one int array.
		Assert.Equal(new[] { game.campX, State.Idle.GetHashCode() }, new[] { lost.currentPositionX, lost.state.GetHashCode() });
		Assert.Contains(dead.id, game.settlers.Keys);
		game.FindLostSettlers();
		game.FindLostSettlers();
		// A dead settler is still listed after one call and is gone after the third, with its
		// object inactive.
		Assert.DoesNotContain(dead.id, game.settlers.Keys);
		Assert.False(dead.gameObject.activeSelf);
	}
}
