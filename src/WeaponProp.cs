/*
 * Serializable pairing of a weapon's rigidbody with its anchor transform.
 */
using UnityEngine;

[System.Serializable]
public class WeaponProp
{
    public Rigidbody2D weapon;
    public Transform anchor;

}
