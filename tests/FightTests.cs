/*
 * Fight tests: parts of a player fighter and an AI fighter collide, and the tests check the
 * damage, the red hit flash, blood effects, recoil force and sounds that follow. Each test builds
 * tagged parts with part, sends contacts through hit or touch, and moves the clock with
 * Host.Advance to check timed effects such as the flash, the blood lifetime and the per-fighter
 * hit cooldown.
 */
using UnityEngine;
using Xunit;

// The stand-in engine is one global scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FightTests
{
    /// <summary>
    /// xUnit makes a new class instance for each test, so every test starts with fresh fighters at
    /// 100 hp.
    /// </summary>
    ManPlayer player = new GameObject("player").AddComponent<ManPlayer>();
    ManAI ai = new GameObject("ai").AddComponent<ManAI>();

    public FightTests()
    {
        // Lets blood from earlier tests expire.
        Host.Advance(2);
    }

    /// <summary>
    /// Sets attackDamage to 10, so one counted hit at full rate costs 10 hp. Advancing one frame
    /// lets the new part start and bind to its owner fighter; if the owner is disabled at that
    /// moment, the part stays ownerless.
    /// </summary>
    static FightCollider part<T>(Man owner, string tag) where T : FightCollider, new()
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        go.transform.parent = owner.transform;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>();
        FightCollider fightCollider = go.AddComponent<T>();
        fightCollider.ownerGameObject = owner.gameObject;
        fightCollider.attackDamage = 10;
        Host.Advance(Host.frame);
        return fightCollider;
    }

    // Delivers the contact to a only; the engine would deliver it to b as well.
    static void hit(FightCollider a, FightCollider b)
    {
        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(b.gameObject, new Vector2(1, 1)));
    }

    /// <summary>
    /// Delivers the contact both ways, as a real collision would.
    /// </summary>
    static void touch(FightCollider a, FightCollider b)
    {
        hit(a, b);
        hit(b, a);
    }

    /// <summary>
    /// Reads "ColorRed" while a part flashes and "Sprites-Default" otherwise.
    /// </summary>
    static string material(FightCollider part)
    {
        return part.GetComponent<SpriteRenderer>().material.name;
    }

    [Fact]
    public void fistOnHeadDamagesFlashesBleedsAndRecoils()
    {
        FightCollider fist = part<BodyAttack>(player, "weaponAttack");
        FightCollider head = part<Head>(ai, "head");
        // A child sprite flashes with its part and gets its own material back.
        GameObject eye = new GameObject("eye");
        eye.transform.parent = head.transform;
        eye.AddComponent<SpriteRenderer>().material = new Material { name = "Eye" };
        // Half rate turns the 10 damage into 5, so the AI drops from 100 to 95.
        fist.damageRate = 0.5f;
        int sounds = AudioSource.played.Count;
        touch(fist, head);
        Assert.Equal(95, ai.hp);
        // The reverse contact does not hurt the player, because a Head part only attacks the
        // "head" tag and the fist is tagged "weaponAttack".
        Assert.Equal(100, player.hp);
        Assert.Equal("ColorRed", material(head));
        Assert.Equal("ColorRed", eye.GetComponent<SpriteRenderer>().material.name);
        Assert.True(GameObject.Find("blood(Clone)"));
        Assert.False(GameObject.Find("blood_no(Clone)"));
        Assert.NotEqual(0, fist.GetComponent<Rigidbody2D>().force.x + fist.GetComponent<Rigidbody2D>().force.y);
        Assert.Equal(sounds + 1, AudioSource.played.Count);
        Assert.Equal("collision", AudioSource.played[sounds]);
        // After two seconds the flash is over, every sprite has its own material back, and the
        // blood is gone.
        Host.Advance(2);
        Assert.Equal("Sprites-Default", material(head));
        Assert.Equal("Eye", eye.GetComponent<SpriteRenderer>().material.name);
        Assert.False(GameObject.Find("blood(Clone)"));
    }

    /// <summary>
    /// One-way contact from a player part to an AI part with the given tag; returns the hp lost
    /// after resetting hp to 100.
    /// </summary>
    float damage<T>(string targetTag) where T : FightCollider, new()
    {
        ai.hp = 100;
        hit(part<T>(player, "part"), part<Body>(ai, targetTag));
        return 100 - ai.hp;
    }

    [Fact]
    public void partsDamageOnlyTheTagsTheyAttack()
    {
        // BodyAttack hurts both tags, while Body and Head parts only hurt "head".
        Assert.Equal(10, damage<BodyAttack>("body"));
        Assert.Equal(10, damage<BodyAttack>("head"));
        Assert.Equal(0, damage<Body>("body"));
        Assert.Equal(10, damage<Body>("head"));
        Assert.Equal(0, damage<Head>("body"));
        Assert.Equal(10, damage<Head>("head"));
        // A tag in the attacker's attackAvoid list blocks damage to fighters with that tag, even
        // for a part that would otherwise hit.
        player.attackAvoid.Add("boss");
        ai.gameObject.tag = "boss";
        Assert.Equal(0, damage<BodyAttack>("head"));
    }

    [Fact]
    public void missShowsDullBloodOnlyWhenNeitherSideCouldHit()
    {
        // The AI's weaponAttack part can hit a body, so this contact is not a miss.
        hit(part<Body>(player, "body"), part<BodyAttack>(ai, "weaponAttack"));
        Assert.False(GameObject.Find("blood_no(Clone)"));
        // Neither body part attacks the "body" tag, so only the dull blood appears.
        hit(part<Body>(player, "body"), part<Body>(ai, "body"));
        Assert.True(GameObject.Find("blood_no(Clone)"));
        Assert.False(GameObject.Find("blood(Clone)"));
    }

    [Fact]
    public void eachFighterCountsOnceEveryHalfSecond()
    {
        ManAI other = new GameObject("other").AddComponent<ManAI>();
        FightCollider fist = part<BodyAttack>(player, "weaponAttack");
        FightCollider head = part<Head>(ai, "head");
        FightCollider otherHead = part<Head>(other, "head");
        // The second hit comes 0.25 s after the first and is ignored (90 hp). The third comes at
        // 0.5 s and counts (80 hp).
        hit(fist, head);
        Host.Advance(0.25f);
        hit(fist, head);
        Assert.Equal(90, ai.hp);
        Host.Advance(0.25f);
        hit(fist, head);
        Assert.Equal(80, ai.hp);
        // Each target fighter has its own cooldown, so the first hit on other counts at once and
        // the second is ignored.
        hit(fist, otherHead);
        hit(fist, otherHead);
        Assert.Equal(90, other.hp);
    }

    [Fact]
    public void repeatHitRestartsTheTwoSecondFlash()
    {
        FightCollider fist = part<BodyAttack>(player, "weaponAttack");
        FightCollider head = part<Head>(ai, "head");
        hit(fist, head);
        // The second hit at 1.5 s restarts the flash. At 3.0 s it is still red, past the first
        // flash's end, and it clears by 3.5 s, two seconds after the restart.
        Host.Advance(1.5f);
        hit(fist, head);
        Host.Advance(1.5f);
        Assert.Equal("ColorRed", material(head));
        Host.Advance(0.5f);
        Assert.Equal("Sprites-Default", material(head));
    }

    [Fact]
    public void deadOrOwnerlessFightersAreIgnored()
    {
        // This part is built while its owner is disabled, so it never gets an owner.
        player.enabled = false;
        FightCollider ownerless = part<BodyAttack>(player, "weaponAttack");
        player.enabled = true;
        FightCollider fist = part<BodyAttack>(player, "weaponAttack");
        FightCollider head = part<Head>(ai, "head");
        int sounds = AudioSource.played.Count;
        hit(ownerless, head);
        Assert.Equal(100, ai.hp);
        // A fighter at 0 hp counts as dead: no damage, no flash, no sound.
        ai.hp = 0;
        hit(fist, head);
        Assert.Equal(0, ai.hp);
        Assert.Equal("Sprites-Default", material(head));
        Assert.Equal(sounds, AudioSource.played.Count);
    }
}
