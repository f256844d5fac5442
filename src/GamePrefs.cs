using UnityEngine;

/// <summary>
/// The dealer on/off choice, saved in PlayerPrefs; on by default.
/// </summary>
public static class GamePrefs
{
    public static bool GetDealerActive() => PlayerPrefs.GetInt("DealerActive", 1) == 1;

    public static void SetDealerActive(bool value) => PlayerPrefs.SetInt("DealerActive", value ? 1 : 0);
}
