// Stand-in for iTween: tweens driven by a Hashtable of arguments, run over game time, with callbacks by method name.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One tween, a component on the object it moves. It waits delay seconds, runs time seconds of game time
/// (Time.deltaTime), calls onupdate each frame (for ValueTo with the current value) and, at the end,
/// oncomplete with oncompleteparams; each callback is a method name sent to its "...target" object
/// (default: the tweened object). Argument names match whatever their case.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeOutExpo,
		linear,
		easeInOutBounce,
	}

	public enum LoopType
	{
		none,
	}

	static readonly System.Random shakeRandom = new System.Random(0);

	Hashtable args;
	string type;
	string method;
	string tweenName;
	float time;
	float delay;
	float waited;
	float runningTime;
	float percentage;
	EaseType easeType;
	bool isLocal;
	bool isRunning;
	bool isPaused;
	bool isDone;
	Vector3 start;
	Vector3 end;
	float value;

	/// <summary>A Hashtable from name, value, name, value...</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move", "to");
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, "move", "by");
	}

	/// <summary>Puts the object at the given position at once and moves it back to where it was.</summary>
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Vector3 from = local ? target.transform.localPosition : target.transform.position;
		Vector3 back = from;
		if (args["position"] is Vector3)
		{
			from = (Vector3)args["position"];
		}
		else
		{
			from = Axes(args, from);
		}
		if (local)
		{
			target.transform.localPosition = from;
		}
		else
		{
			target.transform.position = from;
		}
		args["position"] = back;
		Launch(target, args, "move", "to");
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale", "to");
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate", "to");
	}

	/// <summary>Turns by amount (in whole turns) over time seconds.</summary>
	public static void RotateBy(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), "rotate", "by");
	}

	/// <summary>Runs a number from "from" to "to" and sends it to onupdate each frame.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "value", "float");
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, "shake", "position");
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), "punch", "scale");
	}

	/// <summary>Stops every tween on the object; no oncomplete is called.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween item in On(target))
		{
			item.Dispose();
		}
	}

	/// <summary>Stops the tweens whose type and method (e.g. "moveto", "value") begin with type.</summary>
	public static void Stop(GameObject target, string type)
	{
		type = type.ToLowerInvariant();
		foreach (iTween item in On(target))
		{
			if ((item.type + item.method).StartsWith(type, StringComparison.Ordinal))
			{
				item.Dispose();
			}
		}
	}

	/// <summary>Stops the tweens given that "name".</summary>
	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween item in On(target))
		{
			if (item.tweenName == name)
			{
				item.Dispose();
			}
		}
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween item in On(target))
		{
			item.isPaused = true;
			item.enabled = false;
		}
	}

	public static void Pause(GameObject target, bool includechildren)
	{
		Pause(target);
		if (includechildren)
		{
			foreach (Transform child in target.transform)
			{
				Pause(child.gameObject, true);
			}
		}
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween item in On(target))
		{
			item.isPaused = false;
			item.enabled = true;
		}
	}

	/// <summary>The tweens on the object itself.</summary>
	static iTween[] On(GameObject target)
	{
		return Array.FindAll(target.GetComponentsInChildren<iTween>(true), item => item.gameObject == target);
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = CleanArgs(args);
		tween.type = type;
		tween.method = method;
		tween.tweenName = tween.args["name"] as string;
		tween.time = tween.args.Contains("time") ? (float)tween.args["time"] : 1f;
		tween.delay = tween.args.Contains("delay") ? (float)tween.args["delay"] : 0f;
		tween.isLocal = tween.args.Contains("islocal") && (bool)tween.args["islocal"];
		tween.easeType = EaseType.easeOutExpo;
		object ease = tween.args["easetype"];
		if (ease is EaseType)
		{
			tween.easeType = (EaseType)ease;
		}
		else if (ease is string && !Enum.TryParse((string)ease, true, out tween.easeType))
		{
			tween.easeType = EaseType.easeOutExpo;
		}
	}

	/// <summary>Names in lower case, int and double values as float, as iTween keeps them.</summary>
	static Hashtable CleanArgs(Hashtable args)
	{
		Hashtable clean = new Hashtable(args.Count);
		foreach (DictionaryEntry item in args)
		{
			object v = item.Value;
			if (v is int || v is double)
			{
				v = Convert.ToSingle(v);
			}
			clean[item.Key.ToString().ToLowerInvariant()] = v;
		}
		return clean;
	}

	/// <summary>The vector with the axes that "x", "y" and "z" give replaced.</summary>
	static Vector3 Axes(Hashtable args, Vector3 v)
	{
		if (args.Contains("x"))
		{
			v.x = (float)args["x"];
		}
		if (args.Contains("y"))
		{
			v.y = (float)args["y"];
		}
		if (args.Contains("z"))
		{
			v.z = (float)args["z"];
		}
		return v;
	}

	void Update()
	{
		if (isDone || isPaused)
		{
			return;
		}
		if (!isRunning)
		{
			if (waited < delay)
			{
				waited += Time.deltaTime;
				return;
			}
			TweenStart();
			if (isDone)
			{
				return;
			}
		}
		if (percentage < 1f)
		{
			Apply();
			CallBack("onupdate");
			runningTime += Time.deltaTime;
			percentage = time > 0f ? runningTime / time : 1f;
		}
		else
		{
			TweenComplete();
		}
	}

	void TweenStart()
	{
		if (type != "value")
		{
			ConflictCheck();
			if (isDone)
			{
				return;
			}
		}
		Transform t = transform;
		switch (type)
		{
			case "move":
				start = isLocal ? t.localPosition : t.position;
				if (method == "by")
				{
					end = start + (args["amount"] is Vector3 ? (Vector3)args["amount"] : Axes(args, Vector3.zero));
				}
				else
				{
					end = args["position"] is Vector3 ? (Vector3)args["position"] : Axes(args, start);
				}
				break;
			case "scale":
				start = t.localScale;
				end = args["scale"] is Vector3 ? (Vector3)args["scale"] : Axes(args, start);
				break;
			case "rotate":
				start = isLocal || method == "by" ? t.localEulerAngles : t.eulerAngles;
				if (method == "by")
				{
					end = start + (Vector3)args["amount"] * 360f;
				}
				else
				{
					end = args["rotation"] is Vector3 ? (Vector3)args["rotation"] : Axes(args, start);
					end = new Vector3(Nearest(start.x, end.x), Nearest(start.y, end.y), Nearest(start.z, end.z));
				}
				break;
			case "value":
				start = new Vector3(Convert.ToSingle(args["from"]), 0f, 0f);
				end = new Vector3(Convert.ToSingle(args["to"]), 0f, 0f);
				break;
			case "shake":
				start = isLocal ? t.localPosition : t.position;
				end = args["amount"] is Vector3 ? (Vector3)args["amount"] : Axes(args, Vector3.zero);
				break;
			case "punch":
				start = t.localScale;
				end = (Vector3)args["amount"];
				break;
		}
		isRunning = true;
	}

	/// <summary>A newer tween of the same kind on the object ends the older one, unless both are the same.</summary>
	void ConflictCheck()
	{
		foreach (iTween item in On(gameObject))
		{
			if (item == this || !item.isRunning || item.isDone || item.type != type)
			{
				continue;
			}
			if (item.method != method)
			{
				return;
			}
			if (SameArgs(item.args, args))
			{
				Dispose();
				return;
			}
			item.Dispose();
		}
	}

	static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
		{
			return false;
		}
		foreach (DictionaryEntry e in b)
		{
			if (!a.Contains(e.Key) || !Equals(a[e.Key], e.Value))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>The angle equal to to (mod 360) nearest to from, so a turn takes the short way.</summary>
	static float Nearest(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f)
		{
			d -= 360f;
		}
		else if (d < -180f)
		{
			d += 360f;
		}
		return from + d;
	}

	void Apply()
	{
		float e = percentage < 1f ? Ease(percentage) : 1f;
		Transform t = transform;
		Vector3 v = start + (end - start) * e;
		switch (type)
		{
			case "move":
				if (isLocal)
				{
					t.localPosition = v;
				}
				else
				{
					t.position = v;
				}
				break;
			case "scale":
				t.localScale = v;
				break;
			case "rotate":
				if (isLocal || method == "by")
				{
					t.localEulerAngles = v;
				}
				else
				{
					t.eulerAngles = v;
				}
				break;
			case "value":
				value = v.x;
				break;
			case "shake":
				float left = 1f - percentage;
				Vector3 offset = new Vector3(Shake(end.x * left), Shake(end.y * left), Shake(end.z * left));
				if (isLocal)
				{
					t.localPosition = start + offset;
				}
				else
				{
					t.position = start + offset;
				}
				break;
			case "punch":
				t.localScale = start + end * Punch(percentage);
				break;
		}
	}

	static float Shake(float amount)
	{
		return amount * (float)(shakeRandom.NextDouble() * 2.0 - 1.0);
	}

	/// <summary>A decaying swing that is 0 at the start and at the end.</summary>
	static float Punch(float p)
	{
		if (p <= 0f || p >= 1f)
		{
			return 0f;
		}
		return (float)(Math.Pow(2.0, -10.0 * p) * Math.Sin(p * 2.0 * Math.PI / 0.3));
	}

	void TweenComplete()
	{
		isRunning = false;
		percentage = 1f;
		Apply();
		if (type == "value")
		{
			CallBack("onupdate");
		}
		Dispose();
		CallBack("oncomplete");
	}

	void Dispose()
	{
		if (isDone)
		{
			return;
		}
		isDone = true;
		Destroy(this);
	}

	/// <summary>Sends the method named by args[name] to args[name + "target"] (default: this object).</summary>
	void CallBack(string name)
	{
		string methodName = args[name] as string;
		if (string.IsNullOrEmpty(methodName))
		{
			return;
		}
		GameObject target = args.Contains(name + "target") ? args[name + "target"] as GameObject : gameObject;
		if (target == null)
		{
			return;
		}
		object param = type == "value" && name == "onupdate" ? value : args[name + "params"];
		target.SendMessage(methodName, param);
	}

	/// <summary>The eased fraction of the way at p (0 to 1).</summary>
	float Ease(float p)
	{
		switch (easeType)
		{
			case EaseType.linear:
				return p;
			case EaseType.easeInQuad:
				return p * p;
			case EaseType.easeOutQuad:
				return -p * (p - 2f);
			case EaseType.easeInOutQuad:
				return p < 0.5f ? 2f * p * p : -2f * p * p + 4f * p - 1f;
			case EaseType.easeInOutBounce:
				return p < 0.5f ? (1f - Bounce(1f - p * 2f)) * 0.5f : Bounce(p * 2f - 1f) * 0.5f + 0.5f;
			default:
				return 1f - (float)Math.Pow(2.0, -10.0 * p);
		}
	}

	static float Bounce(float p)
	{
		if (p < 1f / 2.75f)
		{
			return 7.5625f * p * p;
		}
		if (p < 2f / 2.75f)
		{
			p -= 1.5f / 2.75f;
			return 7.5625f * p * p + 0.75f;
		}
		if (p < 2.5f / 2.75f)
		{
			p -= 2.25f / 2.75f;
			return 7.5625f * p * p + 0.9375f;
		}
		p -= 2.625f / 2.75f;
		return 7.5625f * p * p + 0.984375f;
	}
}
