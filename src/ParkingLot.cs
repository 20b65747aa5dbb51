using UnityEngine;

/// <summary>
/// A parking lot: its area, door trigger, entrance and exit.
/// </summary>
public class ParkingLot : MonoBehaviour
{
    public GameObject doorTrigger;
    public Transform entrance;
    public Transform exit;

    public void ToggleDoorTrigger(bool on)
    {
        doorTrigger.SetActive(on);
    }

    public bool IsParkAreaInParkingLot(Transform target)
    {
        BoxCollider area = GetComponent<BoxCollider>();
        Vector3 local = transform.InverseTransformPoint(target.position) - area.center;
        return Mathf.Abs(local.x) <= area.size.x / 2 && Mathf.Abs(local.z) <= area.size.z / 2;
    }
}
