/*
 * Builds a player and an AI fighter from tagged parts, delivers collisions by hand and moves the
 * engine clock, printing health, head material, blood objects, recoil and sounds after each step.
 * It then runs the ad manager through an interstitial, a reward video, a banner, a long pause and
 * an exit ad, tints daily reward slots and clicks two link buttons on Android. Every step shares
 * the engine's static clock, objects, saved ints and played-sound list, so each sees what earlier
 * steps left.
 */
using System;
using System.Collections.Generic;
using DAP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part on the stand-in engine: builds what the scenes would hold, drives the frames
/// and prints what each game script did.
/// </summary>
public class Program
{
    static GameObject part<T>(string name, GameObject owner, string tag, float x) where T : FightCollider, new()
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.parent = owner.transform;
        go.transform.position = new Vector3(x, 1, 0);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>();
        // AddComponent runs the collider's Awake at once, so the tag, parent, position,
        // SpriteRenderer and Rigidbody2D are already in place then, while ownerGameObject and
        // attackDamage are set after Awake and before the next frame's Start.
        T fightCollider = go.AddComponent<T>();
        fightCollider.ownerGameObject = owner;
        fightCollider.attackDamage = 10;
        return go;
    }

    // Both touching parts get the contact, as in the engine.
    static void touch(GameObject a, GameObject b)
    {
        // The contact point is the midpoint in the plane: the fist at (0.5, 1) on the AI head at
        // (1, 1) gives (0.75, 1).
        Vector2 point = ((Vector2)a.transform.position + b.transform.position) * 0.5f;
        a.SendMessage("OnCollisionEnter2D", new Collision2D(b, point));
        b.SendMessage("OnCollisionEnter2D", new Collision2D(a, point));
    }

    static bool musicPlaying()
    {
        // The background source is added before the effect source, so the first AudioSource found
        // is the music one.
        return SoundManager.instance.GetComponent<AudioSource>().isPlaying;
    }

    public static void Main()
    {
        // A player and an AI fighter, each with a head, a body and a fist.
        GameObject player = new GameObject("player");
        player.AddComponent<ManPlayer>();
        GameObject ai = new GameObject("ai");
        Man aiMan = ai.AddComponent<ManAI>();
        GameObject playerBody = part<Body>("player body", player, "body", 0);
        GameObject playerFist = part<BodyAttack>("player fist", player, "weaponAttack", 0.5f);
        part<Head>("player head", player, "head", 0);
        GameObject aiHead = part<Head>("ai head", ai, "head", 1);
        GameObject aiBody = part<Body>("ai body", ai, "body", 1);
        // One frame lets every new script run Start before the first contact.
        Host.Advance(Host.frame);

        touch(playerFist, aiHead);
        // Clones are named with (Clone) appended, and the bool cast is false when no live object
        // has that name; the sound list holds one-shot clip names.
        Console.WriteLine("fist on AI head: AI hp " + aiMan.hp + ", head " + aiHead.GetComponent<SpriteRenderer>().material.name
            + ", blood " + (bool)GameObject.Find("blood(Clone)") + ", recoil on fist " + playerFist.GetComponent<Rigidbody2D>().force
            + ", sounds " + string.Join(" ", AudioSource.played));
        Host.Advance(0.25f);
        touch(playerFist, aiHead);
        Console.WriteLine("same contact 0.25 s later: AI hp " + aiMan.hp);
        touch(playerBody, aiBody);
        Console.WriteLine("body on body: AI hp " + aiMan.hp + ", dull blood " + (bool)GameObject.Find("blood_no(Clone)"));
        // Two seconds of frames let pending Invoke and Destroy calls fall due, so this print shows
        // which effects are still live.
        Host.Advance(2);
        Console.WriteLine("2 s later: head " + aiHead.GetComponent<SpriteRenderer>().material.name
            + ", blood " + (bool)GameObject.Find("blood(Clone)") + ", dull blood " + (bool)GameObject.Find("blood_no(Clone)"));

        // The save holds unlocked level 5, where interstitials start.
        PlayerPrefs.SetInt("unlocked_level", 5);
        AdsManager ads = AdsManager.Instance;
        ads.onInterstitialClose = () => Console.WriteLine("interstitial closed");
        ads.loadInterstitial();
        // Music is read right after the show and again one frame later, so anything deferred to
        // the next frame shows between the two prints.
        Console.WriteLine("interstitial shown " + ads.showInterstitial() + ", music playing " + musicPlaying());
        Host.Advance(Host.frame);
        Console.WriteLine("next frame: music playing " + musicPlaying() + ", next interstitial ready " + ads.isInterstitialReady());

        ads.onRewardVideoClose = from => Console.WriteLine("reward video closed from " + from);
        ads.onRewardVideoComplete = from => Console.WriteLine("reward paid from " + from);
        ads.loadRewardVideo();
        ads.showRewardVideo("coins");
        Host.Advance(3);

        ads.showBanner();
        Console.WriteLine("banner on screen " + (BannerAd.showing != null));

        // While paused the clock moves but no frame runs; the pause is one second longer than
        // interstitial_pause_interval, 31 s with the default 30.
        Host.Pause(true);
        Host.Advance(RemoteConfig.Instance.interstitial_pause_interval + 1);
        Host.Pause(false);
        Console.WriteLine("resumed after " + (RemoteConfig.Instance.interstitial_pause_interval + 1) + " s");
        // 0.5 s plus one frame is 17 frames of 1/32 s, so anything due half a second after resume
        // gets a frame to run in.
        Host.Advance(0.5f + Host.frame);

        ads.loadExitAds();
        ads.showExitAds();
        Console.WriteLine("quit recorded " + Application.quit);

        // Seven daily slots, two days collected.
        DailyReward dailyReward = new GameObject("daily reward").AddComponent<DailyReward>();
        dailyReward.color = new Color(0.5f, 0.5f, 0.5f, 1);
        dailyReward.daily = new List<GameObject>();
        for (int i = 0; i < 7; i++)
        {
            GameObject slot = new GameObject("day " + (i + 1));
            new GameObject("Image").AddComponent<Image>().transform.parent = slot.transform;
            new GameObject("Text").AddComponent<Text>().transform.parent = slot.transform;
            new GameObject("Text1").AddComponent<Text>().transform.parent = slot.transform;
            dailyReward.daily.Add(slot);
        }
        dailyReward.setDailyCount(2);
        Console.WriteLine("daily slots tinted: " + string.Join(" ", dailyReward.daily.ConvertAll(
            slot => slot.transform.Find("Image").GetComponent<Image>().color.Equals(dailyReward.color) ? "x" : "-")));

        // The link buttons on an Android device.
        Application.platform = RuntimePlatform.Android;
        GameObject facebook = new GameObject("facebook");
        facebook.AddComponent<Button>();
        facebook.AddComponent<FacebookLink>();
        // No frame passes between adding the link script and the click, so only listeners added in
        // its Awake run; the Button is added first so that Awake can find it.
        facebook.GetComponent<Button>().onClick.Invoke();
        GameObject store = new GameObject("store");
        store.AddComponent<Button>();
        store.AddComponent<GooglePlayLink>();
        store.GetComponent<Button>().onClick.Invoke();
        // The sound list is never cleared, so this prints every one-shot since the fight, not only
        // the clicks.
        Console.WriteLine("sounds " + string.Join(" ", AudioSource.played));
    }
}
