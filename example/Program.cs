/*
 * Drives the game from text commands: each input line changes the current level, calls a public
 * method on a scene object, moves an object, clicks, advances time or prints the state. Main
 * registers the scenes, loads build index 0 and steps one frame before reading commands. Run
 * dispatches each command, advancing the engine only in fixed 1/30 s frames. Show reads the HUD,
 * dialogs, enemies, arrows and saved prefs of whichever controller the loaded scene holds. Print
 * and Show share lastLine and repeats, so identical log lines fold into one count.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers the scenes, runs frames at 30 a second and turns the commands read
/// on standard input into what a player does, printing what the player would see.
/// </summary>
public static class Program
{
	/// <summary>
	/// Every Engine.Step uses this fixed step; a wait of S seconds runs S divided by it, rounded.
	/// </summary>
	const float Frame = 1f / 30;
	/// <summary>
	/// The last line Print wrote, and how many identical lines followed it unprinted.
	/// </summary>
	static string lastLine;
	static int repeats;

	public static void Main()
	{
		// Engine log output goes through Print from the first frame, so repeated messages are
		// folded before any command runs.
		Engine.Log = Print;
		Scenes.Register();
		Application.LoadLevel(0);
		Engine.Step(Frame);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Runs of spaces count as one separator, and a blank line is skipped without printing
			// usage.
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// The listed exceptions from a bad command, such as a missing word, an unparsable
			// number, or an unknown level, type or object, print the usage line and reading goes
			// on.
			try { Run(words); }
			catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is IndexOutOfRangeException || e is NullReferenceException)
			{
				Print("usage: level N | survival | press Type.Method [args] | move Name x y z [yaw] | click x y | wait S | show");
			}
		}
		Print(null);
	}

	/// <summary>
	/// Parses with the invariant culture, so 1.5 reads the same on every machine locale.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "level":
				// The number is truncated, so level 3.7 picks level 3; a level not in the table
				// makes First throw InvalidOperationException.
				LevelManager.Instance.currentLevel = LevelManager.Instance.levels.First(l => l.levelNumber == (int)Number(words[1]));
				Load(1);
				break;
			case "survival":
				Load(2);
				break;
			case "press":
				var name = words[1].Split('.');
				// An unknown type name yields null, and GetMethod on the next line then throws
				// NullReferenceException.
				var type = typeof(CustomContoller).Assembly.GetType(name[0]);
				var method = type.GetMethod(name[1]);
				// Each parameter takes the next word, converted to its type; too few words throw
				// IndexOutOfRangeException, and extra words are ignored.
				var args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[2 + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
				var pressed = UnityEngine.Object.FindObjectOfType(type);
				// With no live object of that type in the scene, the command prints usage.
				if (!pressed) throw new FormatException();
				// An exception inside the button's method is logged as the engine logs one in a callback.
				try { method.Invoke(pressed, args); }
				catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
				break;
			case "move":
				var go = GameObject.Find(words[1]);
				go.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
				if (words.Length > 5) go.transform.rotation = Quaternion.Euler(0, Number(words[5]), 0);
				break;
			case "click":
				Input.Click(Number(words[1]), Number(words[2]));
				Engine.Step(Frame);
				break;
			case "wait":
				// Example: wait 2 gives Math.Round(2 / (1/30)) = 60 frames; a wait under half a
				// frame, or a negative one, steps none.
				for (int i = (int)Math.Round(Number(words[1]) / Frame); i > 0; i--) Engine.Step(Frame);
				Show();
				break;
			case "show":
				Show();
				break;
			default:
				throw new FormatException();
		}
	}

	/// <summary>
	/// Loads a scene: it replaces the old one at the end of a frame and wakes in the next; what its
	/// Awake turns on starts in the third, before any button can be pressed.
	/// </summary>
	static void Load(int index)
	{
		Application.LoadLevel(index);
		for (int i = 0; i < 3; i++) Engine.Step(Frame);
	}

	/// <summary>Prints a log line; a line that repeats is counted instead of printed again.</summary>
	static void Print(string line)
	{
		// A null line is never counted, so Print(null) always flushes. Example: a, a, a, b prints
		// a, then (2 more times), then b.
		if (line == lastLine && line != null) { repeats++; return; }
		if (repeats > 0) Console.WriteLine("  (" + repeats + " more times)");
		repeats = 0;
		lastLine = line;
		if (line != null) Console.WriteLine(line);
	}

	static string Shown(params (string name, GameObject dialog)[] dialogs)
	{
		// Null or destroyed dialogs are dropped, and only each dialog's own active flag is
		// checked, not its parents'.
		var showing = dialogs.Where(d => d.dialog && d.dialog.activeSelf).Select(d => d.name).ToArray();
		return showing.Length == 0 ? "none" : string.Join(", ", showing);
	}

	static void Show()
	{
		// Flushes a pending repeat count before the state dump and clears lastLine, so the next
		// log line prints even if it matches the last.
		Print(null);
		lastLine = null;
		// The mission scene holds a CustomContoller and the survival scenes a GameDialogs; the
		// main menu holds neither, so only the shared lines print there.
		var cc = (CustomContoller)UnityEngine.Object.FindObjectOfType(typeof(CustomContoller));
		var gd = (GameDialogs)UnityEngine.Object.FindObjectOfType(typeof(GameDialogs));
		var level = LevelManager.Instance.currentLevel;
		Console.WriteLine("scene " + Engine.SceneName + (cc ? ", level " + level.levelNumber + " (character " + level.player + ")" : ""));
		if (cc)
		{
			var health = cc.gameManager.GetComponent<PlayerHealthSystem>();
			Console.WriteLine("HUD: time " + cc.timeText.GetComponent<Text>().text + ", cash " + cc.cashText.GetComponent<Text>().text
				+ ", kills " + cc.EnemiesKilled.GetComponent<Text>().text + " " + cc.totalEnemies.GetComponent<Text>().text);
			Console.WriteLine("Life " + health.Life.ToString("0.00", CultureInfo.InvariantCulture) + ", hunger " + PlayerHealthSystem.bloodLife.ToString("0.00", CultureInfo.InvariantCulture)
				+ ", player " + (cc.player ? cc.player.activeSelf ? "shown at " + cc.player.transform.position : "hidden" : "dead"));
			// The lose entry carries its first child's text; the ending dialog counts as shown
			// only within 800 of centre, and the scene starts it at 810.
			Console.WriteLine("dialogs: " + Shown(("mission", cc.missionDailog), ("pause", cc.pauseDialog), ("win", cc.winDialog),
				("lose \"" + cc.loseDialog.transform.GetChild(0).GetComponent<Text>().text + "\"", cc.loseDialog), ("time out", cc.timeDialog),
				("ending", Math.Abs(cc.Dailog.transform.localPosition.x) < 800 ? cc.Dailog : null), ("loading", cc.loading)));
		}
		if (gd)
		{
			Console.WriteLine("fighter " + gd.fighter.name + (gd.fighter.activeSelf ? " shown" : " hidden") + " at " + gd.fighter.transform.position + ", shoot button " + (gd.btn_Shoot.activeSelf ? "shown" : "hidden"));
			Console.WriteLine("dialogs: " + Shown(("mission", gd.MD), ("success", gd.success), ("failed \"" + gd.failed.transform.GetChild(0).GetComponent<Text>().text + "\"", gd.failed),
				("times up", gd.timesup), ("game over", gd.gameover), ("paused", gd.paused), ("loading", gd.loading)));
		}
		// Agent tags helpers and police Enemy too, so they are listed here with the clone suffix
		// removed.
		Console.WriteLine("enemies at " + string.Join(" ", GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.name.Replace("(Clone)", "") + " " + e.transform.position)));
		Console.WriteLine("arrows at " + string.Join(" ", UnityEngine.Object.FindObjectsOfType(typeof(Arrow)).Select(a => ((Arrow)a).transform.position)));
		// PlayerPrefs returns 0 for keys never set.
		Console.WriteLine("timeScale " + Time.timeScale + ", myCash " + PlayerPrefs.GetInt("myCash") + ", LevelOpen " + PlayerPrefs.GetInt("LevelOpen") + ", volume " + AudioListener.volume);
	}
}
