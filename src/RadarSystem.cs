using UnityEngine;

/// <summary>
/// The fighter's radar, switched on with play.
/// </summary>
public class RadarSystem : MonoBehaviour
{
}
