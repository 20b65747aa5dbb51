using GameDataEditor;
using UnityEngine;

/// <summary>
/// Level select.
/// </summary>
public class LevelSelect : MonoBehaviour
{
    /// <summary>
    /// Starts level n when it is unlocked.
    /// </summary>
    public void OnLevel(int n)
    {
        GDELevelDataData level = Main.Sington().GetNowLevelData(n);
        if (level != null && level.isunlcok)
        {
            Main.Sington().GetUserData().nowlevel = n;
            CarParkGameRule.LoadCurrentLevel();
        }
    }
}
