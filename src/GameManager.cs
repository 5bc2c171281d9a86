/*
 * Runs the game loop as a single shared manager. Load builds the 100x100 grid around a random
 * camp, places the settlers there and waits in the setup stage. Once the stage changes and start
 * is set, Update starts one Tick coroutine at a time, guarded by the executing flag. Nine ticks of
 * settler moves and animal attacks are followed by an end-of-day tick. That tick pulls settlers
 * back to camp, completes their tasks, converts the gathered resources into supply and feeds the
 * weakest settlers first. Tool and supply counts are shared with Task, which takes tools out
 * through AddTask and AddCraftTask and gives them back on completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Util;

/// <summary>
/// Other classes reach this manager through the static instance, data and ui fields.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static GameData data;
    public static UI ui;

    /// <summary>
    /// Holds both living and dead settlers, keyed by id; a dead settler stays here until
    /// FindLostSettlers has counted it at three day ends.
    /// </summary>
    public Dictionary<string, Settler> settlers = new Dictionary<string, Settler>();
    public Dictionary<Attribute, int> attributes;
    /// <summary>
    /// Resources collected during the day by completed tasks; ConvertResources turns them into
    /// supply and then empties this.
    /// </summary>
    public Dictionary<Resource, int> resources = new Dictionary<Resource, int>();
    /// <summary>
    /// Every resource type starts at zero; ConvertResources indexes this by a resource's type, and
    /// the task code spends Stone and Wood from it as makeshift tools.
    /// </summary>
    public Dictionary<ResourceType, int> supply = new Dictionary<ResourceType, int>()
    {
        { ResourceType.Food, 0 },
        { ResourceType.Wood, 0 },
        { ResourceType.Reed, 0 },
        { ResourceType.Stone, 0 },
        { ResourceType.Water, 0 }
    };
    /// <summary>
    /// Stock of tools per Tool; Load seeds the four tools that AddTask picks from, and
    /// Task.Complete adds any newly crafted kind.
    /// </summary>
    public Dictionary<Tool, int> tools = new Dictionary<Tool, int>();
    /// <summary>
    /// Fixed 100x100 board; squares stay null until generated, and SetupGrid fills only a block
    /// around the camp.
    /// </summary>
    public Square[,] grid = new Square[100, 100];

    public int seed;
    /// <summary>
    /// Counts ticks since Load; every tenth tick is an end-of-day tick in Tick.
    /// </summary>
    public int tick;

    /// <summary>
    /// Rebuilt at the start of each tick from the settlers that are not dead.
    /// </summary>
    public List<Settler> activeSettlers = new List<Settler>();

    public Stage stage;

    /// <summary>
    /// Food units handed out by the last DistributeResources call.
    /// </summary>
    public int energyConsumed;

    /// <summary>
    /// Per-resource conversion summary and diet message, built by ConvertResources.
    /// </summary>
    public string resourceStatString;

    // board properties
    public int campX;
    public int campY;

    // control properties
    public bool autoPlay = true;
    /// <summary>
    /// When autoPlay is off, Tick waits at its end until next is set, and then clears it.
    /// </summary>
    public bool next;
    /// <summary>
    /// Lets Update start ticks; the end-of-day tick clears it, so ticking has to be restarted each
    /// day.
    /// </summary>
    public bool start;
    /// <summary>
    /// True while a Tick coroutine runs, so Update never starts a second one.
    /// </summary>
    private bool executing;
    public bool gameover;
    public bool mammothVictory;

    /// <summary>
    /// HP change from diet variety; ConvertResources sets it and DistributeResources applies it to
    /// every living settler at its end.
    /// </summary>
    public int hpBonus;

    /// <summary>
    /// SetupGrid fills this with the camp's eight neighbours; ToggleKnownPlaces, SpawnAnimals and
    /// ReplenishSquare work on these positions.
    /// </summary>
    public List<Position> knownSpaces = new List<Position>();
    /// <summary>
    /// Animals registered through WatchAnimal; DiscardAnimals cleans the ones that have no resource
    /// left.
    /// </summary>
    List<Animal> animalWatchList = new List<Animal>();
    /// <summary>
    /// Filled by RoundUpIdle and read by PunishIdle.
    /// </summary>
    List<Settler> idleSettlers = new List<Settler>();
    /// <summary>
    /// For each dead settler, counts the day ends at which it was found dead.
    /// </summary>
    Dictionary<Settler, int> deadSettlers = new Dictionary<Settler, int>();
    public static string version = "0.17.5";

    /// <summary>
    /// Keeps the first GameManager as instance and destroys the GameObject of any later one, then
    /// loads a new game.
    /// </summary>
    void Awake()
    {
        Application.runInBackground = true;
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        Load();
    }

    /// <summary>
    /// Starts a new game. data must exist before tools are seeded from it, and the grid generator
    /// is seeded before SetupGrid draws squares.
    /// </summary>
    void Load()
    {
        data = new GameData();
        ui = GetComponent<UI>();

        seed = UnityEngine.Random.Range(0, 10000);
        RandomUtil.gridRand = new System.Random(seed);

        tick = 0;

        settlers.Clear();
        tools.Clear();
        // Each tool that AddTask checks is added at zero, so its lookups into tools find a key.
        tools.Add(data.tools["spear"], 0);
        tools.Add(data.tools["masterspear"], 0);
        tools.Add(data.tools["basket"], 0);
        tools.Add(data.tools["masterbasket"], 0);
        resources.Clear();

        ui.Setup();

        SetupGrid();

        SetupSettlers();

        ui.UpdateSettlers();

        // Update does nothing while the stage is Setup.
        stage = Stage.Setup;

        ui.ToggleLog();
    }

    /// <summary>
    /// Places the camp at a random point and redraws its eight neighbours until the board has both
    /// a berry and a water square. It then fills a 17 by 9 block around the camp.
    /// </summary>
    public void SetupGrid()
    {
        // These bounds keep the later block, reaching up to 8 squares left or right and 4 up or
        // down, inside the 100x100 grid.
        campX = RandomUtil.GridRandomRange(33, 67);
        campY = RandomUtil.GridRandomRange(33, 67);

        // ViableStartGrid scans the whole grid, which at this point holds only these nine squares,
        // so the loop redraws them until the neighbours include a Berry and a Water square.
        while (!ViableStartGrid())
        {
            // top row
            grid[campX - 1, campY + 1] = SquareUtil.RandomSquare();
            grid[campX, campY + 1] = SquareUtil.RandomSquare();
            grid[campX + 1, campY + 1] = SquareUtil.RandomSquare();

            // middle row
            grid[campX - 1, campY] = SquareUtil.RandomSquare();
            grid[campX, campY] = new Square(SquareType.Camp);
            grid[campX + 1, campY] = SquareUtil.RandomSquare();

            // bottom row
            grid[campX - 1, campY - 1] = SquareUtil.RandomSquare();
            grid[campX, campY - 1] = SquareUtil.RandomSquare();
            grid[campX + 1, campY - 1] = SquareUtil.RandomSquare();
        }

        // deploy starting squares
        grid[campX - 1, campY + 1].ToGameObject(campX - 1, campY + 1);
        grid[campX, campY + 1].ToGameObject(campX, campY + 1);
        grid[campX + 1, campY + 1].ToGameObject(campX + 1, campY + 1);

        grid[campX - 1, campY].ToGameObject(campX - 1, campY);
        grid[campX, campY].ToGameObject(campX, campY);
        grid[campX + 1, campY].ToGameObject(campX + 1, campY);

        grid[campX - 1, campY - 1].ToGameObject(campX - 1, campY - 1);
        grid[campX, campY - 1].ToGameObject(campX, campY - 1);
        grid[campX + 1, campY - 1].ToGameObject(campX + 1, campY - 1);

        // Centres the camera on the camp.
        Camera.main.transform.position = new Vector3(campX, campY, -1);

        // deploy rest of grid
        for (int x = campX - 8; x < campX + 9; x++)
        {
            for (int y = campY - 4; y < campY + 5; y++)
            {
                // Only null cells get new squares; the non-null cells here are the camp and its
                // eight neighbours, and the neighbours are recorded as known spaces.
                if (grid[x, y] == null)
                {
                    grid[x, y] = SquareUtil.RandomSquare();
                    grid[x, y].ToGameObject(x, y);
                }
                else if (campX != x || campY != y)
                {
                    knownSpaces.Add(new Position(x, y));
                }
            }
        }

        StartCoroutine(ToggleKnownPlaces(true));
    }

    /// <summary>
    /// Returns true as soon as the scanned squares include at least one Berry and one Water square;
    /// null cells are skipped.
    /// </summary>
    public bool ViableStartGrid()
    {
        bool berries = false;
        bool water = false;

        foreach (Square square in grid)
        {
            if (square == null) continue;
            if (square.squareType == SquareType.Berry) berries = true;
            if (square.squareType == SquareType.Water) water = true;
            if (berries && water) return true;
        }

        return false;
    }

    /// <summary>
    /// Takes the first GameData.settlerSize settlers from data, places each on the camp square and
    /// registers it by id; a duplicate id would make settlers.Add throw.
    /// </summary>
    public void SetupSettlers()
    {
        for (int i = 0; i < GameData.settlerSize; i++)
        {
            Settler settler = data.settlers[i];

            settler.currentPositionX = campX;
            settler.currentPositionY = campY;
            settler.ToGameObject();

            settlers.Add(settler.id, settler);
        }
    }

    /// <summary>
    /// The loop runs as soon as the coroutine is started; the single yield only makes this a
    /// coroutine.
    /// </summary>
    public IEnumerator ToggleKnownPlaces(bool visible)
    {
        foreach (Position knownPlace in knownSpaces)
        {
            grid[knownPlace.x, knownPlace.y].gameObject.SetActive(visible);
        }
        yield return 0;
    }

    /// <summary>
    /// Starts a tick only after setup, while no tick is running, the game is not over and start is
    /// set.
    /// </summary>
    public void Update()
    {
        if (stage == Stage.Setup) return;
        if (executing || gameover) return;

        if (!executing && start)
        {
            executing = true;
            StartCoroutine(Tick());
        }
    }

    /// <summary>
    /// Advances one tick. A tick not divisible by 10 lets every living settler move and then lets
    /// animals on settlers' squares attack; every tenth tick ends the day instead. For example,
    /// ticks 1 to 9 are moves and tick 10 is the day end.
    /// </summary>
    public IEnumerator Tick()
    {
        tick++;
        ui.UpdateTick();

        activeSettlers.Clear();

        // Rebuilt from settlers so that settlers who died earlier take no part in this tick.
        foreach (KeyValuePair<string, Settler> settler in settlers)
        {
            if (settler.Value.state != State.Dead)
            {
                activeSettlers.Add(settler.Value);
            }
        }

        if (tick % 10 == 0)
        {
            // Clearing start halts ticking after this day end until start is set again.
            start = false;

            StartCoroutine(ToggleKnownPlaces(false));

            Debug.Log("New day!");

            // Only settlers that are not dead count, so the game ends once every settler is dead.
            if (activeSettlers.Count == 0)
            {
                gameover = true;
                Debug.Log("Game Over!");
                ui.ShowStats();
            }
            else
            {
                // Order matters: FindLostSettlers completes tasks, which adds to resources.
                // ConvertResources then turns those into supply and sets hpBonus, and
                // DistributeResources spends the food and applies hpBonus. PunishIdle uses the
                // list from the last RoundUpIdle call.
                FindLostSettlers();
                PunishIdle();
                ConvertResources();
                DistributeResources();
                ui.UpdateSettlers();

                // Rechecked after the day-end steps, since those steps change settlers' HP.
                bool settlersLeft = false;
                foreach (KeyValuePair<string, Settler> settler in settlers)
                {
                    if (settler.Value.state != State.Dead)
                    {
                        settlersLeft = true;
                    }
                }
                if (!settlersLeft) gameover = true;

                ui.ShowStats();
                // Cleans up watched animals whose resource is used up.
                DiscardAnimals();
            }

            // A day end returns before the wait at the bottom, so it never waits for next.
            executing = false;
            yield break;
        }
        else
        {
            bool acted = false;

            // settler tasks
            foreach (Settler settler in activeSettlers)
            {
                // MakeMove reports whether the settler did something this tick; any action
                // lengthens the pause below.
                bool acting = settler.MakeMove();
                if (acting) acted = true;
            }

            // Shuffling changes, from tick to tick, which settler an animal meets first on a
            // shared square.
            activeSettlers.Shuffle();

            // animal revenge!
            List<Animal> activeAnimals = new List<Animal>();
            // Each living animal attacks at most once per tick: it attacks the first living
            // settler on its square in the shuffled order.
            foreach (Settler settler in activeSettlers)
            {
                if (settler.state == State.Dead) continue;
                Square settlerSquare = grid[settler.currentPositionX, settler.currentPositionY];
                if (settlerSquare.animal != null && settlerSquare.animal.state != State.Dead && !activeAnimals.Contains(settlerSquare.animal))
                {
                    activeAnimals.Add(settlerSquare.animal);
                    settlerSquare.animal.Attack(settler);
                }
            }

            if (acted)
            {
                yield return new WaitForSeconds(1.5f);
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
        }

        // In manual mode the tick holds here until next is set; with autoPlay on, it ends at once.
        while (!next && !autoPlay)
        {
            yield return new WaitForSeconds(0.1f);
        }

        next = false;
        executing = false;
    }

    /// <summary>
    /// At day end, a living settler outside the camp gets HP 1 and its current task is dropped
    /// without completing. A settler in camp gets its current task completed. Every settler's task
    /// list is then cleared, and living settlers are moved back to camp as Idle.
    /// </summary>
    public void FindLostSettlers()
    {
        // reset task and return settlers from outside camp
        foreach (KeyValuePair<string, Settler> settler in settlers)
        {
            if (settler.Value.state != State.Dead && (settler.Value.currentPositionX != campX || settler.Value.currentPositionY != campY))
            {
                settler.Value.SetAttribute("HP", 1);
            }
            // check if settler did something useful before being "removed" from the game
            else if (settler.Value.state != State.Dead && (settler.Value.currentPositionX == campX && settler.Value.currentPositionY == campY) && settler.Value.currentTask != null)
            {
                settler.Value.currentTask.Complete(settler.Value);
            }

            settler.Value.currentTask = null;
            settler.Value.tasks.Clear();
            settler.Value.returning = false;

            // put back in the camp
            if (settler.Value.state != State.Dead)
            {
                settler.Value.currentPositionX = campX;
                settler.Value.currentPositionY = campY;
                settler.Value.gameObject.transform.position = new Vector2(campX, campY);
                settler.Value.state = State.Idle;
            }
            else
            {
                // A settler found dead at three day ends is taken off the board: its count goes 1,
                // 2, 3, and the third count passes the > 2 test.
                if (!deadSettlers.ContainsKey(settler.Value)) deadSettlers.Add(settler.Value, 0);
                deadSettlers[settler.Value]++;
            }
            // reset idle status
            settler.Value.Animate();
        }

        // skirt around removing settlers while iterating over the dictionary with a foreach loop
        foreach (KeyValuePair<Settler, int> deadSettler in deadSettlers)
        {
            // deadSettlers keeps its entries, so the ContainsKey test stops an already removed
            // settler from being removed again on later days.
            if (deadSettler.Value > 2 && settlers.ContainsKey(deadSettler.Key.id))
            {
                settlers.Remove(deadSettler.Key.id);
                activeSettlers.Remove(deadSettler.Key);
                ui.CleanUpSettler(deadSettler.Key);
                deadSettler.Key.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Collects living settlers with no queued tasks; PunishIdle reads this list as it stood when
    /// RoundUpIdle last ran.
    /// </summary>
    public void RoundUpIdle()
    {
        idleSettlers.Clear();

        foreach (KeyValuePair<string, Settler> settler in settlers)
        {
            if (settler.Value.tasks.Count == 0 && settler.Value.state != State.Dead)
            {
                idleSettlers.Add(settler.Value);
            }
        }
    }

    /// <summary>
    /// Takes 2 HP from each settler in the last RoundUpIdle list.
    /// </summary>
    public void PunishIdle()
    {
        foreach (Settler settler in idleSettlers)
        {
            settler.LoseHealth(2, false);
        }
    }

    /// <summary>
    /// Turns the day's resources into supply: each amount gives round(10 * amount * efficiency /
    /// 100) units of its type, so 4 units at efficiency 75 give 30. It then sets hpBonus from diet
    /// variety and empties resources.
    /// </summary>
    public void ConvertResources()
    {
        resourceStatString = string.Empty;

        int berry = 0;
        int grain = 0;
        int water = 0;
        int grass = 0;
        foreach (KeyValuePair<Resource, int> resource in resources)
        {
            // A flag becomes 1 when any resource is in that square type's food list, so only
            // presence counts, not amounts.
            if (GameData.foodsPerSquare[SquareType.Berry].Contains(resource.Key.id))
            {
                berry = 1;
            }
            if (GameData.foodsPerSquare[SquareType.Grass].Contains(resource.Key.id))
            {
                grass = 1;
            }
            if (GameData.foodsPerSquare[SquareType.Water].Contains(resource.Key.id))
            {
                water = 1;
            }
            if (GameData.foodsPerSquare[SquareType.Grain].Contains(resource.Key.id))
            {
                grain = 1;
            }
            resourceStatString += "\n" + resource.Key.name + ": " + resource.Value + " (" + resource.Key.resourceType + ": " + Mathf.RoundToInt((10 * resource.Value * resource.Key.efficiency) / 100f) + ")";
            supply[resource.Key.resourceType] += Mathf.RoundToInt((10 * resource.Value * resource.Key.efficiency) / 100f);
        }

        hpBonus = 0;
        // Grass counts only toward the penalty. Two of berry, grain and water give +1, and all
        // three give +2. Fewer than two give -1 or -2, but only if grass was eaten; otherwise
        // hpBonus stays 0.
        int varietyRating = berry + grain + water;
        if (varietyRating > 1)
        {
            hpBonus = varietyRating < 3 ? 1 : 2;
            resourceStatString += "\n\nYou ate a varied diet, +" + hpBonus + " HP to all Settlers for the next day!";
        }
        else if (varietyRating < 2 && grass == 1)
        {
            hpBonus = varietyRating < 1 ? -2 : -1;
            resourceStatString += "\n\nYou neglected to get a varied diet, " + hpBonus + " HP to all Settlers for the next day!";
        }

        resources.Clear();
    }

    /// <summary>
    /// Feeds settlers below their cap (starting energy plus bonus HP) one HP per food unit, raising
    /// the lowest HP first. For example, with HP 3 and 5, a cap of 6 and 4 food, rounds lift 3 to
    /// 4, then 4 to 5, then both to 6.
    /// </summary>
    public void DistributeResources()
    {
        energyConsumed = 0;

        // Starting at 20, the first round targets the smallest needy HP, or 20 if all are higher;
        // raising the level each round reaches the others later.
        int lowestHealth = 20;

        List<Settler> needyFuckers = new List<Settler>();
        foreach (KeyValuePair<string, Settler> settler in settlers)
        {
            if (settler.Value.state == State.Dead) continue;

            if (settler.Value.GetAttribute("HP") < GameData.startingEnergy + settler.Value.GetBonusAttribute("HP"))
            {
                needyFuckers.Add(settler.Value);
                if (settler.Value.GetAttribute("HP") < lowestHealth)
                {
                    lowestHealth = settler.Value.GetAttribute("HP");
                }
            }
        }

        while (needyFuckers.Count > 0 && supply[ResourceType.Food] > 0)
        {
            List<Settler> stillHungry = new List<Settler>();
            // distribute starting with the hungriest and work to the least hungry
            foreach (Settler settler in needyFuckers)
            {
                // Only settlers exactly at the current level are fed this round; the others wait
                // until lowestHealth climbs to their HP.
                if (settler.GetAttribute("HP") == lowestHealth && settler.GetAttribute("HP") < GameData.startingEnergy + settler.GetBonusAttribute("HP") && supply[ResourceType.Food] > 0)
                {
                    settler.SetAttribute("HP", settler.GetAttribute("HP") + 1);
                    supply[ResourceType.Food]--;
                    energyConsumed++;
                }
                if (settler.GetAttribute("HP") < GameData.startingEnergy + settler.GetBonusAttribute("HP"))
                {
                    stillHungry.Add(settler);
                }
            }

            // Settlers who reached their cap drop out of the next round.
            needyFuckers = stillHungry;

            lowestHealth++;
        }

        // hpBonus is added after feeding, so a positive bonus can lift HP past the cap, and a
        // negative one lowers the HP of every living settler.
        foreach (KeyValuePair<string, Settler> settler in settlers)
        {
            if (settler.Value.state == State.Dead) continue;

            int HP = settler.Value.GetAttribute("HP");
            settler.Value.SetAttribute("HP", HP + hpBonus);
        }
    }

    /// <summary>
    /// Replaces a settler's task list with one task at x, y, after returning the tools held by the
    /// old tasks. A tool is taken from stock, better tools first. A hunt with no spear uses a
    /// Stone, or else a Wood unit, from supply.
    /// </summary>
    public void AddTask(string settlerId, TaskType taskType, int x, int y)
    {
        if (settlers[settlerId].tasks.Count > 0)
        {
            ReturnItems(settlers[settlerId].tasks);
            settlers[settlerId].tasks.Clear();
        }

        // check if they should use a tool
        Tool taskTool = null;
        // Hunting a dead animal counts as gathering, so it takes a basket; grid[x, y].animal is
        // read only for Hunt, so a hunt target square must hold an animal.
        TaskType resourceTask = taskType == TaskType.Hunt && grid[x, y].animal.state == State.Dead ? TaskType.Gather : taskType;
        switch (resourceTask)
        {
            case TaskType.Gather:
                if (instance.tools[data.tools["masterbasket"]] > 0)
                {
                    taskTool = data.tools["masterbasket"];
                    instance.tools[data.tools["masterbasket"]]--;
                }
                else if (instance.tools[data.tools["basket"]] > 0)
                {
                    taskTool = data.tools["basket"];
                    instance.tools[data.tools["basket"]]--;
                }
                break;
            case TaskType.Hunt:
                if (instance.tools[data.tools["masterspear"]] > 0)
                {
                    taskTool = data.tools["masterspear"];
                    instance.tools[data.tools["masterspear"]]--;
                }
                else if (instance.tools[data.tools["spear"]] > 0)
                {
                    taskTool = data.tools["spear"];
                    instance.tools[data.tools["spear"]]--;
                }
                else
                {
                    if (instance.supply[ResourceType.Stone] > 0)
                    {
                        taskTool = data.tools["sharpstone"];
                        instance.supply[ResourceType.Stone]--;
                    }
                    else if (instance.supply[ResourceType.Wood] > 0)
                    {
                        taskTool = data.tools["woodenlog"];
                        instance.supply[ResourceType.Wood]--;
                    }
                }
                break;
        }

        // The tool stays out of stock until Task.Complete or ReturnItems gives it back.
        Task taskToAdd = new Task(taskType, x, y);
        taskToAdd.taskTool = taskTool;
        settlers[settlerId].tasks = new List<Task>() { taskToAdd };
    }

    /// <summary>
    /// Queues one Craft task at the camp for each unit requested, so {spear: 2} gives two tasks.
    /// When Stone supply allows, all of them share a single sharp stone, taken from supply once.
    /// </summary>
    public void AddCraftTask(string settlerId, Dictionary<string, int> toolsToCraft)
    {
        if (settlers[settlerId].tasks.Count > 0)
        {
            ReturnItems(settlers[settlerId].tasks);
            settlers[settlerId].tasks.Clear();
        }
        List<Task> tasksToAdd = new List<Task>();

        Tool taskTool = null;

        if (instance.supply[ResourceType.Stone] > 0)
        {
            taskTool = data.tools["sharpstone"];
            instance.supply[ResourceType.Stone]--;
        }

        foreach (KeyValuePair<string, int> tool in toolsToCraft)
        {
            for (int i = 0; i < tool.Value; i++)
            {
                Task taskToAdd = new Task(TaskType.Craft, campX, campY);
                taskToAdd.taskTool = taskTool;
                taskToAdd.craftTool = data.tools[tool.Key];
                tasksToAdd.Add(taskToAdd);
            }
        }
        settlers[settlerId].tasks = tasksToAdd;
    }

    /// <summary>
    /// Gives back the items held by queued tasks. Craft tasks share one tool, so only the first
    /// craft task's tool is returned; every craft task also refunds its tool's full cost to supply.
    /// </summary>
    public void ReturnItems(List<Task> tasks)
    {
        bool craftTaskFound = false;
        foreach (Task task in tasks)
        {
            Tool tool = task.taskTool;
            if (tool != null && ((task.taskType == TaskType.Craft && !craftTaskFound) || task.taskType != TaskType.Craft))
            {
                // Stone and Wood are held as supply units, so they go back to supply rather than
                // to tools.
                if (tool == data.tools["sharpstone"])
                {
                    instance.supply[ResourceType.Stone]++;
                }
                else if (tool == data.tools["woodenlog"])
                {
                    instance.supply[ResourceType.Wood]++;
                }
                else if (tool != null)
                {
                    instance.tools[tool]++;
                }
            }

            if (task.taskType == TaskType.Craft)
            {
                craftTaskFound = true;

                // return the supplies needed to craft this item
                foreach (KeyValuePair<ResourceType, int> item in task.craftTool.cost)
                {
                    instance.supply[item.Key] += item.Value;
                }
            }
        }

        ui.UpdateStats();
    }

    /// <summary>
    /// Registers an animal for the day-end check in DiscardAnimals.
    /// </summary>
    public void WatchAnimal(Animal animal)
    {
        animalWatchList.Add(animal);
    }

    public void DiscardAnimals()
    {
        foreach (Animal animal in animalWatchList)
        {
            if (animal.resource.Value == 0)
            {
                animal.Clean();
            }
        }
    }

    /// <summary>
    /// Gives each known square that has no animal a chance to spawn one. Random.Range(0, 100)
    /// yields 0 to 99, so values 0 through animalChance pass: 11 in 100 for an animalChance of 10.
    /// </summary>
    public void SpawnAnimals()
    {
        foreach (Position space in knownSpaces)
        {
            Square square = grid[space.x, space.y];
            if (square.animal == null && UnityEngine.Random.Range(0, 100) <= GameData.animalChance)
            {
                square.SpawnAnimal(SquareUtil.RandomAnimal(square.squareType));
            }
        }
    }

    /// <summary>
    /// Grows each known square's resource by GameData.resourceGrowth, rounded to an int; a square
    /// with nothing left perishes instead. For example, 7 with growth 1.5 becomes
    /// Mathf.RoundToInt(10.5), which is 10, since halves round to even.
    /// </summary>
    public void ReplenishSquare()
    {
        foreach (Position space in knownSpaces)
        {
            Square square = grid[space.x, space.y];
            if (square.resource.Value > 0)
            {
                square.resource = new KeyValuePair<Resource, int>(square.resource.Key, Mathf.RoundToInt(square.resource.Value * GameData.resourceGrowth));
            }
            else
            {
                square.Perish();
            }
        }
    }
}
