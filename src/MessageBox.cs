using UnityEngine;

/// <summary>
/// A tip to the player.
/// </summary>
public static class MessageBox
{
    public static void ShowTip(string text, string button)
    {
        Debug.Log(text + " [" + button + "]");
    }
}
