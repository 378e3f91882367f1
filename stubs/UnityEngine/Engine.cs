// Stand-in for the game engine (Unity 3 API), not the engine itself: the frame loop that a host
// drives (Engine, the stand-in's own), Time, Application.LoadLevel, PlayerPrefs in a plain text
// file and Debug on standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>
	/// The loop: each frame Start for the scripts that run and have not started, then FixedUpdate
	/// and the bodies' motion (not at timeScale 0), then Update; destroyed objects go and a level
	/// asked for loads at the end of the frame.
	/// </summary>
	public static class Engine
	{
		public static float step = 0.02f;
		/// <summary>The host builds the named level here.</summary>
		public static Action<string> buildLevel;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static string levelToLoad;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static IList<GameObject> Objects { get { return objects.AsReadOnly(); } }

		/// <summary>No objects, time running, the same random draws.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				Remove(go);
			}
			toDestroy.Clear();
			levelToLoad = null;
			Time.timeScale = 1;
			Random.generator = new System.Random(0);
		}

		public static void Frame()
		{
			Time.deltaTime = step * Time.timeScale;
			List<MonoBehaviour> waiting;
			while ((waiting = Running().Where(b => !b.started).ToList()).Count > 0)
			{
				foreach (MonoBehaviour b in waiting)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			if (Time.timeScale > 0)
			{
				RunEach("FixedUpdate");
				foreach (Rigidbody body in components.OfType<Rigidbody>().Where(r => r.gameObject.active).ToArray())
				{
					body.Move();
				}
			}
			RunEach("Update");
			foreach (Object o in toDestroy.ToArray())
			{
				if (o is GameObject)
					Remove((GameObject)o);
				else
					RemoveComponent((Component)o);
			}
			toDestroy.Clear();
			if (levelToLoad != null)
			{
				string level = levelToLoad;
				levelToLoad = null;
				foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
				{
					Remove(go);
				}
				Application.loadedLevelName = level;
				if (buildLevel != null)
					buildLevel(level);
			}
		}

		static MonoBehaviour[] Running()
		{
			return components.OfType<MonoBehaviour>().Where(b => b.enabled && b.gameObject.active).ToArray();
		}

		// A script switched off or removed earlier in the same pass is not called.
		static void RunEach(string method)
		{
			foreach (MonoBehaviour b in Running())
			{
				if (b.started && b.enabled && b.gameObject.active && !b.destroyed)
					Call(b, method);
			}
		}

		static void Remove(GameObject go)
		{
			foreach (Transform child in go.transform)
			{
				Remove(child.gameObject);
			}
			if (go.transform.parent != null)
				go.transform.parent = null;
			foreach (Component c in go.components.ToArray())
			{
				RemoveComponent(c);
			}
			objects.Remove(go);
			go.destroyed = true;
		}

		static void RemoveComponent(Component c)
		{
			components.Remove(c);
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		internal static void Added(Component c)
		{
			components.Add(c);
			if (c is MonoBehaviour)
				Call(c, "Awake");
		}

		internal static void Call(Component c, string method)
		{
			MethodInfo m = FindMethod(c.GetType(), method);
			if (m != null && m.GetParameters().Length == 0)
				Invoke(m, c, null);
		}

		internal static void Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>The named instance method with at most one parameter, private ones and inherited ones too.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[key] = found;
			}
			return found;
		}

		internal static Type TypeByName(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType("UnityEngine." + name) ?? a.GetType(name);
				if (t != null)
					return t;
			}
			throw new ArgumentException("No component type " + name);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>The step times timeScale.</summary>
		public static float deltaTime { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.levelToLoad = name;
		}
	}

	/// <summary>Kept in a plain text file, a key and its value on each line, so the next run reads them.</summary>
	public static class PlayerPrefs
	{
		static string path = "playerprefs.txt";
		static Dictionary<string, string> values;

		/// <summary>The stand-in's own: which file holds them.</summary>
		public static string FilePath
		{
			get { return path; }
			set { path = value; values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			File.WriteAllLines(path, Values.Select(kv => kv.Key + "\t" + kv.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
