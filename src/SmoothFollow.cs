using System;
using UnityEngine;

/// <summary>
/// The camera: follows its target from the chosen view.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    [Serializable]
    public class CameraView
    {
        public string name;
        public float distance;
        public float height;
        public bool isFirstPerson;
    }

    public Transform target;
    public string cameraName;
    public bool isFirstPerson;
    public CameraView[] views;
    public float damping = 3;
    CameraView view;

    public void ChangeCameraByName(string name)
    {
        view = Array.Find(views, v => v.name == name);
        cameraName = name;
        isFirstPerson = view.isFirstPerson;
    }

    /// <summary>
    /// Places the camera on the view from the target, at once when immediate.
    /// </summary>
    public void UpdateCamera(bool immediate)
    {
        if (target == null || view == null)
        {
            return;
        }
        Vector3 place = target.position - target.forward * view.distance + Vector3.up * view.height;
        transform.position = immediate ? place : Vector3.Lerp(transform.position, place, damping * Time.deltaTime);
        transform.rotation = target.rotation;
    }

    void Update()
    {
        UpdateCamera(false);
    }
}
