/*
 * Each frame a stop checks whether the player's bus stands still inside its box collider, and if
 * so parks. Parking opens the door tween, sends the bus's leaving passengers along the bus's
 * get-off points plus the stop's own point, and boards waiting passengers one per sendInterval.
 * The parked, getInOver and getOffOver flags move the stop through these phases. The on-board
 * lists are shared through CarParkGameRule.instanse's busRoadInfo.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A bus stop. When the controllable bus stands still in its area, its waiting passengers board one by one
/// and those on board who leave here walk out to its get-off point.
/// </summary>
public class BusParkMission : MonoBehaviour
{
    public bool missionComplete;
    public Transform peopleArea;
    public Transform getOffPoint;
    public float peopleSpacing = 1;
    public float sendInterval = 1;
    public List<DancePeople> waitingPeople;
    List<DancePeople> leavingPeople = new List<DancePeople>();
    bool parked;
    bool getInOver;
    bool getOffOver;

    CarParkGameRule rule { get { return CarParkGameRule.instanse; } }

    public List<DancePeople> CreatePeople(PeoplePrefabLoader loader, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Passenger i stands i * peopleSpacing along the area's right. With spacing 1, the
            // third stands 2 units out.
            GameObject people = (GameObject)Instantiate(loader.GetRandomPeople(), peopleArea.position + peopleArea.right * (i * peopleSpacing), peopleArea.rotation);
            waitingPeople.Add(people.GetComponent<DancePeople>());
        }
        // Callers get a copy, so changing it does not change the boarding queue.
        return new List<DancePeople>(waitingPeople);
    }

    void Update()
    {
        if (!parked)
        {
            RCCCarControllerV2 bus = rule.userCar;
            BoxCollider area = GetComponent<BoxCollider>();
            // This is the bus position in the stop's local space relative to the collider centre.
            // Height is ignored.
            Vector3 local = transform.InverseTransformPoint(bus.transform.position) - area.center;
            if (!missionComplete && bus.canControl && bus.speed < 0.1f && Mathf.Abs(local.x) <= area.size.x / 2 && Mathf.Abs(local.z) <= area.size.z / 2)
            {
                Park();
            }
            // Nothing below runs until the stop has parked.
            return;
        }
        // TrueForAll is true on an empty list. The stop completes once the queue is empty and
        // every boarder has finished walking.
        if (!getInOver && waitingPeople.Count == 0 && rule.busRoadInfo.currentGetInList.TrueForAll(p => !p.walkToTarget))
        {
            getInOver = true;
            missionComplete = true;
            if (rule.busRoadInfo.currentFianlParkMission != this)
            {
                NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoInOver");
            }
        }
        // An empty bus never passes this check; it relies on the delayed Invoke in Park instead.
        if (!getOffOver && leavingPeople.Count > 0 && leavingPeople.TrueForAll(p => !p.walkToTarget))
        {
            PostGoOffOver();
        }
    }

    void Park()
    {
        parked = true;
        BusRoadInfo busRoadInfo = rule.busRoadInfo;
        if (gameObject == rule.levelCreator.finalPoint)
        {
            busRoadInfo.currentFianlParkMission = this;
            rule.currentParkingMission = null;
        }
        else
        {
            rule.currentParkingMission = this;
            // Passing false means this delay follows Time.timeScale.
            DOVirtual.DelayedCall(1.0f, delegate () { rule.uiCtrl.ToggleSkipButton(true); }, false);
        }
        UITween.ShowTween("OpenBusDoor");
        NotificationCenter.DefaultCenter.PostNotification(this, "ParkComplete");

        leavingPeople.AddRange(busRoadInfo.getOffList);
        // Clearing the list stops a later stop from sending the same passengers off again.
        busRoadInfo.getOffList.Clear();
        // The bus's get-off points come first and the stop's point last. With two bus points the
        // path is three long.
        Transform[] points = new List<Transform>(busRoadInfo.getOffPoints) { getOffPoint }.ToArray();
        foreach (DancePeople people in leavingPeople)
        {
            people.WalkToTarget(points, false, true);
        }
        if (leavingPeople.Count == 0)
        {
            Invoke("PostGoOffOver", rule.emptyBusDoorDuration);
        }
        // The first passenger leaves at once because the initial delay is zero.
        InvokeRepeating("SendNextPeople", 0, sendInterval);
    }

    void SendNextPeople()
    {
        if (waitingPeople.Count == 0)
        {
            CanceNextPeopleInvoke();
            return;
        }
        DancePeople people = waitingPeople[0];
        // The queue runs front first. Adding each boarder to currentGetInList makes Update wait
        // for its walk.
        waitingPeople.RemoveAt(0);
        rule.busRoadInfo.currentGetInList.Add(people);
        people.WalkToTarget(rule.busRoadInfo.getInPoints, true, true);
    }

    void PostGoOffOver()
    {
        // Both the Invoke and the Update path lead here, so the notification posts at most once.
        if (!getOffOver)
        {
            getOffOver = true;
            NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoOffOver");
        }
    }

    public void CanceNextPeopleInvoke()
    {
        CancelInvoke("SendNextPeople");
    }

    /// <summary>
    /// Finishes every walk at once.
    /// </summary>
    public void SkipGetIn()
    {
        // This drains the queue at once. The still-repeating SendNextPeople then finds it empty
        // and cancels itself.
        while (waitingPeople.Count > 0)
        {
            SendNextPeople();
        }
        foreach (DancePeople people in rule.busRoadInfo.currentGetInList)
        {
            people.SkipWalk();
        }
        foreach (DancePeople people in leavingPeople)
        {
            people.SkipWalk();
        }
    }
}
