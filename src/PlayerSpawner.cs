using UnityEngine;

/// <summary>
/// Spawns a helper at each of its points; the helpers follow the EnemySpawner's player.
/// </summary>
public class PlayerSpawner : Spawner
{
	protected override GameObject Target
	{
		get { return GetComponent<EnemySpawner>().Player; }
	}

	void Start ()
	{
		Spawn(points.Length, points);
	}
}
