// Stand-in for iTween (the tween library): a component that the frame loop drives, linear in time. Over
// "time" seconds it moves, scales or rotates its object, then sends "oncomplete" to it and goes.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutCirc, easeInOutExpo }

	string kind;
	Vector3 from, to;
	float time, elapsed;
	string oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	static void Launch(GameObject target, string kind, Vector3 from, Vector3 to, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.from = from;
		t.to = to;
		// Only time and oncomplete are read; easetype, delay and other keys are ignored, whereas
		// iTween itself honours them and eases, by default with easeOutExpo.
		t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.oncomplete = args["oncomplete"] as string;
		t.Apply(0);
	}

	/// <summary>Swells the scale by x and y and brings it back to where it was.</summary>
	public static void PunchScale(GameObject target, Hashtable args)
	{
		Vector3 amount = new Vector3(Convert.ToSingle(args["x"] ?? 0f), Convert.ToSingle(args["y"] ?? 0f), Convert.ToSingle(args["z"] ?? 0f));
		Launch(target, "punch", target.transform.localScale, amount, args);
	}

	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, "scale", (Vector3)args["scale"], target.transform.localScale, args); }

	public static void RotateFrom(GameObject target, Vector3 rotation, float time)
	{
		Launch(target, "rotate", rotation, target.transform.rotation.eulerAngles, Hash("time", time));
	}

	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, "move", (Vector3)args["position"], target.transform.position, args); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", target.transform.position, (Vector3)args["position"], args); }

	void Apply(float p)
	{
		switch (kind)
		{
			// One sine swell, where iTween's own punch shakes to and fro as it dies away.
			case "punch": transform.localScale = from + to * (p < 1 ? (float)Math.Sin(Math.PI * p) : 0); break;
			case "scale": transform.localScale = Vector3.Lerp(from, to, p); break;
			case "rotate": transform.rotation = Quaternion.Euler(Vector3.Lerp(from, to, p)); break;
			case "move": transform.position = Vector3.Lerp(from, to, p); break;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float p = Math.Min(1f, elapsed / time);
		Apply(p);
		if (p < 1) return;
		Destroy(this);
		if (oncomplete != null) gameObject.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
	}
}
