/*
 * Unit tests for the library and small game types: sign rules, the stage list, coroutine tweens
 * and sequences, a clamped int with change events, enum parsing, math and Unity extension helpers,
 * and sprite colour effects. Engine-backed tests reset EngineHost, put a MonoBehaviour on a new
 * GameObject after starting the scene, and advance time in fixed steps. Interpolated values can
 * then be checked at known fractions of their duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Staple;
using Staple.Effects;
using UnityEngine;
using Xunit;

public class LibraryTests
{
	/// <summary>
	/// Vectors match when their difference is shorter than 1e-4; floats below use a looser 1e-3.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + ", got " + actual);
	}

	static void Near(float expected, float actual)
	{
		Assert.True(Math.Abs(expected - actual) < 1e-3f, "expected " + expected + ", got " + actual);
	}

	/// <summary>
	/// The scene is started before the host object is created. Callers reset EngineHost first.
	/// </summary>
	static MonoBehaviour Host()
	{
		EngineHost.StartScene();
		return new GameObject("Host").AddComponent<MonoBehaviour>();
	}

	/// <summary>
	/// The default of 0.25 s makes four frames one second.
	/// </summary>
	static void Run(int frames, float deltaTime = 0.25f)
	{
		for (int i = 0; i < frames; i++) EngineHost.Step(deltaTime);
	}

	/// <summary>
	/// Counts once per resumption, forever, so only stopping its routine freezes the count.
	/// </summary>
	static IEnumerator Count(int[] counts, int i)
	{
		while (true)
		{
			counts[i]++;
			yield return null;
		}
	}

	/// <summary>
	/// Logs the name at once, then "end" one frame later.
	/// </summary>
	static IEnumerator Mark(List<string> log, string name)
	{
		log.Add(name);
		yield return null;
		log.Add(name + " end");
	}

	[Fact]
	public void RpsBeatsOnlyRockScissorsPaperRock()
	{
		// All nine sign pairs are checked, so ties and reversed pairs must not count as wins.
		var wins = new[] { (RPS.Rock, RPS.Scissors), (RPS.Scissors, RPS.Paper), (RPS.Paper, RPS.Rock) };
		foreach (RPS a in Enum.GetValues(typeof(RPS)))
		{
			foreach (RPS b in Enum.GetValues(typeof(RPS)))
			{
				Assert.True(wins.Contains((a, b)) == RPSUtils.Beats(a, b), a + " vs " + b);
			}
		}
		Assert.Equal(RPS.Paper, RPSUtils.GetBeater(RPS.Rock));
		Assert.Equal(RPS.Scissors, RPSUtils.GetBeater(RPS.Paper));
		Assert.Equal(RPS.Rock, RPSUtils.GetBeater(RPS.Scissors));
	}

	[Fact]
	public void CampaignListsEightVillainsInOrder()
	{
		var campaign = new Campaign();
		Assert.Equal(new[] { "Tim", "Baddie", "Hans", "Jim", "Rocky", "Freddy", "Barber", "Boss" },
			campaign.Stages.Select(s => s.VillainID));
		// Index 7 is the last stage. Indexes 8 and -1 fall outside the list, so CurrentStage gives
		// null.
		campaign.StageIndex = 7;
		Assert.Equal("Boss", campaign.CurrentStage.VillainID);
		campaign.StageIndex = 8;
		Assert.Null(campaign.CurrentStage);
		campaign.StageIndex = -1;
		Assert.Null(campaign.CurrentStage);
		campaign.StageIndex = 5;
		// Start and Stop both put the index back to 0, whatever it was.
		campaign.Start();
		Assert.Equal(0, campaign.StageIndex);
		Assert.True(campaign.Started);
		campaign.StageIndex = 3;
		campaign.Stop();
		Assert.Equal(0, campaign.StageIndex);
		Assert.False(campaign.Started);
	}

	[Fact]
	public void AutoTweensStartWhenRunAndEndOnTarget()
	{
		EngineHost.Reset();
		var b = Host();
		var t = b.transform;
		t.localPosition = new Vector3(9, 9, 0);
		// Created while the position is (9,9,0) and started from zero: the path runs from the
		// position at run time. Linear over 1 s: 0.3 s gives 0.3 × 4 = 1.2, and 0.9 s gives 3.6.
		var move = Auto.MoveTo(t, new Vector3(4, 0, 0), 1f, EaseType.Linear);
		t.localPosition = Vector3.zero;
		b.StartCoroutine(move);
		Run(1, 0.3f);
		Near(new Vector3(1.2f, 0, 0), t.localPosition);
		Run(2, 0.3f);
		Near(new Vector3(3.6f, 0, 0), t.localPosition);
		Run(1, 0.3f);
		// At 1.2 s, past the duration, the position is exactly the target.
		Assert.Equal(new Vector3(4, 0, 0), t.localPosition);

		b.StartCoroutine(Auto.ScaleTo(t, new Vector3(2, 2, 2), 1f, EaseType.BackOut));
		Run(2);
		// BackOut passes 2 at half time, then settles exactly on 2 at the end.
		Assert.True(t.localScale.x > 2.05f, "BackOut overshoots, got " + t.localScale);
		Run(2);
		Assert.Equal(new Vector3(2, 2, 2), t.localScale);

		float value = -1;
		b.StartCoroutine(Auto.Float(0, 10, 1f, v => value = v));
		// The first value is sent as soon as the coroutine starts, before any step. After 0.3 s it
		// is 3; after 1.2 s it ends on exactly 10.
		Assert.Equal(0f, value);
		Run(1, 0.3f);
		Near(3f, value);
		Run(3, 0.3f);
		Assert.Equal(10f, value);
	}

	[Fact]
	public void StopAllRoutinesStopsEveryRoutine()
	{
		EngineHost.Reset();
		var b = Host();
		var counts = new int[4];
		for (int i = 0; i < counts.Length; i++) b.StartRoutine(Count(counts, i));
		Run(1);
		// Each routine counted once on start and once on the one step.
		Assert.Equal(new[] { 2, 2, 2, 2 }, counts);
		b.StopAllRoutines();
		Run(3);
		Assert.Equal(new[] { 2, 2, 2, 2 }, counts);
	}

	[Fact]
	public void RoutineSequenceRunsStepsInOrderUntilStopped()
	{
		EngineHost.Reset();
		var b = Host();
		var log = new List<string>();
		var sequence = new RoutineSequence(b);
		// Steps may be plain actions or routines; Start runs "a" at once.
		sequence.Add(c => log.Add("a"));
		sequence.AddWait(1f);
		sequence.Add(c => Mark(log, "b"));
		sequence.Add(c => log.Add("c"));
		sequence.Start();
		Assert.Equal(new[] { "a" }, log);
		// Three steps make 0.75 s, still inside the one-second wait.
		Run(3);
		Assert.Equal(new[] { "a" }, log);
		Run(10);
		Assert.Equal(new[] { "a", "b", "b end", "c" }, log);

		log.Clear();
		var stopped = new RoutineSequence(b);
		stopped.Add(c => log.Add("x"));
		stopped.AddWait(0.5f);
		stopped.Add(c => log.Add("y"));
		stopped.Start();
		// Stopped 0.25 s into a 0.5 s wait, so "y" never runs.
		Run(1);
		stopped.Stop();
		Run(10);
		Assert.Equal(new[] { "x" }, log);

		var counts = new int[1];
		// A sequence built from a routine runs it on Start: one count then, one on the step, none
		// after Stop.
		var counting = new RoutineSequence(b, Count(counts, 0));
		counting.Start();
		Run(1);
		counting.Stop();
		Run(3);
		Assert.Equal(2, counts[0]);
	}

	[Fact]
	public void FractionIntClampsAndReportsOldValues()
	{
		var f = new FractionInt(3, 10);
		var events = new List<string>();
		// Each event gets the property name and the old value.
		f.PropertyChanged += (name, old) => events.Add(name + old);
		// Old values traced: 15 clamps to 10 (Value3), -3 to 0 (Value10), 0 again still raises
		// Value0, and 7 raises Value0. Lowering Max to 4 raises Max10 but leaves 7 unclamped, and
		// 7 counts as at max.
		f.Value = 15;
		Assert.Equal(10, f.Value);
		Assert.True(f.IsAtMax);
		f.Value = -3;
		Assert.Equal(0, f.Value);
		Assert.False(f.IsAtMax);
		f.Value = 0;
		f.Value = 7;
		f.Max = 4;
		Assert.Equal(7, f.Value);
		Assert.True(f.IsAtMax);
		int n = f;
		Assert.Equal(7, n);
		Assert.Equal(new[] { "Value3", "Value10", "Value0", "Value0", "Max10" }, events);
	}

	[Fact]
	public void EnumUtilsParsesNamesOnly()
	{
		// Blank space and case are ignored. Digits, empty strings, null and unknown names give
		// null, and a non-enum type throws.
		Assert.Equal(RPS.Paper, EnumUtils.Parse<RPS>(" paper "));
		Assert.Equal(RPS.Scissors, EnumUtils.Parse<RPS>("SCISSORS"));
		Assert.Null(EnumUtils.Parse<RPS>("Lizard"));
		Assert.Null(EnumUtils.Parse<RPS>("1"));
		Assert.Null(EnumUtils.Parse<RPS>(""));
		Assert.Null(EnumUtils.Parse<RPS>(null));
		Assert.Throws<ArgumentException>(() => EnumUtils.Parse<int>("Rock"));
	}

	[Fact]
	public void MathUtilsOddsAnglesCentroidAndProjectile()
	{
		// The mapping asserted here: 5 to 3, 7 to 7, and both 0 and 1 to -1.
		Assert.Equal(new[] { 3, 7, -1, -1 }, new[] { 5, 7, 0, 1 }.Select(MathUtils.IntToOdd));
		// Angles wrap into 0 to 360: -90 becomes 270, and 725 minus two turns is 5.
		Assert.Equal(270f, MathUtils.WrapAngle(-90));
		Assert.Equal(5f, MathUtils.WrapAngle(725));
		var square = new List<Vector3> { new Vector3(2, 4), new Vector3(6, 4), new Vector3(6, 8), new Vector3(2, 8) };
		Near(new Vector3(4, 6), MathUtils.FindPolygonCentroid(square));
		// At speed 10 and gravity 9.81 the reach on flat ground is about 10.2, so 100 away gives
		// null.
		Assert.Null(MathUtils.ProjectileDirection(10, 9.81f, Vector3.zero, new Vector3(100, 0)));
		Vector2 d = MathUtils.ProjectileDirection(10, 9.81f, Vector3.zero, new Vector3(5, 1)).Value;
		Near(1f, d.magnitude);
		// The time to cover x = 5 at speed 10·d.x, put into the height formula, must give the
		// target height 1.
		float time = 5 / (10 * d.x);
		Near(1f, 10 * d.y * time - 9.81f / 2 * time * time);
	}

	[Fact]
	public void MathExtensionsRoundSnapRotateClampAndRects()
	{
		// Each part rounds to the nearest whole number; 2.5 becomes 2.
		Assert.Equal(new Vector3(2, -2, 2), new Vector3(1.7f, -1.7f, 2.5f).RoundToInt());
		// Snaps to the longer axis, keeps an exact diagonal as a unit diagonal, and leaves zero as
		// zero. NormalizedDirection4 breaks a tie toward vertical and maps zero to up.
		Assert.Equal(new Vector2(1, 0), new Vector2(3, 1).NormalizedDirection());
		Assert.Equal(new Vector2(0, -1), new Vector2(1, -3).NormalizedDirection());
		Near(new Vector2(0.70710677f, 0.70710677f), Vector2.one.NormalizedDirection());
		Assert.Equal(Vector2.zero, Vector2.zero.NormalizedDirection());
		Assert.Equal(new Vector2(-1, 0), new Vector2(-3, 2).NormalizedDirection4());
		Assert.Equal(new Vector2(0, -1), new Vector2(2, -2).NormalizedDirection4());
		Assert.Equal(new Vector2(0, 1), Vector2.zero.NormalizedDirection4());
		Near(Vector2.up, Vector2.right.Rotate(90));
		Near(90f, Vector2.right.AngleTo(Vector2.up));
		Near(-90f, Vector2.up.AngleTo(Vector2.right));
		// Clamped to ±45 degrees. Euler angles read 0 to 360, so -45 reads as 315.
		Near(45f, Quaternion.Euler(0, 0, 90).ClampZAngle(-45, 45).eulerAngles.z);
		Near(315f, Quaternion.Euler(0, 0, -60).ClampZAngle(-45, 45).eulerAngles.z);
		Near(30f, Quaternion.Euler(0, 0, 30).ClampZAngle(-45, 45).eulerAngles.z);
		var rect = new Rect(10, 20, 4, 6);
		// In this Rect, top is the smaller y: TopRight is (10+4, 20), BottomLeft is (10, 20+6).
		Assert.Equal(new Vector2(14, 20), rect.Corner(BoxCorner.TopRight));
		Assert.Equal(new Vector2(10, 26), rect.Corner(BoxCorner.BottomLeft));
		Assert.Equal(new[] { new Vector2(10, 26), new Vector2(14, 26) }, rect.Side(BoxSide.Bottom));
		// The centre (12, 23) with y negated and z as given.
		Assert.Equal(new Vector3(12, -23, 5), rect.ToVector3Center(5));
	}

	[Fact]
	public void GameObjectExtensionsLayersCollidersTriggersAndChildren()
	{
		EngineHost.Reset();
		EngineHost.StartScene();
		LayerMask mask = (1 << 3) | (1 << 8);
		Assert.True(mask.Contains(3));
		Assert.False(mask.Contains(9));
		var go = new GameObject("Owner") { layer = 3 };
		Assert.True(go.IsInLayerMask(mask));
		go.layer = 4;
		Assert.False(go.IsInLayerMask(mask));

		go.transform.position = new Vector3(5, 0, 0);
		go.transform.localScale = new Vector3(2, 3, 1);
		go.transform.Flip2D();
		var box = go.AddComponent<BoxCollider2D>();
		box.offset = new Vector2(1, 0);
		box.size = new Vector2(2, 4);
		// Corners follow the flipped transform; flipping twice restores the original scale.
		Near(new Vector2(-1, 6), box.Corner(go.transform, BoxCorner.TopRight));
		Near(new Vector2(3, -6), box.Corner(go.transform, BoxCorner.BottomLeft));
		go.transform.Flip2D();
		Assert.Equal(new Vector3(2, 3, 1), go.transform.localScale);

		var plain = new GameObject("Plain");
		var top = plain.AddComponent<BoxCollider2D>();
		top.size = new Vector2(2, 1);
		var edge = plain.AddComponent<EdgeCollider2D>();
		edge.SetupPointsGivenBox(top, plain.transform, 0.1f);
		// Points lie along the top of the 2×1 box: y = 0.5 + 0.1, x = ±1.
		Near(new Vector2(-1, 0.6f), edge.points[0]);
		Near(new Vector2(1, 0.6f), edge.points[1]);
		var other = plain.AddComponent<BoxCollider2D>();
		other.size = new Vector2(1, 0.5f);
		top.AddBoxColliderTop(other);
		// A 0.5-high box stacked on top: height 1 + 0.5 = 1.5, centre raised by 0.25, width kept
		// at 2.
		Near(new Vector2(2, 1.5f), top.size);
		Near(new Vector2(0, 0.25f), top.offset);
		top.AddBoxCollider(other, new Vector2(0.7071f, 0.7071f));
		Near(new Vector2(2, 1.5f), top.size);
		Near(new Vector2(0, 0.25f), top.offset);

		// Adds a child on layer 9 holding a trigger box with the given offset and size.
		var helper = go.AddTriggerHelper<MonoBehaviour>(9, new Vector2(1, 2), new Vector2(3, 4));
		var trigger = helper.GetComponent<BoxCollider2D>();
		Assert.Same(go.transform, helper.transform.parent);
		Assert.Equal(Vector3.zero, helper.transform.localPosition);
		Assert.Equal(9, helper.gameObject.layer);
		Assert.True(trigger.isTrigger);
		Assert.Equal(new Vector2(1, 2), trigger.offset);
		Assert.Equal(new Vector2(3, 4), trigger.size);

		new GameObject("Child").transform.parent = go.transform;
		go.transform.DestroyChildren();
		// Destroy finishes at the end of a frame, so a step must pass before the count drops. The
		// trigger helper was a child and is gone too.
		EngineHost.Step(0.1f);
		Assert.Equal(0, go.transform.childCount);
		Assert.True(helper == null);
		Assert.False(go == null);
	}

	[Fact]
	public void EffectsAlphaToAndBlinkColorEndOnTheirColours()
	{
		EngineHost.Reset();
		var b = Host();
		var sr = b.gameObject.AddComponent<SpriteRenderer>();
		sr.color = new Color(1, 0, 0, 1);
		// Fades alpha from 1 to 0.2 over 0.5 s; halfway, at 0.25 s, it is 0.6, and the colour
		// channels are untouched.
		b.StartCoroutine(sr.AlphaToRoutine(0.2f, 0.5f));
		Run(1);
		Near(0.6f, sr.color.a);
		Run(2);
		Assert.Equal(new Color(1, 0, 0, 0.2f), sr.color);

		EngineHost.Reset();
		b = Host();
		var renderer = b.gameObject.AddComponent<SpriteRenderer>();
		var red = new Color(1, 0, 0, 1);
		var blue = new Color(0, 0, 1, 1);
		renderer.material.SetColor("_Flash", blue);
		b.StartCoroutine(renderer.BlinkColorRoutine("_Flash", 0.1f, red, Color.white, 0.3f));
		Run(2, 0.05f);
		// After 0.1 s the property shows white, and by 0.6 s it rests on red.
		Assert.True(renderer.material.GetColor("_Flash").g > 0.9f, "blinks to white");
		Run(10, 0.05f);
		Assert.Equal(red, renderer.material.GetColor("_Flash"));
		// The routine has ended, so the blue set here stays.
		renderer.material.SetColor("_Flash", blue);
		Run(2, 0.05f);
		Assert.Equal(blue, renderer.material.GetColor("_Flash"));
	}
}
