// Stands in for the iTween tweening plug-in: each tween is an iTween component on its object,
// run frame by frame by the engine's Update, with onstart/oncomplete sent by method name.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring, easeInOutQuad }
	enum Kind { MoveTo, MoveBy, ScaleTo, RotateAdd }

	Kind kind;
	Hashtable args;
	Vector3 from, to;
	bool bx, by, bz, stopped;
	float time = 1f, elapsed, eased;
	/// <summary>
	/// The default ease here is linear, while iTween's own default is easeOutExpo, so a tween
	/// without an easetype moves differently in this stub.
	/// </summary>
	EaseType ease = EaseType.linear;
	string tweenName;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Kind.MoveTo, Hash("position", position, "time", time)); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }
	public static void RotateAdd(GameObject target, Vector3 amount, float time) { Launch(target, Kind.RotateAdd, Hash("amount", amount, "time", time)); }

	// One damped step toward the position per call, closing deltaTime/time of the gap.
	public static void MoveUpdate(GameObject target, Vector3 position, float time)
	{
		Transform t = target.transform;
		float step = time > 0f ? Mathf.Clamp(Time.deltaTime / time, 0f, 1f) : 1f;
		t.position = t.position + (position - t.position) * step;
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			if (tween.tweenName == name)
				tween.Stop();
	}

	// A new MoveTo or ScaleTo replaces the running one of its kind on the object; MoveBy and RotateAdd add up.
	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (kind == Kind.MoveTo || kind == Kind.ScaleTo)
			foreach (iTween old in target.GetComponents<iTween>())
				if (old.kind == kind)
					old.Stop();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		if (args.Contains("time"))
			tween.time = Convert.ToSingle(args["time"]);
		// Only an EaseType value is accepted. A string ease name, which iTween parses, throws an
		// InvalidCastException in this stub.
		if (args.Contains("easetype"))
			tween.ease = (EaseType)args["easetype"];
		tween.tweenName = args["name"] as string;
	}

	void Start()
	{
		bool additive = kind == Kind.MoveBy || kind == Kind.RotateAdd;
		from = kind == Kind.ScaleTo ? transform.localScale : transform.position;
		to = additive ? Vector3.zero : from;
		object whole = args["position"] ?? args["scale"] ?? args["amount"];
		if (whole != null)
		{
			to = (Vector3)whole;
			bx = by = bz = true;
		}
		// Only "x" and "y" can be set singly. A "z" key is never read here, though iTween honours
		// it, and other iTween keys such as "delay" are ignored too.
		if (args.Contains("x")) { to.x = Convert.ToSingle(args["x"]); bx = true; }
		if (args.Contains("y")) { to.y = Convert.ToSingle(args["y"]); by = true; }
		Send("onstart");
	}

	void Update()
	{
		if (stopped)
			return;
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp(elapsed / time, 0f, 1f) : 1f;
		float e = Ease(t);
		switch (kind)
		{
			case Kind.MoveTo: transform.position = Blend(transform.position, e); break;
			case Kind.ScaleTo: transform.localScale = Blend(transform.localScale, e); break;
			case Kind.MoveBy: transform.position = transform.position + to * (e - eased); break;
			case Kind.RotateAdd: transform.Rotate(to * (e - eased)); break;
		}
		eased = e;
		if (t < 1f)
			return;
		Stop();
		Send("oncomplete");
	}

	// Only the axes the caller gave are tweened; the others keep whatever they have.
	Vector3 Blend(Vector3 current, float e)
	{
		if (bx) current.x = from.x + (to.x - from.x) * e;
		if (by) current.y = from.y + (to.y - from.y) * e;
		if (bz) current.z = from.z + (to.z - from.z) * e;
		return current;
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.spring: return 1f - (1f - t) * (1f - t) * Mathf.Cos(2.5f * Mathf.PI * t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			default: return t;
		}
	}

	void Stop()
	{
		stopped = true;
		Destroy(this);
	}

	void Send(string hook)
	{
		string method = args[hook] as string;
		if (string.IsNullOrEmpty(method))
			return;
		GameObject target = args[hook + "target"] as GameObject ?? gameObject;
		if (target != null)
			target.SendMessage(method);
	}
}
