using UnityEngine;

/// <summary>
/// The player's saved progress.
/// </summary>
public class Data
{
    // Level 1 is unlocked from the start.
    public static int getUnlockedLevel()
    {
        return PlayerPrefs.GetInt("unlocked_level", 1);
    }
}
