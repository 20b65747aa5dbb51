using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece of UI shown and hidden by its tween name.
/// </summary>
public class UITween : MonoBehaviour
{
    static readonly List<UITween> all = new List<UITween>();

    public string tweenName;

    void Awake()
    {
        all.Add(this);
    }

    static void Scale(string name, Vector3 scale)
    {
        all.RemoveAll(t => t == null);
        foreach (UITween tween in all)
        {
            if (tween.tweenName == name)
            {
                tween.transform.localScale = scale;
            }
        }
    }

    public static void ShowTween(string name)
    {
        Scale(name, Vector3.one);
    }

    public static void HideTween(string name)
    {
        Scale(name, Vector3.zero);
    }

    /// <summary>
    /// Hides at once.
    /// </summary>
    public static void SetTweenHide(string name)
    {
        Scale(name, Vector3.zero);
    }
}
