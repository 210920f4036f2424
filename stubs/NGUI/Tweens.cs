// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor): they run once over game time, then run onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from its start to its end over duration seconds after delay, on game time that, as
/// NGUI's default, ignores timeScale. At the end it disables itself and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public Method method = Method.Linear;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mWaited;
	float mFactor;

	/// <summary>Adds the listed delegate; it stays listed for later runs, as in NGUI.</summary>
	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWaited = 0f;
		}
		if (mWaited < delay)
		{
			mWaited += delta;
			return;
		}
		mFactor += duration > 0f ? delta / duration : 1f;
		if (duration > 0f && mFactor < 1f)
		{
			Sample(mFactor);
			return;
		}
		mFactor = 1f;
		Sample(1f);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	void Sample(float factor)
	{
		float val = factor;
		if (method == Method.EaseIn)
		{
			val = 1f - (float)Math.Sin(0.5 * Math.PI * (1f - factor));
		}
		else if (method == Method.EaseOut)
		{
			val = (float)Math.Sin(0.5 * Math.PI * factor);
		}
		else if (method == Method.EaseInOut)
		{
			val = factor - (float)(Math.Sin(factor * 2.0 * Math.PI) / (2.0 * Math.PI));
		}
		OnUpdate(val);
	}

	/// <summary>Applies the value at eased factor f, from 0 (start) to 1 (end).</summary>
	protected abstract void OnUpdate(float f);

	/// <summary>The tween of type T on go (added if missing), restarted with this duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}

	/// <summary>A zero duration applies the end value at once.</summary>
	protected void EndNowIfInstant()
	{
		if (duration <= 0f)
		{
			Sample(1f);
			enabled = false;
		}
	}
}

/// <summary>Tweens the local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f)
	{
		transform.localPosition = from * (1f - f) + to * f;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.EndNowIfInstant();
		return comp;
	}
}

/// <summary>Tweens the local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f)
	{
		transform.localScale = from * (1f - f) + to * f;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.EndNowIfInstant();
		return comp;
	}
}

/// <summary>Tweens the alpha of the widget or panel on the object (or below it).</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect rect
	{
		get { return GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>(); }
	}

	protected override void OnUpdate(float f)
	{
		UIRect r = rect;
		if (r != null)
		{
			r.alpha = Mathf.Lerp(from, to, f);
		}
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIRect r = comp.rect;
		comp.from = r != null ? r.alpha : 1f;
		comp.to = alpha;
		comp.EndNowIfInstant();
		return comp;
	}
}

/// <summary>Tweens the colour of the widget on the object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
		{
			w.color = Color.Lerp(from, to, f);
		}
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		comp.from = w != null ? w.color : Color.white;
		comp.to = color;
		comp.EndNowIfInstant();
		return comp;
	}
}
