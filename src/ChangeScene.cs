using DG.Tweening;
using UnityEngine;

/// <summary>
/// Scene change after a transition.
/// </summary>
public static class ChangeScene
{
    public static void StartChange(string scene, float time)
    {
        DOVirtual.DelayedCall(time, delegate () { Application.LoadLevel(scene); }, true);
    }
}
