using UnityEngine;

/// <summary>
/// The zombies' centre: it knows the player.
/// </summary>
public class ZombieCenter
{
    static ZombieCenter instance;

    public Transform playerTransform;

    public static ZombieCenter Sington()
    {
        if (instance == null)
        {
            instance = new ZombieCenter();
        }
        return instance;
    }
}
