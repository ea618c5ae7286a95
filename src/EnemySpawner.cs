using UnityEngine;

/// <summary>
/// Spawns the level's NumOfEnemies enemies over the active "spn" points, the groups that
/// CustomContoller turns on for the level.
/// </summary>
public class EnemySpawner : Spawner
{
	void Start ()
	{
		reSpawnEnemies(true);
	}

	/// <summary>
	/// With true, spawns the level's wave again (the second wave of levels 8 and 9).
	/// </summary>
	public void reSpawnEnemies (bool spawn)
	{
		if (spawn)
		{
			GameObject[] spots = GameObject.FindGameObjectsWithTag("spn");
			Transform[] at = new Transform[spots.Length];
			for (int i = 0; i < spots.Length; i++)
			{
				at[i] = spots[i].transform;
			}
			Spawn(LevelManager.Instance.currentLevel.NumOfEnemies, at);
		}
	}
}
