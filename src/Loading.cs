using DG.Tweening;
using UnityEngine;

/// <summary>
/// The loading screen: LoadScene shows it, and it then loads the scene asked for.
/// </summary>
public class Loading : MonoBehaviour
{
    static string nextScene;

    public float time = 1;

    public static void LoadScene(string scene, string loadingScene)
    {
        nextScene = scene;
        Application.LoadLevel(loadingScene);
    }

    void Start()
    {
        DOVirtual.DelayedCall(time, delegate () { Application.LoadLevel(nextScene); }, true);
    }
}
