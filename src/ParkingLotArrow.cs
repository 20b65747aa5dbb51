using UnityEngine;

/// <summary>
/// The arrow that points the way: to the next stop, a lot's exit or entrance, or the final stop.
/// </summary>
public class ParkingLotArrow : MonoBehaviour
{
    public Transform target;
    LevelCreator creator;
    BusParkMission mission;

    public void Init(ParkingLot[] lots, LevelCreator creator, CarParkGameRule rule)
    {
        this.creator = creator;
    }

    /// <summary>
    /// Aims at the first unfinished stop; false when there is none.
    /// </summary>
    public bool SearchFirstMission()
    {
        mission = creator.motorGetOnAreaList.Find(m => m != null && !m.missionComplete);
        if (mission != null)
        {
            target = mission.transform;
        }
        return mission != null;
    }

    public void SearchExit()
    {
        mission = null;
        target = creator.startParkingLot.exit;
    }

    public void SearchEntrance()
    {
        mission = null;
        target = creator.finalParkingLot.entrance;
    }

    public void SearchFinalParking()
    {
        mission = null;
        target = creator.finalPoint.transform;
    }

    void Update()
    {
        if (mission != null && mission.missionComplete)
        {
            SearchFirstMission();
        }
        if (target != null)
        {
            Vector3 way = target.position - transform.position;
            way.y = 0;
            transform.forward = way;
        }
    }
}
