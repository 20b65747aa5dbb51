using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// A bar: the value over the maximum, beside the top level's value.
/// </summary>
public class ImageSlot : MonoBehaviour
{
    public Image valueImage;
    public Image topLevelImage;
    /// <summary>
    /// The most a needle on this slot moves in a frame.
    /// </summary>
    public float maxDelataSpeed;
    float max;

    public void Init(float max, float topLevelValue)
    {
        this.max = max;
        topLevelImage.fillAmount = topLevelValue / max;
    }

    public void FreshInfo(float value)
    {
        valueImage.fillAmount = value / max;
    }
}
