using UnityEngine;

/// <summary>
/// The sounds around the bus: passengers getting off and the door.
/// </summary>
public class SoundsStmosphere : MonoBehaviour
{
    public static SoundsStmosphere Instance;

    public float getOnDistanceOffset = 0.5f;
    public float getOffDistanceOffset = 0.5f;
    public string[] getOffSounds;
    public string closeBusDoorSound = "CloseBusDoor";

    void Awake()
    {
        Instance = this;
    }

    public void PlayRandomGetOffSounds()
    {
        MasterAudio.PlaySound(getOffSounds[Random.Range(0, getOffSounds.Length)]);
    }

    public void CloseBusDoor()
    {
        MasterAudio.PlaySound(closeBusDoorSound);
    }
}
