using UnityEngine;

/// <summary>
/// An animal that the hero can hit; it is removed once its lives run out.
/// </summary>
public class AnimalController : MonoBehaviour
{
	public float lives = 20;

	void Update ()
	{
		if (lives <= 0)
		{
			Destroy(gameObject);
		}
	}
}
