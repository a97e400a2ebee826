/*
 * Panel tests cover three things: tinting of daily reward slots by count, link buttons that play a
 * click and open a page picked by platform, and ManConfig defaults. click builds a button carrying
 * the given behaviour, sets the platform, invokes the button and returns the URL it opened. It
 * clears that URL first, so a platform with no page returns null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    [Fact]
    public void dailySlotsAboveTheCountAreTinted()
    {
        DailyReward dailyReward = new GameObject("daily").AddComponent<DailyReward>();
        dailyReward.color = new Color(0.5f, 0.5f, 0.5f, 1);
        dailyReward.daily = new List<GameObject>();
        for (int i = 0; i < 7; i++)
        {
            // setDailyCount finds each slot's Image, Text and Text1 children by name.
            GameObject slot = new GameObject("slot");
            new GameObject("Image").AddComponent<Image>().transform.parent = slot.transform;
            new GameObject("Text").AddComponent<Text>().transform.parent = slot.transform;
            new GameObject("Text1").AddComponent<Text>().transform.parent = slot.transform;
            dailyReward.daily.Add(slot);
        }
        // With a count of 2, slots 0 to 2 stay white and slots 3 to 6 take the tint on all three
        // children.
        dailyReward.setDailyCount(2);
        for (int i = 0; i < 7; i++)
        {
            Transform slot = dailyReward.daily[i].transform;
            Color expected = i > 2 ? dailyReward.color : Color.white;
            Assert.Equal(expected, slot.Find("Image").GetComponent<Image>().color);
            Assert.Equal(expected, slot.Find("Text").GetComponent<Text>().color);
            Assert.Equal(expected, slot.Find("Text1").GetComponent<Text>().color);
        }
    }

    static string click<T>(RuntimePlatform platform) where T : MonoBehaviour, new()
    {
        Application.platform = platform;
        Application.openedURL = null;
        GameObject go = new GameObject("button");
        go.AddComponent<Button>();
        go.AddComponent<T>();
        // Records the sound count so the sound played by this click can be read at that index.
        int sounds = AudioSource.played.Count;
        go.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("click", AudioSource.played[sounds]);
        return Application.openedURL;
    }

    [Fact]
    public void facebookButtonOpensThePage()
    {
        Assert.Equal("https://www.facebook.com/MelneZa", click<FacebookLink>(RuntimePlatform.LinuxPlayer));
    }

    [Fact]
    public void storeButtonOpensTheStoreOfThePlatform()
    {
        Assert.Equal("https://play.google.com/store/apps/details?id=" + Application.identifier, click<GooglePlayLink>(RuntimePlatform.Android));
        Assert.StartsWith("https://itunes.apple.com/app/", click<GooglePlayLink>(RuntimePlatform.IPhonePlayer));
        // Platforms with no store open nothing.
        Assert.Null(click<GooglePlayLink>(RuntimePlatform.LinuxPlayer));
    }

    [Fact]
    public void manConfigKeepsDefaultChancesUntilSet()
    {
        // The constructor sets rate, hp, scale and position, and the attack chances keep their
        // defaults of 95, 10 and 10 until setAttackProperty replaces them.
        ManConfig config = new ManConfig(0.5f, 200, 1.5f, new Vector3(1, 2, 0));
        Assert.Equal(new[] { 0.5f, 200, 1.5f, 1, 95, 10, 10 }, new[] { config.DamageRate, config.HealthPoints, config.BodyScale, config.pos.x, config.AttackChance, config.WeaponAttackChance, config.WeaponDefendChance });
        config.setAttackProperty(50, 20, 30);
        Assert.Equal(new[] { 50f, 20, 30 }, new[] { config.AttackChance, config.WeaponAttackChance, config.WeaponDefendChance });
        Assert.All(new[] { typeof(LevelConfig), typeof(ManConfig), typeof(Character), typeof(WeaponProp) }, t => Assert.True(t.IsSerializable));
    }
}
