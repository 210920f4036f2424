// Stand-in for Unity's static services and assets: Time, Application, PlayerPrefs, SystemInfo, Resources, Input, Physics, Screen, Debug, WWW, TextAsset and the inert art assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	/// <summary>Game time, advanced by PlayerLoop a fixed step per frame (not wall time).</summary>
	public class Time
	{
		internal static float _time;
		internal static float _unscaledTime;
		internal static float _timeScale = 1f;

		public Time()
		{
		}

		public static float time { get { return _time; } }
		public static float deltaTime { get { return PlayerLoop.FrameTime * _timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get { return PlayerLoop.FrameTime; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float realtimeSinceStartup { get { return _unscaledTime; } }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = Math.Max(0f, value); }
		}
	}

	/// <summary>The player: scenes by name or build index, the data folder, quitting.</summary>
	public class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isPlaying { get { return true; } }

		/// <summary>The data folder given to the player (PlayerLoop.SetDataFolder).</summary>
		public static string persistentDataPath { get { return PlayerLoop.DataFolder; } }

		public static string loadedLevelName { get { return PlayerLoop.SceneName; } }

		/// <summary>Loads the scene at the end of this frame.</summary>
		public static void LoadLevel(int index)
		{
			PlayerLoop.QueueLoad(PlayerLoop.SceneAt(index))._frames = 3;
		}

		public static void LoadLevel(string name)
		{
			PlayerLoop.QueueLoad(name)._frames = 3;
		}

		/// <summary>Loads the scene over a few frames; it is activated once progress is 0.9 and allowSceneActivation is set.</summary>
		public static AsyncOperation LoadLevelAsync(int index)
		{
			return PlayerLoop.QueueLoad(PlayerLoop.SceneAt(index));
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return PlayerLoop.QueueLoad(name);
		}

		public static void Quit()
		{
			PlayerLoop.Quit();
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}
	}

	/// <summary>Key/value settings kept in PlayerPrefs.txt in the data folder.</summary>
	public class PlayerPrefs
	{
		static Dictionary<string, string> _values;
		static string _file;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(PlayerLoop.DataFolder, "PlayerPrefs.txt");
				if (_values == null || _file != file)
				{
					_file = file;
					_values = new Dictionary<string, string>();
					if (File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
							}
						}
					}
				}
				return _values;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString());
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in Values)
			{
				sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
			}
			Directory.CreateDirectory(PlayerLoop.DataFolder);
			File.WriteAllText(_file, sb.ToString());
		}

		internal static void Forget()
		{
			_values = null;
		}
	}

	/// <summary>The device; its unique identifier is made once and kept in the data folder.</summary>
	public sealed class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Player"; } }

		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(PlayerLoop.DataFolder, "deviceUniqueIdentifier.txt");
				if (!File.Exists(file))
				{
					Directory.CreateDirectory(PlayerLoop.DataFolder);
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(file).Trim();
			}
		}
	}

	public sealed class Screen
	{
		public static int height { get { return 720; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>Console log (standard error), so the player's screen output stays clean.</summary>
	public class Debug
	{
		public static void Log(object message)
		{
			PlayerLoop.WriteLog("Log", message);
		}

		public static void LogWarning(object message)
		{
			PlayerLoop.WriteLog("Warning", message);
		}

		public static void LogError(object message)
		{
			PlayerLoop.WriteLog("Error", message);
		}

		public static void LogException(Exception exception)
		{
			PlayerLoop.WriteLog("Exception", exception);
		}
	}

	/// <summary>
	/// Assets under the Resources folder (src/Resources, copied beside the program): text files as TextAsset,
	/// layouts (.prefab) as GameObjects; everything else is a blank placeholder, never an error.
	/// </summary>
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
		static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv" };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			if (_cache.TryGetValue(key, out Object cached) && cached)
			{
				return cached;
			}
			Object asset = Find(path, type);
			if (asset != null)
			{
				_cache[key] = asset;
			}
			return asset;
		}

		static Object Find(string path, Type type)
		{
			string file = Path.Combine(PlayerLoop.ResourcesFolder, path);
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
			{
				return Layout.LoadPrefab(file + ".prefab");
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in TextExtensions)
				{
					if (File.Exists(file + ext))
					{
						return new TextAsset(File.ReadAllBytes(file + ext)) { name = name };
					}
				}
				if (type == typeof(TextAsset))
				{
					return null;
				}
			}
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				return new GameObject(name, true);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Find(path, typeof(GameObject)) as GameObject;
				return go != null ? go.GetComponent(type) : null;
			}
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			return blank;
		}

		internal static void Forget()
		{
			_cache.Clear();
		}
	}

	/// <summary>Pointer and keys, as the player's typed input (touch/release/key) sets them.</summary>
	public sealed class Input
	{
		public static bool multiTouchEnabled = true;

		public static Vector3 mousePosition { get { return PlayerLoop.PointerPosition; } }

		public static int touchCount { get { return PlayerLoop.PointerHeld ? 1 : 0; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && PlayerLoop.PointerHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && PlayerLoop.PointerDownFrame == PlayerLoop.Frame;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && PlayerLoop.PointerUpFrame == PlayerLoop.Frame;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return PlayerLoop.KeyFrame(key) == PlayerLoop.Frame;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return PlayerLoop.KeyFrame(key) + 1 == PlayerLoop.Frame;
		}
	}

	/// <summary>A raycast hits the object under the player's pointer (the last touch/release path).</summary>
	public class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			GameObject target = PlayerLoop.PointerTarget;
			if (target == null || !target.activeInHierarchy)
			{
				return false;
			}
			hitInfo.point = target.transform.position;
			hitInfo.collider = target.GetComponent<Collider>();
			return true;
		}
	}

	/// <summary>A text or binary file from Resources.</summary>
	public class TextAsset : Object
	{
		readonly byte[] _bytes;

		TextAsset() : this(new byte[0])
		{
		}

		internal TextAsset(byte[] bytes)
		{
			_bytes = bytes;
		}

		/// <summary>The bytes as UTF-8 (a byte-order mark is dropped).</summary>
		public string text { get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); } }
	}

	/// <summary>Inert placeholder.</summary>
	public class AudioClip : Object
	{
	}

	/// <summary>Inert placeholder.</summary>
	public class Sprite : Object
	{
	}

	/// <summary>Inert placeholder; Shader.Find answers a shader of that name.</summary>
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	/// <summary>Inert: holds its shader and colour.</summary>
	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		Material()
		{
		}
	}

	/// <summary>Form fields for a WWW POST.</summary>
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			_fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	/// <summary>
	/// A real HTTP GET (or form POST) with HttpClient, or a file:// read. It completes when made, so a coroutine
	/// yielding it goes on the next frame.
	/// </summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		byte[] _bytes = new byte[0];

		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); } }

		public WWW(string url) : this(url, (WWWForm)null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
					return;
				}
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null)
				{
					request.Content = new FormUrlEncodedContent(form._fields);
				}
				using (HttpResponseMessage response = Client.Send(request))
				{
					_bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public void Dispose()
		{
		}
	}

	/// <summary>Inert (Android only): answers blank objects and empty strings.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject()
		{
		}

		static T Blank<T>()
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
			{
				return (T)(object)new AndroidJavaObject();
			}
			return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Blank<T>();
		}

		public T GetStatic<T>(string fieldName)
		{
			return Blank<T>();
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Blank<T>();
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
