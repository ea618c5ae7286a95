using UnityEngine;

/// <summary>
/// The joystick's link to the character it moves.
/// </summary>
public class JoystickEvent : MonoBehaviour
{
	public GameObject person;
}
