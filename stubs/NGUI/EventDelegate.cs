// Stand-in for NGUI's EventDelegate: a callback, or a target MonoBehaviour and a method name with parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// A call kept in a list such as UIButton.onClick. A callback whose target is a MonoBehaviour is kept,
/// as NGUI keeps it, as that target and its method name; two delegates are equal when they name the
/// same target and method, so Add does not list one twice.
/// </summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>One argument of a method called by name; value is passed on each call.</summary>
	[Serializable]
	public class Parameter
	{
		public object value;
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Parameter[] mParameters;
	Callback mCachedCallback;
	MethodInfo mMethod;
	bool mRawDelegate;
	bool mCached;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		Set(call);
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public string methodName { get { return mMethodName; } }

	/// <summary>One Parameter per argument of the named method, to be filled before the call.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (!mCached)
			{
				Cache();
			}
			return mParameters;
		}
	}

	void Set(Callback call)
	{
		if (call == null)
		{
			return;
		}
		mTarget = call.Target as MonoBehaviour;
		if (mTarget == null)
		{
			mRawDelegate = true;
			mCachedCallback = call;
			mCached = true;
		}
		else
		{
			mMethodName = call.Method.Name;
		}
	}

	/// <summary>Finds the named method on the target's type (or a base type), as NGUI does by reflection.</summary>
	void Cache()
	{
		mCached = true;
		if (mRawDelegate || mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			return;
		}
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name == mMethodName)
				{
					mMethod = m;
					break;
				}
			}
		}
		if (mMethod == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return;
		}
		ParameterInfo[] info = mMethod.GetParameters();
		mParameters = new Parameter[info.Length];
		for (int i = 0; i < info.Length; ++i)
		{
			mParameters[i] = new Parameter();
		}
	}

	/// <summary>Calls the callback, or the named method with the parameters' values.</summary>
	public bool Execute()
	{
		if (!mCached)
		{
			Cache();
		}
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		if (mMethod == null)
		{
			return false;
		}
		object[] args = null;
		if (mParameters.Length > 0)
		{
			args = new object[mParameters.Length];
			for (int i = 0; i < args.Length; ++i)
			{
				args[i] = mParameters[i].value;
			}
		}
		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException ex)
		{
			ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj is Callback callback)
		{
			if (callback.Equals(mCachedCallback))
			{
				return true;
			}
			MonoBehaviour mb = callback.Target as MonoBehaviour;
			return mb != null && mTarget == mb && string.Equals(mMethodName, callback.Method.Name);
		}
		if (obj is EventDelegate del)
		{
			if (mRawDelegate || del.mRawDelegate)
			{
				return mCachedCallback != null && mCachedCallback.Equals(del.mCachedCallback);
			}
			return mTarget == del.mTarget && string.Equals(mMethodName, del.mMethodName);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return mMethodName != null ? mMethodName.GetHashCode() : 0;
	}

	/// <summary>Executes every delegate of the list; a handler may change the list while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count;)
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count)
				{
					break;
				}
				if (list[i] != del)
				{
					continue;
				}
			}
			++i;
		}
	}

	/// <summary>Adds the callback unless an equal delegate is already listed.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		foreach (EventDelegate del in list)
		{
			if (del != null && del.Equals(callback))
			{
				return del;
			}
		}
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	/// <summary>Adds a copy of the delegate (sharing its parameters) unless an equal one is already listed.</summary>
	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (ev == null || list == null)
		{
			return;
		}
		if (ev.mRawDelegate || ev.mTarget == null || string.IsNullOrEmpty(ev.mMethodName))
		{
			Add(list, ev.mCachedCallback);
			return;
		}
		foreach (EventDelegate del in list)
		{
			if (del != null && del.Equals(ev))
			{
				return;
			}
		}
		EventDelegate copy = new EventDelegate(ev.mTarget, ev.mMethodName);
		if (ev.mParameters != null && ev.mParameters.Length > 0)
		{
			copy.Cache();
			copy.mParameters = (Parameter[])ev.mParameters.Clone();
		}
		list.Add(copy);
	}

	/// <summary>Removes the first listed delegate equal to ev.</summary>
	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null)
		{
			return false;
		}
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.Equals(ev))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
