using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: does the engine's part and no more. Builds the scene, runs frames in real time, turns
/// keys into button presses, and quits at end of input.
/// </summary>
public static class Program
{
	private const double FrameSeconds = 1.0 / 60.0;
	// A terminal reports no key release, so a sign's button is held this long.
	private const double HoldSeconds = 0.2;

	// Characters of redirected input, -1 at its end.
	private static readonly ConcurrentQueue<int> _input = new ConcurrentQueue<int>();

	public static void Main()
	{
		Console.WriteLine("Keys: Enter starts, r / p / s play Rock / Paper / Scissors, end of input (Ctrl+D) quits.");
		SceneBuilder.Build();
		EngineHost.StartScene();

		bool terminal = !Console.IsInputRedirected;
		if (!terminal)
		{
			new Thread(() =>
			{
				int c;
				do { c = Console.In.Read(); _input.Enqueue(c); } while (c != -1);
			}) { IsBackground = true }.Start();
		}

		var releaseTimes = new Dictionary<string, double>();
		var clock = Stopwatch.StartNew();
		double last = 0;
		bool quit = false;
		while (!quit)
		{
			double now = clock.Elapsed.TotalSeconds;
			foreach (var button in new List<string>(releaseTimes.Keys))
			{
				if (releaseTimes[button] <= now)
				{
					EngineHost.ReleaseButton(button);
					releaseTimes.Remove(button);
				}
			}

			int key;
			while (!quit && (key = NextKey(terminal)) != -2)
			{
				quit = key == -1;
				string button = ButtonFor(key);
				if (button != null)
				{
					EngineHost.PressButton(button);
					// Submit goes up on the next frame.
					releaseTimes[button] = button == "Submit" ? now : now + HoldSeconds;
				}
			}

			EngineHost.Step((float)(now - last));
			last = now;
			double rest = now + FrameSeconds - clock.Elapsed.TotalSeconds;
			if (rest > 0)
			{
				Thread.Sleep(TimeSpan.FromSeconds(rest));
			}
		}
	}

	/// <summary>The next key typed, -1 at end of input, -2 when none is waiting.</summary>
	private static int NextKey(bool terminal)
	{
		if (!terminal)
		{
			return _input.TryDequeue(out int c) ? c : -2;
		}
		if (!Console.KeyAvailable)
		{
			return -2;
		}
		ConsoleKeyInfo info = Console.ReadKey(true);
		bool ctrlD = info.Key == ConsoleKey.D && (info.Modifiers & ConsoleModifiers.Control) != 0;
		return ctrlD ? -1 : info.KeyChar;
	}

	private static string ButtonFor(int key)
	{
		switch (key)
		{
			case 'r': return "Rock";
			case 'p': return "Paper";
			case 's': return "Scissors";
			case '\r':
			case '\n': return "Submit";
			default: return null;
		}
	}
}
