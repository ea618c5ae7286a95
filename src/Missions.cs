using UnityEngine;

/// <summary>
/// The survival missions panel, switched on after the intro.
/// </summary>
public class Missions : MonoBehaviour
{
}
