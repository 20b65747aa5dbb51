using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bus's paths in and out, and who is on board.
/// </summary>
public class BusRoadInfo : MonoBehaviour
{
    public Transform[] getInPoints;
    public Transform[] getOffPoints;
    public int inverseGetInPointCount;
    public BusParkMission currentFianlParkMission;
    public List<DancePeople> currentGetInList;
    public List<DancePeople> getOffList;
}
