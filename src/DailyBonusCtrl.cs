using System;
using UnityEngine;

/// <summary>
/// The daily bonus panel: its button takes today's coins.
/// </summary>
public class DailyBonusCtrl : MonoBehaviour
{
    public int bonus = 100;

    static string Today()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }

    public static bool IsGot()
    {
        return PlayerPrefs.GetString("DailyBonus") == Today();
    }

    public void GetBonus()
    {
        Main.Sington().GetUserData().money += bonus;
        PlayerPrefs.SetString("DailyBonus", Today());
        gameObject.SetActive(false);
    }
}
