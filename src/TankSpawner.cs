using UnityEngine;

/// <summary>
/// Spawns the level's NumOfTanks tanks at its points; they chase the EnemySpawner's player.
/// </summary>
public class TankSpawner : Spawner
{
	protected override GameObject Target
	{
		get { return GetComponent<EnemySpawner>().Player; }
	}

	void Start ()
	{
		Spawn(LevelManager.Instance.currentLevel.NumOfTanks, points);
	}
}
