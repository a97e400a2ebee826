/*
 * Serializable level settings: the AI fighters' configs, the player's config, and mission targets
 * for health and time.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class LevelConfig
{
    public List<ManConfig> aiConfig;
    public ManConfig playerConfig;

    public int mission_hp;
    public int mission_time;
}

[System.Serializable]
public class ManConfig
{
    public float DamageRate;
    public float HealthPoints;
    public float BodyScale;
    public int MinimumIdleTime;
    public Vector3 pos;

    /// <summary>
    /// Chances are on a 0-100 scale.
    /// </summary>
    public float AttackChance = 95; //攻击概率
    public float WeaponAttackChance = 10; //远程攻击概率
    public float WeaponDefendChance = 10; //远程防御概率

    public ManConfig() { }
    /// <summary>
    /// Sets only damage, health, size and position. The chance values keep their field defaults of
    /// 95, 10 and 10 until setAttackProperty is called.
    /// </summary>
    public ManConfig(float damageRate, float HPBase, float bodyScale, Vector3 pos) {
        this.DamageRate = damageRate;
        this.HealthPoints = HPBase;
        this.BodyScale =  bodyScale;
        this.pos = pos;
    }
    public void setAttackProperty(float attackChance, float weaponAttackChance, float weaponDefendChance) {
        AttackChance = attackChance;
        WeaponAttackChance = weaponAttackChance;
        WeaponDefendChance = weaponDefendChance;
    }


}
