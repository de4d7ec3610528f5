// Stand-in for the iTween plug-in: no animation, the end value is applied at once.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
	public enum EaseType { spring, linear }

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		// Only the scale key is read; real iTween also accepts x, y and z.
		if (args.ContainsKey("scale")) target.transform.localScale = (Vector3)args["scale"];
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		SpriteRenderer sr = target.GetComponent<SpriteRenderer>();
		if (sr == null || !args.ContainsKey("alpha")) return;
		Color c = sr.color;
		c.a = Convert.ToSingle(args["alpha"]);
		sr.color = c;
	}
}
