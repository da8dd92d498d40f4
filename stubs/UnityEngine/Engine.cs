// Stand-in for the Unity engine's runtime, not Unity: the frame loop that a host drives (Start, Update,
// coroutines, scene load), time, input, prefs, log, application, screen and audio listener.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		private class Routine
		{
			public MonoBehaviour owner;

			public IEnumerator body;

			public float resumeAt;
		}

		private static List<Routine> routines = new List<Routine>();

		private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		// Called by Application.LoadLevel with the scene's name: the host builds the scene's objects.
		public static Action<string> sceneLoader;

		// One frame of the given seconds, with the given key pressed during it.
		public static void Frame(float seconds, KeyCode key = KeyCode.None)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.keyDown = key;
			foreach (GameObject gameObject in GameObject.all.ToArray())
			{
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
				{
					if (behaviour && behaviour.enabled && gameObject.activeInHierarchy)
					{
						if (started.Add(behaviour))
						{
							Call(behaviour, "Start");
						}
						Call(behaviour, "Update");
					}
				}
			}
			foreach (Routine routine in routines.ToArray())
			{
				// Unity stops coroutines when their object is deactivated. This stub only drops
				// them when the owner is destroyed, so they keep running on an inactive object.
				if (!routine.owner || Time.time >= routine.resumeAt)
				{
					routines.Remove(routine);
					if (routine.owner)
					{
						Step(routine.owner, routine.body);
					}
				}
			}
			Input.keyDown = KeyCode.None;
		}

		// Runs a coroutine up to its next yield; an exception ends it and is printed, as in Unity.
		internal static void Step(MonoBehaviour owner, IEnumerator body)
		{
			try
			{
				if (body.MoveNext())
				{
					float wait = body.Current is WaitForSeconds w ? w.seconds : 0f;
					routines.Add(new Routine { owner = owner, body = body, resumeAt = Time.time + wait });
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		private static void Call(MonoBehaviour behaviour, string method)
		{
			try
			{
				behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Clear()
		{
			routines.Clear();
			started.Clear();
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float deltaTime;

		public static float time;

		public static float timeScale = 1f;
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		internal static KeyCode keyDown;

		public static bool GetKeyDown(KeyCode key) => key == keyDown;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int i ? i : 0;

		public static float GetFloat(string key) => values.TryGetValue(key, out object value) && value is float f ? f : 0f;

		public static void SetInt(string key, int value) => values[key] = value;

		public static void SetFloat(string key, float value) => values[key] = value;

		public static void SetString(string key, string value) => values[key] = value;

		public static void DeleteAll() => values.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message) => Console.WriteLine("Error: " + message);

		public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
	}

	public static class Application
	{
		public static string loadedLevelName;

		// Drops the scene's objects and coroutines, then lets the host's loader build the new one.
		public static void LoadLevel(string name)
		{
			foreach (GameObject gameObject in GameObject.all.ToArray())
			{
				if (gameObject)
				{
					Object.Destroy(gameObject);
				}
			}
			EngineLoop.Clear();
			loadedLevelName = name;
			Console.WriteLine("Scene loaded: " + name);
			EngineLoop.sceneLoader?.Invoke(name);
		}

		// Prints the address: nothing is opened here.
		public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
	}

	public static class Screen
	{
		/// <summary>
		/// A plain field in this stub, so NeverSleep changes nothing. In Unity it keeps the screen
		/// from dimming.
		/// </summary>
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	// No sound device here: pause is only remembered.
	public static class AudioListener
	{
		public static bool pause;
	}

	public sealed class HideInInspector : Attribute
	{
	}
}
