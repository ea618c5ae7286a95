using UnityEngine;

/// <summary>
/// Keeps the camera at its target: SetTar follows a player's camera point, and SetTar1 to SetTar14
/// switch to the cutscene points in CamCubePoints of the CustomContoller beside it.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	Transform target;

	void LateUpdate ()
	{
		if (target)
		{
			transform.position = target.position;
			transform.rotation = target.rotation;
		}
	}

	public void SetTar (Transform newTarget)
	{
		target = newTarget;
	}

	void SetCubePoint (int index)
	{
		target = GetComponent<CustomContoller>().CamCubePoints[index].transform;
	}

	public void SetTar1 () { SetCubePoint(1); }
	public void SetTar3 () { SetCubePoint(3); }
	public void SetTar4 () { SetCubePoint(4); }
	public void SetTar6 () { SetCubePoint(6); }
	public void SetTar9 () { SetCubePoint(9); }
	public void SetTar12 () { SetCubePoint(12); }
	public void SetTar13 () { SetCubePoint(13); }
	public void SetTar14 () { SetCubePoint(14); }
}
