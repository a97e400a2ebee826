using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter: its health, the tags of fighters it does not damage, and what its parts do on a hit.
/// </summary>
public class Man : MonoBehaviour
{
    public float hp = 100;
    public List<string> attackAvoid = new List<string>();

    public bool isAlive()
    {
        return hp > 0;
    }

    /// <summary>
    /// The target loses the attacking part's damage scaled by its damage rate.
    /// </summary>
    public void onAttack(Man target, FightCollider targetPart, FightCollider attackPart, Vector3 bloodPos)
    {
        target.hp -= attackPart.attackDamage * attackPart.damageRate;
    }

    public void playCollisionSound(FightCollider part, FightCollider otherPart)
    {
        SoundManager.instance.playCollision();
    }

    // Hook for a fighter's reaction to touching another fighter; none yet.
    public virtual void onCollision(Man other)
    {
    }
}
