/*
 * Handles collisions between fighter body parts and weapons. Start resolves which fighter owns the
 * collider. OnCollisionEnter2D then checks that two different live fighters touched, rate-limits
 * repeats, plays one sound per contact, pushes this part away, and decides whether the contact is
 * a hit. Subclasses choose their targets by overriding getAttackList with tags. A hit flashes the
 * victim's sprites red for two seconds through setMat and resetMaterial. Contacts that neither
 * side counts as a hit spawn a no-blood effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FightCollider : MonoBehaviour {
    protected const float COLLISION_BOUNDS_FORCE = 150; //反弹速度

    public GameObject ownerGameObject; //伤害来源
    public float attackDamage; //攻击伤害值
    public float damageRate = 1; //伤害系数 [0, 1]
    [HideInInspector]
    public bool canCollisionSound = true;

    /// <summary>
    /// Null when neither fighter component is enabled; every collision on this collider is then
    /// ignored.
    /// </summary>
    [HideInInspector]
    public Man owner;

    float lastCollisionTime = 0;
    Man lastCollisionMan = null; //上一个碰撞的对象
    [HideInInspector]
    public bool active = true;

    Material materialAttack;
    // Each sprite's own material, saved before its first flash.
    Dictionary<SpriteRenderer, Material> spriteMaterialsOrg = new Dictionary<SpriteRenderer, Material>();

    GameObject bloodPrefab;
    GameObject bloodNoPrefab;

    private void Awake()
    {
        // Effect assets are loaded once in Awake, so the collision path only instantiates them.
        materialAttack = Resources.Load<Material>("Material/ColorRed");
        bloodPrefab = Resources.Load<GameObject>("Prefabs/blood");
        bloodNoPrefab = Resources.Load<GameObject>("Prefabs/blood_no");
    }

    // Use this for initialization
    void Start () {
        // A player controller takes precedence over an AI controller when both are enabled on the
        // owner.
        if (ownerGameObject.GetComponent<ManPlayer>() && ownerGameObject.GetComponent<ManPlayer>().enabled)
        {
            owner = ownerGameObject.GetComponent<ManPlayer>();
        }
        else if (ownerGameObject.GetComponent<ManAI>() && ownerGameObject.GetComponent<ManAI>().enabled)
        {
            owner = ownerGameObject.GetComponent<ManAI>();
        }
    }

    //被攻击
    void onAttacked()
    {
        // CancelInvoke first, so a new hit restarts the 2-second flash rather than an older timer
        // ending it early.
        setMat(gameObject, materialAttack);
        CancelInvoke("resetMaterial");
        Invoke("resetMaterial",2f);
    }

    /// <summary>
    /// Walks go and all its descendants depth-first, setting the material on each sprite found.
    /// </summary>
    void setMat(GameObject go, Material mat) {
        if (go == null)
            return;
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr)
        {
            // The first material seen is kept as the original, so later flashes never overwrite it
            // with the red one.
            if (!spriteMaterialsOrg.ContainsKey(sr))
                spriteMaterialsOrg[sr] = sr.material;
            // A null material puts back the sprite's own.
            sr.material = mat != null ? mat : spriteMaterialsOrg[sr];
        }
        if (go.transform.childCount == 0)
            return;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            setMat(go.transform.GetChild(i).gameObject, mat);
        }
    }
    /// <summary>
    /// The base collider hits nothing; subclasses return the tags they can damage.
    /// </summary>
    virtual protected List<string> getAttackList()
    {
        return new List<string>();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!active)
            return;
        if (owner == null)
            return;
        FightCollider fightCollider = collision.gameObject.GetComponent<FightCollider>();
        // Both colliders' handlers run for one contact, so each side does this work from its own
        // point of view.
        if (fightCollider != null && fightCollider.owner != null && fightCollider.owner != owner &&
            fightCollider.owner.isAlive() && owner.isAlive())
        {
            if (!checkCollisionValid(fightCollider.owner))
                return;
            if (!fightCollider.active)
                return;
            // The first side to handle the contact plays the sound and clears the other's flag.
            // The other side then only sets its own flag back, so each contact plays one sound.
            if (canCollisionSound)
            {
                fightCollider.canCollisionSound = false;
                owner.playCollisionSound(this, fightCollider);
            }
            else
            {
                canCollisionSound = true;
            }
            // Both fighters are told of the contact even when no hit follows.
            owner.onCollision(fightCollider.owner);
            fightCollider.owner.onCollision(owner);

            Vector2 hitPos = collision.contacts[0].point;
            Vector2 otherPos = fightCollider.gameObject.transform.position;
            //自己属性施加的力
            Vector2 reactionForce = ((collision.contacts[0].point - otherPos).normalized * COLLISION_BOUNDS_FORCE);
            try
            {
                Rigidbody2D rigidbody2D = GetComponent<Rigidbody2D>();
                if (rigidbody2D == null)
                {
                    // Falls back to the parent's body for parts without their own Rigidbody2D.
                    rigidbody2D = transform.parent.GetComponent<Rigidbody2D>();
                }
                if (rigidbody2D != null)
                {
                    rigidbody2D.AddForceAtPosition(reactionForce, collision.contacts[0].point);
                }
                   
            }
            catch (Exception e) { } //武器有时没有rigidbody2D会报错

            //对方是攻击过滤的物体
            if (owner.attackAvoid.Contains(fightCollider.owner.gameObject.tag))
            {
                // Avoided targets still got the sound, push and onCollision above; only damage and
                // effects are skipped.
                return;
            }
            Vector3 bloodPos = new Vector3(hitPos.x,hitPos.y,0);
 
            //获取攻击的部位列表
            List<string> attackList = getAttackList();
            bool hit = false;
            // Tags are tried in list order, and the first one matching the other collider's tag
            // counts as the hit.
            if (attackList!=null && attackList.Count > 0)
            {
                foreach (var item in attackList)
                {
                    if (collision.gameObject.CompareTag(item))
                    {
                        hit = true;
                        fightCollider.onAttacked();//被攻击面闪红
                        owner.onAttack(fightCollider.owner, fightCollider, this,bloodPos);
                        //非碰撞类型肢体 左拳 右拳 腿  做成血液喷溅效果
                        if(this.gameObject.tag == "weaponAttack" || gameObject.tag == "bodyWeaponAttack")
                        {
                            GameObject blood = GameObject.Instantiate(bloodPrefab, bloodPos, Quaternion.identity);
                            GameObject.Destroy(blood, 1.5f);
                        }
                          

                        break;
                    }
                }
            }
            // The no-blood effect appears only if the other side's list does not name this
            // collider's tag either. A contact that one side counts as a hit gets only that side's
            // effects.
            if (!hit)
            {
                List<string> otherAttackList = fightCollider.getAttackList();
                if (attackList == null || attackList.Count == 0 || !attackList.Contains(collision.gameObject.tag))
                {
                    if (otherAttackList == null || otherAttackList.Count == 0 || !otherAttackList.Contains(this.gameObject.tag))
                    {
                        GameObject blood = GameObject.Instantiate(bloodNoPrefab, bloodPos, Quaternion.identity);
                        GameObject.Destroy(blood, 1.5f);
                    }
                }
            }

               
            
        }

    }
    /// <summary>
    /// Repeat hits on the same fighter count at most once every 0.5 seconds; a different fighter
    /// counts at once and is then the one timed.
    /// </summary>
    private bool checkCollisionValid(Man collisionMan)
    {
        // For the first contact, accept it and start timing this fighter.
        if(lastCollisionMan == null)
        {
            lastCollisionMan = collisionMan;
            lastCollisionTime = Time.realtimeSinceStartup;
            return true;
        }
        if(lastCollisionMan == collisionMan){
            float passTime = Time.realtimeSinceStartup - lastCollisionTime;
            // Example: a hit at 10.0 s is followed by the same fighter at 10.3 s, which is
            // rejected. At 10.6 s it counts and the timer restarts.
            if(passTime >= 0.5f)
            {
                lastCollisionTime = Time.realtimeSinceStartup;
                return true;
            }
        }
        else
        {
            lastCollisionMan = collisionMan;
            lastCollisionTime = Time.realtimeSinceStartup;
            return true;
        }
        
        return false;
    }
    /// <summary>
    /// Passing null makes setMat restore each sprite's saved material.
    /// </summary>
    void resetMaterial()
    {
        setMat(gameObject, null);

    }
}
