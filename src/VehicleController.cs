using UnityEngine;

/// <summary>
/// A car that can be ridden: riding enables its controls, leaving disables them.
/// </summary>
public class VehicleController : MonoBehaviour
{
    public bool isCanUse
    {
        get { return GetComponent<RCCCarControllerV2>().canControl; }
        set { GetComponent<RCCCarControllerV2>().canControl = value; }
    }
}
