/*
 * Shared by all the tests. It loads the level scene (build index 1) or the survival scene (2),
 * finds components, moves objects and steps the engine in fixed 1/30 s frames, keeping the
 * engine's log lines in Log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes as its commands do: load, press, move, click and wait.</summary>
public static class Play
{
	public static readonly List<string> Log = new List<string>();

	/// <summary>
	/// Runs before the first use of Play, so the log hook and the scene list exist before any load.
	/// </summary>
	static Play()
	{
		Engine.Log = Log.Add;
		Scenes.Register();
	}

	public static CustomContoller Level(int number)
	{
		// First throws when no level has that number.
		LevelManager.Instance.currentLevel = LevelManager.Instance.levels.First(l => l.levelNumber == number);
		Load(1);
		return Component<CustomContoller>();
	}

	public static GameDialogs Survival()
	{
		Load(2);
		return Component<GameDialogs>();
	}

	/// <summary>Loads the level and presses Play, as the mission dialog does.</summary>
	public static CustomContoller Start(int number)
	{
		var cc = Level(number);
		cc.Play();
		Wait(0.1f);
		return cc;
	}

	/// <summary>Kills the first enemies found, as the rifle would.</summary>
	public static void Kill(int count)
	{
		Wait(0.1f);
		foreach (var enemy in Enemies.Take(count)) enemy.GetComponent<Shooter>().ApplyDamage(1000);
		Wait(0.1f);
	}

	/// <summary>
	/// Cash and unlock start at 0 on every load. The log is cleared after the 3 frames, so errors
	/// from them are not kept.
	/// </summary>
	static void Load(int index)
	{
		PlayerPrefs.SetInt("myCash", 0);
		PlayerPrefs.SetInt("LevelOpen", 0);
		Application.LoadLevel(index);
		Wait(3 / 30f);
		Log.Clear();
	}

	public static T Component<T>() where T : Component { return (T)Object.FindObjectOfType(typeof(T)); }

	/// <summary>
	/// Rounds to whole frames: 0.1 s is 3 frames and 4.9 s is 147, while anything under 1/60 s is
	/// none.
	/// </summary>
	public static void Wait(float seconds)
	{
		for (int i = (int)System.Math.Round(seconds * 30); i > 0; i--) Engine.Step(1 / 30f);
	}

	public static void Move(GameObject go, float x, float z)
	{
		go.transform.position = new Vector3(x, 0, z);
	}

	public static float Life { get { return GameObject.Find("GameManager").GetComponent<PlayerHealthSystem>().Life; } }
	public static string[] Errors { get { return Log.Where(l => l.StartsWith("Error")).ToArray(); } }
	public static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag("Enemy"); } }
}
