using UnityEngine;

/// <summary>
/// The map of a level.
/// </summary>
public class LevelMap : MonoBehaviour
{
    public PeoplePrefabLoader peoplePrefabLoader;
}
