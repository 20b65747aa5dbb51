using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root of a level: its stops, parking lots and map.
/// </summary>
public class LevelCreator : MonoBehaviour
{
    public GameObject startPoint;
    /// <summary>
    /// Holds the final stop; null on a level without one.
    /// </summary>
    public GameObject finalPoint;
    public ParkingLot startParkingLot;
    public ParkingLot finalParkingLot;
    public ParkingLot[] parkingLots;
    public List<BusParkMission> motorGetOnAreaList;
    public BusParkMission lastStopMission;
    public LevelMap currentLevelMap;

    public void InstantiateLevel()
    {
        motorGetOnAreaList = new List<BusParkMission>(GetComponentsInChildren<BusParkMission>());
        motorGetOnAreaList.RemoveAll(m => m.gameObject == finalPoint);
        lastStopMission = motorGetOnAreaList.Count > 0 ? motorGetOnAreaList[motorGetOnAreaList.Count - 1] : null;
        parkingLots = GetComponentsInChildren<ParkingLot>();
        currentLevelMap = GetComponentInChildren<LevelMap>();
    }

    /// <summary>
    /// Passengers leaving at a stop walk to where its waiting passengers stood.
    /// </summary>
    public void SetGetOffPeoplePosition()
    {
        foreach (BusParkMission mission in GetComponentsInChildren<BusParkMission>())
        {
            mission.getOffPoint = mission.peopleArea;
        }
    }
}
