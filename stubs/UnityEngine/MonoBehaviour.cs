// Stand-in for Unity's MonoBehaviour: coroutines and Invoke, run by PlayerLoop on game time.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of the game's scripts; PlayerLoop calls their Awake/OnEnable/Start/Update/... by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _onEnabled;
		internal bool _started;

		/// <summary>Runs the coroutine to its first yield now, then on later frames as its yields say.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return PlayerLoop.StartCoroutine(this, routine, null);
		}

		/// <summary>Starts the coroutine method of that name; only such coroutines can be stopped by name.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, value == null ? null : new object[] { value });
			return PlayerLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			PlayerLoop.StopCoroutines(this, c => c._routine == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			PlayerLoop.StopCoroutines(this, c => c == routine);
		}

		public void StopCoroutine(string methodName)
		{
			PlayerLoop.StopCoroutines(this, c => c._methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			PlayerLoop.StopCoroutines(this, c => true);
		}

		/// <summary>Calls the method of that name after time seconds of game time.</summary>
		public void Invoke(string methodName, float time)
		{
			PlayerLoop.Invoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			PlayerLoop.Invoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			PlayerLoop.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			PlayerLoop.CancelInvoke(this, methodName);
		}
	}

	/// <summary>Base of what a coroutine may yield.</summary>
	public class YieldInstruction
	{
	}

	/// <summary>Waits that many seconds of (scaled) game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal string _methodName;
		internal object _wait;
		internal float _waitUntil;
		internal int _lastFrame;
		internal bool _done;
	}

	/// <summary>A scene loading in the background; see Application.LoadLevelAsync.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal string _scene;
		internal int _frames;
		internal bool _loaded;

		public bool allowSceneActivation = true;

		public bool isDone { get { return _loaded; } }

		/// <summary>Climbs to 0.9 over a few frames, and to 1 once the scene is activated.</summary>
		public float progress { get { return _loaded ? 1f : Math.Min(0.9f, _frames * 0.3f); } }
	}
}
