/*
 * Body part collider whose hits count only against colliders tagged head.
 */
using System.Collections.Generic;
using UnityEngine;

public class Body : FightCollider
{
    protected override List<string> getAttackList()
    {
        List<string> attackList = new List<string>();
        attackList.Add("head");
        return attackList;
    }
}
