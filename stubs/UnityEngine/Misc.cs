// Stand-in for the Unity engine (not Unity's code): animation, navigation, camera and input, time,
// scenes, saved settings, the log, assets and the UI components, as far as this project calls them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An animator controller asset: the default state, each state's tag and, for a state that plays
	/// once, the state it goes to after one loop.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		internal string defaultState = "idle";
		public Dictionary<string, string> tags = new Dictionary<string, string>();
		public Dictionary<string, string> exits = new Dictionary<string, string>();
	}

	public struct AnimatorStateInfo
	{
		internal string state, stateTag;
		public float normalizedTime;
		public bool IsName(string name) { return state == name; }
		public bool IsTag(string tag) { return stateTag == tag; }
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		string state;
		float seconds;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { controller = value; Play(value == null ? null : value.defaultState); }
		}
		public void Play(string stateName) { state = stateName; seconds = 0; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string tag = null;
			if (controller != null && state != null) controller.tags.TryGetValue(state, out tag);
			// normalizedTime counts seconds since the state began, so every state loops in one
			// second; Unity divides by the clip's length.
			return new AnimatorStateInfo { state = state, stateTag = tag, normalizedTime = seconds };
		}
		internal override void Tick()
		{
			seconds += Time.deltaTime;
			if (seconds >= 1 && controller != null && state != null && controller.exits.TryGetValue(state, out var next)) Play(next);
		}
		internal override void Cloned() { bools = new Dictionary<string, bool>(bools); }
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		Vector3 destination;
		bool moving;
		public bool SetDestination(Vector3 target) { destination = target; moving = true; return true; }
		internal override void Tick()
		{
			if (!moving) return;
			var d = destination - transform.position;
			if (d.magnitude <= stoppingDistance) { moving = false; return; }
			// Moves in a straight line toward the destination with no mesh, obstacles or
			// acceleration, unlike Unity's agent, which follows a computed path.
			transform.position += d.normalized * Math.Min(speed * Time.deltaTime, d.magnitude);
			var flat = new Vector3(d.x, 0, d.z);
			if (flat.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(flat);
		}
	}

	internal static class Screen
	{
		public static int width = 800, height = 480;
	}

	public class Camera : Behaviour
	{
		internal float fieldOfView = 60;
		public Ray ScreenPointToRay(Vector3 position)
		{
			var scale = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) / (Screen.height / 2f);
			var local = new Vector3((position.x - Screen.width / 2f) * scale, (position.y - Screen.height / 2f) * scale, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public static class Input
	{
		static bool clicked, down;
		public static Vector3 mousePosition;
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		/// <summary>The host's mouse press: the button reads as pressed for the next frame.</summary>
		public static void Click(float x, float y) { mousePosition = new Vector3(x, y, 0); clicked = true; }
		internal static void NextFrame() { down = clicked; clicked = false; }
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
		internal static float time;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		/// <summary>
		/// Values live only in memory for the process; Unity's PlayerPrefs keep them on disk
		/// between runs.
		/// </summary>
		public static int GetInt(string key) { return ints.TryGetValue(key, out var v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index)
		{
			if (!Engine.HasScene(index)) Debug.LogError("build index " + index + " holds no scene");
			else Engine.pendingScene = index;
		}
		public static void LoadLevel(string name) { LoadLevel(Engine.SceneIndex(name)); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Plays nothing, where Unity plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class SkinnedMeshRenderer : Behaviour { }
	public class Material : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message?.ToString()); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}
}
