using UnityEngine;

/// <summary>
/// An arrow or shell that FireController fires; it is removed on touching anything but its owner
/// or another arrow.
/// </summary>
public class Arrow : MonoBehaviour
{
	[HideInInspector] public GameObject arrowOwner;

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject != arrowOwner && !other.GetComponent<Arrow>())
		{
			Destroy(gameObject);
		}
	}
}
