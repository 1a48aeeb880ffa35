// Stand-in for the iTween tweening plug-in, written from what the game scripts call. A tween is a
// component on the tweened object that the player loop updates: it waits its delay, calls onstart,
// moves the value with its ease over its time on scaled time, then calls oncomplete and removes
// itself. Callbacks go by SendMessage to their target (the tweened object when none is given).
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInExpo }
	public enum LoopType { none, pingPong }
	enum Kind { Move, MoveAdd, Rotate, RotateAdd, Scale, Fade, ShakePosition, ShakeScale }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	bool running, paused, done, local;
	readonly bool[] axes = new bool[3];
	Vector3 from, to, shakeOffset;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		// An odd last argument is dropped, where iTween logs an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, Kind.Move, args);
	public static void MoveAdd(GameObject target, Hashtable args) => Launch(target, Kind.MoveAdd, args);
	public static void RotateTo(GameObject target, Hashtable args) => Launch(target, Kind.Rotate, args);
	public static void RotateAdd(GameObject target, Hashtable args) => Launch(target, Kind.RotateAdd, args);
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, Kind.Scale, args);
	public static void FadeTo(GameObject target, Hashtable args) => Launch(target, Kind.Fade, args);
	public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, Kind.ShakePosition, args);
	public static void ShakePosition(GameObject target, Vector3 amount, float time) => Launch(target, Kind.ShakePosition, Hash("amount", amount, "time", time));
	public static void ShakeScale(GameObject target, Hashtable args) => Launch(target, Kind.ShakeScale, args);

	/// <summary>Stops every running tween where it is.</summary>
	public static void Pause() => SetPaused(true);
	public static void Resume() => SetPaused(false);

	static void SetPaused(bool paused)
	{
		foreach (var tween in Engine.Live().SelectMany(g => g.GetComponentsInChildren(typeof(iTween))).Cast<iTween>())
			tween.paused = paused;
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Hashtable();
		foreach (DictionaryEntry e in args) tween.args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		tween.time = tween.Number("time", 1);
		tween.delay = tween.Number("delay", 0);
		tween.local = tween.args["islocal"] is bool b && b;
	}

	float Number(string key, float missing) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : missing;

	void Update()
	{
		if (args == null || done || paused) return;
		if (!running)
		{
			delay -= Time.deltaTime;
			if (delay > 0) return;
			running = true;
			Begin();
			Callback("onstart");
		}
		elapsed += Time.deltaTime;
		float t = time > 0 ? Math.Min(1, elapsed / time) : 1;
		Apply(t);
		if (t < 1) return;
		// Only a LoopType value turns on ping-pong; iTween also accepts the loop type's name as a
		// string.
		if (args["looptype"] is LoopType loop && loop == LoopType.pingPong)
		{
			elapsed = 0;
			if (!IsShake) (from, to) = (to, from);
			return;
		}
		done = true;
		Destroy(this);
		Callback("oncomplete");
	}

	void Begin()
	{
		from = to = Value();
		bool hasAmount = args["amount"] is Vector3, add = kind == Kind.MoveAdd || kind == Kind.RotateAdd;
		var amount = hasAmount ? (Vector3)args["amount"] : new Vector3(Number("x", 0), Number("y", 0), Number("z", 0));
		if (IsShake) to = amount;
		else if (kind == Kind.Fade) { axes[0] = true; to.x = Number("alpha", 0); }
		else for (int i = 0; i < 3; i++)
			if (axes[i] = hasAmount || args.ContainsKey("xyz"[i].ToString())) to[i] = add ? from[i] + amount[i] : amount[i];
	}

	bool IsShake => kind == Kind.ShakePosition || kind == Kind.ShakeScale;

	void Apply(float t)
	{
		var value = Value();
		if (IsShake)
		{
			// Random offsets within amount that die out over the time, ending where it began.
			var offset = Vector3.zero;
			for (int i = 0; i < 3; i++) offset[i] = UnityEngine.Random.Range(-1f, 1f) * Math.Abs(to[i]) * (1 - t);
			SetValue(value - shakeOffset + offset);
			shakeOffset = offset;
			return;
		}
		// With no easetype, or with one given as a string, the tween runs linear, where iTween
		// defaults to easeOutExpo and parses strings. Here easeInExpo also starts at exactly 0
		// instead of iTween's 2^-10 of the way.
		float eased = args["easetype"] is EaseType ease && ease == EaseType.easeInExpo ? (t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1))) : t;
		for (int i = 0; i < 3; i++) if (axes[i]) value[i] = from[i] + (to[i] - from[i]) * eased;
		SetValue(value);
	}

	Vector3 Value()
	{
		switch (kind)
		{
			case Kind.Rotate: case Kind.RotateAdd: return transform.eulerAngles;
			case Kind.Scale: case Kind.ShakeScale: return transform.localScale;
			case Kind.Fade:
				var r = gameObject.GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>().FirstOrDefault(x => x.material);
				return new Vector3(r ? r.material.color.a : 1, 0, 0);
			default: return local ? transform.localPosition : transform.position;
		}
	}

	void SetValue(Vector3 v)
	{
		switch (kind)
		{
			case Kind.Rotate: case Kind.RotateAdd: transform.eulerAngles = v; break;
			case Kind.Scale: case Kind.ShakeScale: transform.localScale = v; break;
			case Kind.Fade:
				foreach (Renderer r in gameObject.GetComponentsInChildren(typeof(Renderer)))
					if (r.material) r.material.color = new Color(r.material.color.r, r.material.color.g, r.material.color.b, v.x);
				break;
			default:
				if (local) transform.localPosition = v; else transform.position = v;
				break;
		}
	}

	void Callback(string name)
	{
		if (args[name] is string method) ((args[name + "target"] as GameObject) ?? gameObject).SendMessage(method);
	}
}
