/*
 * Runs the cover screen: Start initializes Main, plays the "Cover" tween and unticks the sound or
 * music toggle whose stored volume is 0, while the toggle handlers write 1 or 0 back to
 * PersistentAudioSettings. The setting button shows or hides the "Setting" tween and, like the
 * help button, sets "FristTime" to 1. Play sends a player whose "FristTime" is still 0 to help
 * once, and later presses load Garage through the Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Cover UI.
/// </summary>
public class Cover : MonoBehaviour
{
    public Toggle music;
    public Toggle sound;
    bool isSettingOpen;
    public string helpTweenName;

    void Start()
    {
        Main.Sington();
        UITween.ShowTween("Cover");
        if (PersistentAudioSettings.MixerVolume == 0)
        {
            sound.isOn = false;
        }
        if (PersistentAudioSettings.MusicVolume == 0)
        {
            music.isOn = false;
        }
        
    }
    public void OnSound(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MixerVolume = 1;
        }
        else
        {
            PersistentAudioSettings.MixerVolume = 0;
        }
    }
    public void OnMusic(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MusicVolume = 1;
        }
        else
        {
            PersistentAudioSettings.MusicVolume = 0;
        }
    }
    public void OnSetting()
    {
        PlayerPrefs.SetInt("FristTime", 1);
        if (!isSettingOpen)
        {
            isSettingOpen = true;
            UITween.ShowTween("Setting");
        }
        else
        {
            isSettingOpen = false;
            UITween.HideTween("Setting");
        }
        
    }

    public void OnCloseSetting()
    {
        isSettingOpen = false;
        UITween.HideTween("Setting");
    }
    public void OnHelp()
    {
        PlayerPrefs.SetInt("FristTime", 1);
        ChangeScene.StartChange("Help", 2.0f);
    }
    public void OnPlayer()
    {
        if (PlayerPrefs.GetInt("FristTime", 0) == 0)
        {
            // An empty helpTweenName means help opens as its own scene; otherwise it plays as a
            // tween over the cover.
            if (string.IsNullOrEmpty(helpTweenName))
            {
                ChangeScene.StartChange("Help", 2.0f);
            }
            else
            {
                UITween.ShowTween(helpTweenName);
            }
            PlayerPrefs.SetInt("FristTime", 1);
        }
        else
        {
            Loading.LoadScene("Garage", "Loading");
        }
    }
}
