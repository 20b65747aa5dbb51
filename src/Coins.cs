/*
 * Shows the player's money on a label, refreshed every half second and optionally split with
 * thousands separators. In the scene named by disableAddButtonSceneName, the add button is
 * disabled and the background uses the disabled sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Coins : MonoBehaviour
{
    public Text text;
    public Button addButton;
    public Image addButtonImage;
    public Image bg;
    public Sprite normalSprite;
    public Sprite disableAddButtonSprite;

    public bool separatedNumber = false;

    public string disableAddButtonSceneName = "Shop";  // 在这个场景中 这个商店的Add按钮会失效

    void Start()
    {
        if (addButton != null && Application.loadedLevelName == disableAddButtonSceneName)
        {
            addButton.enabled = false;
            bg.sprite = disableAddButtonSprite;
            if (addButtonImage != null)
            {
                addButtonImage.enabled = false;
            }
        }
        else
        {
            if (addButton != null)
            {
                addButton.enabled = true;
            }
            if (addButtonImage != null)
            {
                addButtonImage.enabled = true;
            }
            bg.sprite = normalSprite;
        }

        // The first refresh runs after 0.01 s and then every 0.5 s, so money changes show up
        // within half a second.
        InvokeRepeating("FreashCoins", 0.01f, 0.5f);
    }

    [ContextMenu("FreashCoins")]
    void FreashCoins()
    {
        text.text = "" + Main.Sington().GetUserData().money;
        if(separatedNumber)
        {
            text.text = ToSeparatedNumber(text.text);   // 显示的时候分割
        }
    }

    /// <summary>
    /// Shop the this instance.
    /// </summary>
    public void OnShop()
    {
        ChangeScene.StartChange("Shop", 2f);
    }

    #region MyExtensionMethods
    public static string ToSeparatedNumber(string targetString ,int targetSeparatedCount = 3, string targetSeparatedString = ",")
    {
        string result = targetString;
        int num = 0;
        // Only the part before the last "." is grouped, so any decimals are kept as they are.
        int pointIndex = targetString.LastIndexOf(".");
        if(pointIndex == -1)
        {
            pointIndex = targetString.Length;
        }
        // Inserting at i only shifts characters to the right, so indices still to be visited stay
        // valid. Worked example: "1234567" gets a comma at 4 and then at 1, giving "1,234,567".
        // The i != 0 check stops a leading comma in "123456".
        for (int i = pointIndex - 1; i >= 0; i--)
        {
            num++;
            if (num % targetSeparatedCount == 0 && num != 0 && i != 0)
            {
                Debug.Log("temp : " + num + " Index : " + i);
                result = result.Insert(i, targetSeparatedString);
            }
        }
        Debug.Log("OldCount");
        return result;
    }
    #endregion
}
