using UnityEngine;

/// <summary>
/// The survival clock's switch; the dialogs set isGamePaused.
/// </summary>
public class TimeController : MonoBehaviour
{
	public static bool isGamePaused;
}
