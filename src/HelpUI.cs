/*
 * Plays the "Help" tween whenever enabled; its buttons change scene to Cover or LevelSelect.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour {
    void OnEnable()
    {
        UITween.ShowTween("Help");
    }
    public void OnBack()
    {
        ChangeScene.StartChange("Cover", 2.0f);
    }
    public void OnLevel()
    {
        ChangeScene.StartChange("LevelSelect", 2.0f);
    }
}
