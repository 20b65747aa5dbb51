using UnityEngine;

/// <summary>
/// Where the arrow sits on the bus for each camera.
/// </summary>
public class ArrowPositionList : MonoBehaviour
{
    public string[] cameraNames;
    public Transform[] positions;

    public void CheckArrowPosiitonList(ParkingLotArrow arrow, string cameraName)
    {
        int index = System.Array.IndexOf(cameraNames, cameraName);
        if (index >= 0)
        {
            arrow.transform.SetParent(positions[index], false);
            arrow.transform.localPosition = Vector3.zero;
        }
    }
}
