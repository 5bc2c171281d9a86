/*
 * Represents a settler's job at a grid position. Do runs each tick and returns whether the job is
 * finished, rolling 0 to 99 against the settler's attribute plus the tool's. Complete then credits
 * a success, either a crafted tool to GameManager's tools or a gathered or hunted resource to its
 * resources. It also logs the outcome and returns the task tool to stock; FindLostSettlers calls
 * it at day end for settlers in camp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Task
{
    public TaskType taskType;
    public int positionX;
    public int positionY;

    public Tool taskTool;
    public Tool craftTool;

    public KeyValuePair<Resource, int> resource;
    public Animal animal;

    public bool finished;
    public bool success;

    public Task(TaskType _type, int _x, int _y)
    {
        taskType = _type;
        positionX = _x;
        positionY = _y;
    }

    public bool Do(Settler settler)
    {
        Square square = GameManager.instance.grid[positionX, positionY];
        switch (taskType)
        {
            case TaskType.Craft:
                // Craft succeeds when the roll minus the settler-plus-tool Craft total is at most
                // the tool's difficulty; with Craft 10 and difficulty 40, rolls 0 to 50 succeed,
                // 51 in 100.
                int settlerCraftModifier = taskTool != null ? settler.GetAttribute("Craft") + taskTool.GetAttribute("Craft") : settler.GetAttribute("Craft");
                success = (UnityEngine.Random.Range(0, 100) - settlerCraftModifier) <= craftTool.difficulty;
                finished = true;
                break;
            case TaskType.Gather:
                int settlerGatherModifier = taskTool != null ? settler.GetAttribute("Gather") + taskTool.GetAttribute("Gather") : settler.GetAttribute("Gather");
                // gathered is true when the roll is at most the gather total; GatherResources
                // receives both values, and the task counts as a success either way.
                bool gathered = (UnityEngine.Random.Range(0, 100) <= settlerGatherModifier);
                resource = square.GatherResources(settlerGatherModifier, gathered);
                finished = true;
                this.success = true;
                break;
            case TaskType.Hunt:
                // check if the animal is still alive
                bool alreadyDead = square.animal != null && square.animal.state == State.Dead;
                int settlerAttackModifier = taskTool != null ? settler.GetAttribute("Attack") + taskTool.GetAttribute("Attack") : settler.GetAttribute("Attack");
                // A roll at or below the attack total is critical, and the logged damage is then
                // doubled.
                bool critical = UnityEngine.Random.Range(0, 100) <= settlerAttackModifier;
                if (square.animal != null && square.animal.resource.Value > 0)
                {
                    resource = square.HuntResources(settler, critical);
                    // finish turn if the settler has hunted the animal to the ground
                    finished = (resource.Value > 0 || settler.GetAttribute("Gather") == 0);
                    if (!alreadyDead) GameManager.ui.Log(settler.name + (settler.description != string.Empty ? " " + settler.description : string.Empty) + " attacked " + square.animal.name + " for " + (critical ? settlerAttackModifier * 2 : settlerAttackModifier) + " damage (" + square.animal.GetAttribute("HP") + " left)");
                    this.success = finished;
                }
                else
                {
                    // With no animal or nothing left to take, the square forgets the animal and
                    // the task fails.
                    square.animal = null;
                    finished = true;
                    this.success = false;
                }
                break;
        }
        return finished;
    }

    /// <summary>
    /// A successful task has its result credited and logged; a failed one is only logged. In both
    /// cases the task tool goes back to stock.
    /// </summary>
    public void Complete(Settler settler)
    {
        if (success)
        {
            switch (taskType)
            {
                case TaskType.Craft:
                    if (GameManager.instance.tools.ContainsKey(craftTool))
                    {
                        GameManager.instance.tools[craftTool]++;
                    }
                    else
                    {
                        GameManager.instance.tools.Add(craftTool, 1);
                    }
                    break;
                case TaskType.Gather:
                case TaskType.Hunt:
                    if (GameManager.instance.resources.ContainsKey(resource.Key))
                    {
                        GameManager.instance.resources[resource.Key] += resource.Value;
                    }
                    else
                    {
                        GameManager.instance.resources.Add(resource.Key, resource.Value);
                    }
                    break;
            }

            GameManager.ui.Log(settler.name + (settler.description != string.Empty ? " " + settler.description : string.Empty) + " finished " + taskType + " successfully!" + (resource.Key != null ? " (" + resource.Key.name + ": " + resource.Value + ")" : string.Empty));
        }
        else
        {
            GameManager.ui.Log(settler.name + (settler.description != string.Empty ? " " + settler.description : string.Empty) + " failed to " + taskType);
        }

        // send back the tool, whether the task succeeded or not
        if (taskTool == GameManager.data.tools["sharpstone"])
        {
            GameManager.instance.supply[ResourceType.Stone]++;
        }
        else if (taskTool == GameManager.data.tools["woodenlog"])
        {
            GameManager.instance.supply[ResourceType.Wood]++;
        }
        else if (taskTool != null)
        {
            GameManager.instance.tools[taskTool]++;
        }

        finished = true;
    }
}
