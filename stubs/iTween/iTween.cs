// Stand-in for the iTween tweening library: MoveBy and RotateBy, which tween a transform by an amount
// over a time, after a delay, with an ease type and a loop type (none, loop or pingPong).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 amount, applied;
	bool rotate, reverse;
	float time = 1f, delay, wait, running;
	string easeType = "easeOutExpo", loopType = "none";

	// Keys are matched without regard to case, as "easeType" and "easetype" both work in the library.
	public static Hashtable Hash (params object[] args)
	{
		var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveBy (GameObject target, Hashtable args) { Launch(target, args, false); }

	// The amount is in full turns.
	public static void RotateBy (GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch (GameObject target, Hashtable args, bool rotate)
	{
		iTween t = target.AddComponent<iTween>();
		t.rotate = rotate;
		t.amount = args.Contains("amount") ? (Vector3)args["amount"] : new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
		if (rotate) t.amount = t.amount * 360f;
		t.time = Number(args, "time", 1f);
		t.delay = t.wait = Number(args, "delay", 0f);
		if (args.Contains("easetype")) t.easeType = args["easetype"].ToString();
		if (args.Contains("looptype")) t.loopType = args["looptype"].ToString();
	}

	static float Number (Hashtable args, string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Update ()
	{
		if (wait > 0f)
		{
			wait -= Time.deltaTime;
			return;
		}
		running += Time.deltaTime;
		if (running < time)
		{
			float p = running / time;
			Apply(Ease(reverse ? 1f - p : p));
			return;
		}
		Apply(reverse ? 0f : 1f);
		running = 0f;
		wait = delay;
		if (loopType == "loop") Apply(0f);
		else if (loopType == "pingPong") reverse = !reverse;
		else Destroy(this);
	}

	// Moves or turns the transform so that the part of the amount done is the given fraction.
	void Apply (float fraction)
	{
		Vector3 step = amount * fraction - applied;
		applied = applied + step;
		if (rotate) transform.Rotate(step);
		else transform.Translate(step);
	}

	// The ease curves (Robert Penner's equations), from 0 at 0 to 1 at 1.
	float Ease (float t)
	{
		switch (easeType)
		{
			case "easeOutExpo":
				return 1f - MathF.Pow(2f, -10f * t);
			case "easeInOutExpo":
				t *= 2f;
				if (t < 1f) return 0.5f * MathF.Pow(2f, 10f * (t - 1f));
				return 0.5f * (2f - MathF.Pow(2f, -10f * (t - 1f)));
			case "easeInOutBack":
				const float s = 1.70158f * 1.525f;
				t *= 2f;
				if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			default:
				throw new NotSupportedException("ease type " + easeType);
		}
	}
}
