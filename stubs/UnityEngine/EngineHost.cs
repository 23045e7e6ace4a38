// A stand-in for the Unity engine: the host's side of it, which the engine's player loop and
// editor would do. The start (example/) and the tests build the scene with it and drive its frames.
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Where the screen's lines go: one for each change a player would see or hear.</summary>
		public static TextWriter Screen = System.Console.Out;

		/// <summary>Empties the scene, the prefabs, the input and the clock; the scene is not started.</summary>
		public static void Reset() { Scene.Reset(); }

		/// <summary>Takes root and its hierarchy out of the scene as an asset that Resources.Load finds under path.</summary>
		public static void RegisterPrefab(string path, GameObject root) { Scene.RegisterPrefab(path, root); }

		/// <summary>Awake of every component in the scene; Starts run before the first Update.</summary>
		public static void StartScene() { Scene.StartScene(); }

		/// <summary>Runs one frame with the given delta time.</summary>
		public static void Step(float deltaTime) { Scene.Step(deltaTime); }

		public static void PressButton(string name) { Input.Press(name); }
		public static void ReleaseButton(string name) { Input.Release(name); }
	}
}
