using UnityEngine;

/// <summary>
/// The rifle's crosshair, shown while the gun is held.
/// </summary>
public class Crosshair : MonoBehaviour
{
}
