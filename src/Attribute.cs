/*
 * Holds an attribute's id, display name, description and sprite, all set once by the constructor.
 */
using System;
using UnityEngine;

public class Attribute
{
    public string id;
    public string name;
    public string description;
    public Sprite sprite;

    public Attribute(string _id, string _name, string _description, Sprite _sprite)
    {
        id = _id;
        name = _name;
        description = _description;
        sprite = _sprite;
    }
}
