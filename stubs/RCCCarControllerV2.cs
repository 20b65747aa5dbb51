// Stand-in for the RCC car controller: while canControl, the arrow keys drive the car (Up and Down speed it
// up or back, Left and Right steer); with no key it brakes to a stop.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;
    public float motorInput;
    public float steerInput;
    /// <summary>
    /// km/h.
    /// </summary>
    public float speed;
    public float maxspeed = 60;
    public float acceleration = 5;
    public float brake = 8;
    public float steerAngle = 40;

    public Rigidbody Rigidbody { get { return GetComponent<Rigidbody>(); } }

    void Update()
    {
        motorInput = 0;
        steerInput = 0;
        if (canControl)
        {
            motorInput = Input.GetKey(KeyCode.UpArrow) ? 1 : Input.GetKey(KeyCode.DownArrow) ? -1 : 0;
            steerInput = Input.GetKey(KeyCode.RightArrow) ? 1 : Input.GetKey(KeyCode.LeftArrow) ? -1 : 0;
        }
        float forwardSpeed = Vector3.Dot(Rigidbody.velocity, transform.forward);
        if (motorInput != 0)
        {
            forwardSpeed = Mathf.Clamp(forwardSpeed + motorInput * acceleration * Time.deltaTime, -maxspeed / 3.6f, maxspeed / 3.6f);
        }
        else
        {
            forwardSpeed = Mathf.MoveTowards(forwardSpeed, 0, brake * Time.deltaTime);
        }
        transform.rotation = transform.rotation * Quaternion.Euler(0, steerInput * steerAngle * Time.deltaTime * forwardSpeed * 3.6f / maxspeed, 0);
        Rigidbody.velocity = transform.forward * forwardSpeed;
        speed = Mathf.Abs(forwardSpeed) * 3.6f;
    }
}
