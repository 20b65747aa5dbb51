using DG.Tweening;
using UnityEngine;

/// <summary>
/// A screen fade; target gets method at its end.
/// </summary>
public static class FadeEffect
{
    public static void DoFade(float time, GameObject target = null, string method = null)
    {
        DOVirtual.DelayedCall(time, delegate ()
        {
            if (target != null)
            {
                target.SendMessage(method);
            }
        }, true);
    }
}
