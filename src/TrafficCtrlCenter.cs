using UnityEngine;

/// <summary>
/// The traffic's centre: it knows the player's bus.
/// </summary>
public class TrafficCtrlCenter : MonoBehaviour
{
    public Transform playerTarget;
}
