/*
 * Collider that deals hits to colliders tagged body or head, checked in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class BodyAttack : FightCollider
{
    protected override List<string> getAttackList()
    {
        List<string> attackList = new List<string>();
        attackList.Add("body");
        attackList.Add("head");
        return attackList;
    }
}
