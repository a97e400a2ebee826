/*
 * Serializable record of a playable fighter: display assets, prefab name, cost and three stat
 * values.
 */
using UnityEngine;

[System.Serializable]
public class Character
{
    public int id;
    public string name;
    public string image;
    public string head;
    public string prefab;
    public int cost;
    public float attackValue;
    public float defendValue;
    public float complexValue;
}
