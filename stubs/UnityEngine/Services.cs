// A stand-in for the Unity engine: coroutine instructions, time, input, random numbers and
// resources, driven by the host (EngineHost).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool Done;
	}

	/// <summary>Waits in scaled time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	/// <summary>Waits until the next frame.</summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }

		internal static double Now;

		internal static void Advance(float delta)
		{
			deltaTime = unscaledDeltaTime = delta;
			Now += delta;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = 0;
			Now = 0;
		}
	}

	public static class Input
	{
		private static readonly HashSet<string> _held = new HashSet<string>();
		private static readonly HashSet<string> _pressed = new HashSet<string>();
		private static readonly HashSet<string> _down = new HashSet<string>();

		/// <summary>True in the frame that the button went down.</summary>
		public static bool GetButtonDown(string buttonName) { return _down.Contains(buttonName); }

		/// <summary>True while the button is held.</summary>
		public static bool GetButton(string buttonName) { return _held.Contains(buttonName); }

		internal static void Press(string buttonName)
		{
			if (_held.Add(buttonName)) _pressed.Add(buttonName);
		}

		internal static void Release(string buttonName) { _held.Remove(buttonName); }

		internal static void BeginFrame()
		{
			_down.Clear();
			_down.UnionWith(_pressed);
			_pressed.Clear();
		}

		internal static void Reset()
		{
			_held.Clear();
			_pressed.Clear();
			_down.Clear();
		}
	}

	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

		/// <summary>The max is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }

		/// <summary>The max is included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(_random.Next() / (double)(int.MaxValue - 1));
		}
	}

	public static class Resources
	{
		/// <summary>
		/// A TextAsset from Resources/&lt;path&gt;.* beside the program, or a prefab that the host
		/// registered under path (a GameObject, or its component T); null when there is none.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset))
			{
				string dir = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				if (!Directory.Exists(dir)) return null;
				foreach (var file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				{
					return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
				return null;
			}
			var prefab = Scene.Prefab(path);
			if (prefab == null || typeof(T) == typeof(GameObject)) return prefab as T;
			return prefab.GetComponent(typeof(T)) as T;
		}
	}
}
