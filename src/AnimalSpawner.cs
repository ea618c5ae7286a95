/// <summary>
/// Spawns an animal at each of its points.
/// </summary>
public class AnimalSpawner : Spawner
{
	void Start ()
	{
		Spawn(points.Length, points);
	}
}
