using UnityEngine;

/// <summary>
/// A special area of a level.
/// </summary>
public class SpecialArea : MonoBehaviour
{
}
