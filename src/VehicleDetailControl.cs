/*
 * Mirrors the RCCCarControllerV2 on the same object in the cab each frame. The needle eases toward
 * speed times speedScale and is handed to engineRmpSlot, and the steering wheel eases toward
 * steerInput times steeringWheelMaxAngle. Init switches the light objects and sets up the slot,
 * and ToggleFirstCameraView shows or hides the cab.
 */
using UnityEngine;

public enum HeadlightState
{
    None, On
}

public enum WarningFlag
{
    None, On
}

/// <summary>
/// The bus's details: lights, the cab in first person, the speed needle and the steering wheel.
/// </summary>
public class VehicleDetailControl : MonoBehaviour
{
    public float speedScale = 1;
    public ImageSlot engineRmpSlot;
    public float engineRmpMax = 120;
    public float vehicleSteeringWheelMoveSpeed;
    public float steeringWheelMaxAngle = 90;
    public GameObject headlights;
    public GameObject warningLights;
    public GameObject cab;
    public Transform steeringWheel;
    float needle;
    float wheelAngle;

    public void Init(HeadlightState headlight, WarningFlag warning)
    {
        headlights.SetActive(headlight != HeadlightState.None);
        warningLights.SetActive(warning != WarningFlag.None);
        engineRmpSlot.Init(engineRmpMax, engineRmpMax);
    }

    public void ToggleFirstCameraView(bool on)
    {
        cab.SetActive(on);
    }

    void Update()
    {
        RCCCarControllerV2 car = GetComponent<RCCCarControllerV2>();
        needle = Mathf.MoveTowards(needle, car.speed * speedScale, engineRmpSlot.maxDelataSpeed);
        engineRmpSlot.FreshInfo(needle);
        // The wheel turns at most vehicleSteeringWheelMoveSpeed degrees a second: at 180 and 60
        // frames a second, an input of 1 reaches the 90-degree maximum after 30 frames.
        wheelAngle = Mathf.MoveTowards(wheelAngle, car.steerInput * steeringWheelMaxAngle, vehicleSteeringWheelMoveSpeed * Time.deltaTime);
        steeringWheel.localRotation = Quaternion.Euler(0, 0, -wheelAngle);
    }
}
