/*
 * Head collider whose hits count only against other colliders tagged head.
 */
using System.Collections.Generic;
using UnityEngine;

public class Head : FightCollider {
    protected override List<string> getAttackList()
    {
        List<string> attackList = new List<string>();
        attackList.Add("head");
        return attackList;
    }
}
