using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared by the spawners on the GameManager: each spawns clones of prefab when it is enabled and
/// hands them the player to chase (Shooter.currentTarget, FollowPlayer.player), again whenever that
/// player changes.
/// </summary>
public class Spawner : MonoBehaviour
{
	public GameObject Player;
	public GameObject prefab;
	public Transform[] points;

	List<GameObject> spawned = new List<GameObject>();
	GameObject handed;

	protected virtual GameObject Target
	{
		get { return Player; }
	}

	protected void Spawn (int count, Transform[] at)
	{
		for (int i = 0; i < count && at.Length > 0; i++)
		{
			Transform point = at[i % at.Length];
			spawned.Add((GameObject)Instantiate(prefab, point.position, point.rotation));
		}
		Hand();
	}

	void Update ()
	{
		if (handed != Target)
		{
			Hand();
		}
	}

	void Hand ()
	{
		handed = Target;
		foreach (GameObject clone in spawned)
		{
			if (clone && clone.GetComponent<Shooter>())
			{
				clone.GetComponent<Shooter>().currentTarget = handed;
			}
			if (clone && clone.GetComponent<FollowPlayer>())
			{
				clone.GetComponent<FollowPlayer>().player = handed;
			}
		}
	}
}
