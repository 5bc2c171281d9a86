/*
 * Describes a resource kind with an id, name, type and efficiency, a percentage (default 100) that
 * ConvertResources applies when turning amounts into supply.
 */
using UnityEngine;

public class Resource
{
    public string id;
    public string name;
    public string description;
    public ResourceType resourceType;
    public int efficiency;

    public Resource(string _id, string _name, string _description, ResourceType _type, int _efficiency = 100)
    {
        id = _id;
        name = _name;
        description = _description;
        resourceType = _type;
        efficiency = _efficiency;
    }
}
