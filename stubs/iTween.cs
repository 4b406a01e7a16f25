// A small working replacement for the iTween library: each tween is a component on its target that
// the player loop updates in game time. RotateTo and ScaleTo reach x, y, z after delay plus time,
// then send onComplete; shakes and punches swing about where they began and end there. Ease types
// are taken and ignored (linear): nothing is drawn.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, pingPong }
	public enum EaseType { easeInOutCubic, easeOutElastic }

	string kind;
	Hashtable args;
	float elapsed;
	bool begun;
	Vector3 from, to, swing;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void RotateTo(GameObject target, Hashtable args) => Add(target, "rotate", args);
	public static void ScaleTo(GameObject target, Hashtable args) => Add(target, "scale", args);
	public static void ShakePosition(GameObject target, Hashtable args) => Add(target, "shake", args);
	public static void PunchPosition(GameObject target, Hashtable args) => Add(target, "shake", args);
	public static void PunchScale(GameObject target, Hashtable args) => Add(target, "punch", args);

	static void Add(GameObject target, string kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
	}

	float Get(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

	Vector3 Current
	{
		get => kind == "rotate" ? transform.eulerAngles : kind == "shake" ? transform.position : transform.localScale;
		set
		{
			if (kind == "rotate")
				transform.eulerAngles = value;
			else if (kind == "shake")
				transform.position = value;
			else
				transform.localScale = value;
		}
	}

	void Update()
	{
		float delay = Get("delay", 0);
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		float done = Math.Min(1, (elapsed - delay) / Get("time", 1));
		if (kind == "rotate" || kind == "scale")
		{
			if (!begun)
			{
				from = Current;
				to = new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z));
				begun = true;
			}
			Current = from + (to - from) * done;
		}
		else
		{
			Vector3 next = new Vector3(Get("x", 0), Get("y", 0), Get("z", 0)) * (float)(Math.Sin(done * 6 * Math.PI) * (1 - done));
			Current += next - swing;
			swing = next;
		}
		if (done < 1)
			return;
		if (args["looptype"] is LoopType.pingPong)
		{
			(from, to) = (to, from);
			elapsed = delay;
			return;
		}
		gameObject.components.Remove(this);
		if (args["onComplete"] is string method)
			((GameObject)args["oncompletetarget"] ?? gameObject).SendMessage(method);
	}
}
