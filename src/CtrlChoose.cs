/*
 * Stores the player's control scheme as an int under the "CtrlType" PlayerPrefs key and keeps the
 * UI in step with it. Start subscribes to three notifications, then either shows the first-time
 * chooser and saves scheme 0, or shows the already-set panel and redraws. Each Choose method saves
 * 0, 1 or 2 and calls Freash, which marks the matching entry in yess and posts "FreshCtrlType";
 * observers then show the matching controlTypes object. The Show/HideControlButtons notifications
 * toggle this object's scale.
 */
using UnityEngine;

/// <summary>
/// Control type.
/// </summary>
public class CtrlChoose : MonoBehaviour
{
    /// <summary>
    /// The yess.
    /// </summary>
    public GameObject[] yess;
    public GameObject firstSetControlType;
    public GameObject hasSetControlType;
    public int nowChoose;
    public GameObject[] controlTypes;
    
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshCtrlType");
        NotificationCenter.DefaultCenter.AddObserver(this, "ShowControlButtons");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideControlButtons");
        // A default of -1 marks a player who has never saved a scheme, which routes Start to the
        // first-time panel.
        nowChoose = CtrlChoose.GetButtonType(-1);
        if (nowChoose == -1)
        {
            ToggleChooseControlType(true);
            Choose1();
        }
        else
        {
            ToggleChooseControlType(false);
            Freash();
        }
    }

    void ToggleChooseControlType(bool isFirstStartGame)
    {
        Debug.Log("Toggle Choose Control : " + isFirstStartGame);
        // Either panel may be left unassigned; a null one is skipped.
        if (firstSetControlType != null)
        {
            firstSetControlType.gameObject.SetActive(isFirstStartGame);
        }
        if (hasSetControlType != null)
        {
            hasSetControlType.gameObject.SetActive(!isFirstStartGame);
        }
    }
    /// <summary>
    /// Gets the type of the button.
    /// </summary>
    /// <returns>The button type.</returns>
    /// <param name="defaultValue">Default value.</param>
    public static int GetButtonType(int defaultValue)
    {
        return PlayerPrefs.GetInt("CtrlType", defaultValue);
    }

    /// <summary>
    /// Freash this instance.
    /// </summary>
    void Freash()
    {
        // With yess empty the marks are left alone but the notification is still posted; nowChoose
        // indexes yess directly, so it has to stay within the array.
        if (yess.Length > 0)
        {
            for (int i = 0; i < yess.Length; i++)
            { 
                yess[i].SetActive(false);
            }
            yess[nowChoose].SetActive(true);
        }

        // Start registers this object for "FreshCtrlType" before its first Freash, so its own
        // handler is among the observers of this post.
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshCtrlType");
    }

    /// <summary>
    /// Chooses the 1.
    /// </summary>
    public void Choose1()
    { 
        nowChoose = 0;
        PlayerPrefs.SetInt("CtrlType", nowChoose);
        Freash();
    }

    /// <summary>
    /// Chooses the 2.
    /// </summary>
    public void Choose2()
    {
        nowChoose = 1;
        PlayerPrefs.SetInt("CtrlType", nowChoose);
        Freash();
    }

    /// <summary>
    /// Chooses the 3.
    /// </summary>
    public void Choose3()
    {
        nowChoose = 2;
        PlayerPrefs.SetInt("CtrlType", nowChoose);
        Freash();
    }

    /// <summary>
    /// Shows the image of the chosen control type.
    /// </summary>
    public void FreshCtrlType(NotificationCenter.Notification note)
    {
        // Reads the saved scheme with default 0, so an unsaved scheme shows the first entry.
        nowChoose = CtrlChoose.GetButtonType(0);
        if (controlTypes.Length>0)
        { 
            for (int i = 0; i < controlTypes.Length; ++i)
            {
                controlTypes [i].SetActive (false);
            }
            controlTypes [nowChoose].SetActive (true);
        }
    }

    /// <summary>
    /// Shows the control buttons.
    /// </summary>
    /// <param name="note">Note.</param>
    public void ShowControlButtons(NotificationCenter.Notification note)
    {
        ToggleControlButtons(true);
    }

    public void HideControlButtons(NotificationCenter.Notification note)
    {
        ToggleControlButtons(false);
    }

    public void ToggleControlButtons(bool targetFlag)
    {
        // Scaling to zero hides the buttons while the object stays active; nothing changes when
        // controlTypes is empty.
        if (controlTypes.Length>0)
        { 
            if (targetFlag)
            {
                transform.localScale = Vector3.one;
            }
            else
            {
                transform.localScale = Vector3.zero;
            }
        }
    }
}
