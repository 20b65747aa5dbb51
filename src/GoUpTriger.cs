using UnityEngine;
using System.Collections;

/// <summary>
/// Go up triger.
/// </summary>
public class GoUpTriger : MonoBehaviour {
    public GameObject car;
    public bool havePeople;

	// Use this for initialization
	void Start () {
	}
	
	void Update () {
	    // V and C ride and leave after a fade of 1, only while someone is in the trigger zone.
	    if (havePeople && Input.GetKeyDown(KeyCode.V))
        {
            FadeEffect.DoFade(1, gameObject, "DoRide");
            MasterAudio.PlaySound("Ride", 1.0f);
        }


        if (havePeople && Input.GetKeyDown(KeyCode.C))
        {
            FadeEffect.DoFade(1, gameObject, "DoUnRide");
            MasterAudio.PlaySound("Ride", 1.0f);
        }
	}

    /// <summary>
    /// Raises the un ride event.
    /// </summary>
    void DoUnRide()
    {
        Hashtable parmar=new Hashtable ();
        parmar.Add("RideCar", this);
        // The vehicle is disabled before UnRideCar is posted, so listeners see it as unusable.
        car.GetComponent<VehicleController>().isCanUse=false;
        NotificationCenter.DefaultCenter.PostNotification(this,"UnRideCar",parmar);
    }

    /// <summary>
    /// Raises the ride event.
    /// </summary>
    void DoRide()
    {
        car.GetComponent<VehicleController>().isCanUse=true;
        Hashtable parmar = new Hashtable();
        parmar.Add("RideCar", this);
        NotificationCenter.DefaultCenter.PostNotification(this, "RideCar", parmar);

    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter(Collider other)
    {
        // Any collider sets and clears the flag; two overlapping colliders leaving one at a time
        // clear it early.
        havePeople = true;
    }

    /// <summary>
    /// Raises the trigger exit event.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerExit(Collider other)
    {
        havePeople = false;
    }
}
