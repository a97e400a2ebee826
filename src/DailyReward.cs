/*
 * Greys out the daily reward slots past the given day by tinting each slot's Image, Text and Text1
 * children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DailyReward : MonoBehaviour
{
    public List<GameObject> daily;
    public Color color;

    /// <summary>
    /// Indices up to and including dailyCount keep their colours. With 7 slots and dailyCount 2,
    /// slots 3 to 6 are tinted.
    /// </summary>
    public void setDailyCount(int dailyCount)
    {   
        for (int i = 0; i < daily.Count; i++)
        {
            if(i > dailyCount)
            {
                daily[i].transform.Find("Image").GetComponent<Image>().color = color;
                daily[i].transform.Find("Text").GetComponent<Text>().color = color;
                daily[i].transform.Find("Text1").GetComponent<Text>().color = color;
            }
        }
    }
}
