/*
 * Describes a tool with attribute bonuses, a resource cost per type and a crafting difficulty.
 * GetCost returns 0 for types missing from the cost. GetAttribute returns 0 for missing attributes
 * and clamps negative bonuses to 0, so a tool never lowers a settler's roll.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tool
{
    public string id;
    public string name;
    public string description;
    public Sprite sprite;

    public Dictionary<string, int> attributes;

    public Dictionary<ResourceType, int> cost;

    public int difficulty;

    public Tool(string _id, string _name, string _description, Dictionary<string, int> _attributes, Dictionary<ResourceType, int> _cost, int _difficulty)
    {
        id = _id;
        name = _name;
        description = _description;
        attributes = _attributes;
        cost = _cost;
        difficulty = _difficulty;
    }

    public int GetCost(ResourceType resource)
    {
        return cost.ContainsKey(resource) ? cost[resource] : 0;
    }

    public int GetAttribute(string attribute)
    {
        int modifiedAttribute = attributes.ContainsKey(attribute) ? attributes[attribute] : 0;
        return modifiedAttribute < 0 ? 0 : modifiedAttribute;
    }
}
