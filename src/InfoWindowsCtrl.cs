using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The confirm window: Yes closes it and sends the method to the target, No closes it.
/// </summary>
public class InfoWindowsCtrl : MonoBehaviour
{
    static InfoWindowsCtrl instance;

    public GameObject window;
    public Text infoText;
    GameObject target;
    string method;

    void Awake()
    {
        instance = this;
    }

    public static void AddInfo(GameObject target, string text, string method, bool onlyYes, string yesText)
    {
        instance.target = target;
        instance.method = method;
        instance.infoText.text = text;
        instance.window.SetActive(true);
    }

    public void Yes()
    {
        window.SetActive(false);
        target.SendMessage(method);
    }

    public void No()
    {
        window.SetActive(false);
    }
}
