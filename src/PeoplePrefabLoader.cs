using UnityEngine;

/// <summary>
/// The passengers of a level.
/// </summary>
public class PeoplePrefabLoader : MonoBehaviour
{
    public GameObject[] peoplePrefabs;

    public GameObject GetRandomPeople()
    {
        return peoplePrefabs[Random.Range(0, peoplePrefabs.Length)];
    }
}
