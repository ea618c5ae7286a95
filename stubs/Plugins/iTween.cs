// Stand-in for the iTween plug-in (not its code): MoveTo, RotateTo and ScaleTo tween linearly in
// scaled time toward the given axes, once or back and forth, and send oncomplete at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { pingPong }
	public enum EaseType { linear, easeOutBounce, spring }

	string kind;
	Hashtable args;
	Vector3 from, to;
	float time, delay, elapsed;
	bool local, pingPong, running;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		iTween tween = null;
		foreach (var t in target.GetComponents<iTween>())
			if (t.kind == kind) tween = t;
		if (tween == null) tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.elapsed = 0;
		tween.running = false;
		tween.delay = Number(args, "delay", 0);
		tween.local = args.Contains("islocal") && (bool)args["islocal"];
		tween.pingPong = args.Contains("looptype") && args["looptype"].Equals(LoopType.pingPong);
	}

	static float Number(Hashtable args, string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }

	Vector3 Value
	{
		get
		{
			if (kind == "move") return local ? transform.localPosition : transform.position;
			if (kind == "rotate") return local ? transform.localEulerAngles : transform.eulerAngles;
			return transform.localScale;
		}
		set
		{
			if (kind == "move") { if (local) transform.localPosition = value; else transform.position = value; }
			else if (kind == "rotate") { if (local) transform.localEulerAngles = value; else transform.eulerAngles = value; }
			else transform.localScale = value;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!running)
		{
			running = true;
			from = Value;
			to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
			// With neither time nor speed given, the tween lasts as many seconds as the distance
			// to cover (speed 1), whereas iTween itself defaults to one second.
			time = args.Contains("time") ? Number(args, "time", 1) : Vector3.Distance(from, to) / Number(args, "speed", 1);
		}
		float t = time > 0 ? (elapsed - delay) / time : 1;
		if (pingPong)
		{
			t %= 2;
			Value = Vector3.Lerp(from, to, t > 1 ? 2 - t : t);
			return;
		}
		// Motion is always linear and any easetype is ignored, whereas iTween applies the
		// easetype, easeOutExpo when none is given.
		Value = Vector3.Lerp(from, to, Math.Min(t, 1));
		if (t < 1) return;
		Destroy(this);
		kind = null;
		if (args.Contains("oncomplete"))
		{
			var target = args["oncompletetarget"] as GameObject ?? gameObject;
			target.SendMessage((string)args["oncomplete"]);
		}
	}
}
