/// <summary>
/// Spawns a police officer at each of its points, chasing Player.
/// </summary>
public class PoliceSpawner : Spawner
{
	void Start ()
	{
		Spawn(points.Length, points);
	}
}
