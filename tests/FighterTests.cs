/*
 * Each test checks a villain's fighting behaviour in a freshly built and started global scene, and
 * records the engine's screen lines to search for sounds and texts. Spawn clones a villain prefab
 * and steps one frame. Play sends beats straight to OnBeat and joins one State string per beat.
 * The pattern tests compare those strings. The other tests drive engagement, damage and
 * regeneration directly, then read the screen, the shake transform and the flash colour.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The villains' brains, Villain.OnBeat and Vitals, on the fighters that the start builds.
/// </summary>
public class FighterTests
{
	private readonly StringWriter _screen = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for every test, so this reset, build and start order gives each
	/// test its own scene and its own screen text.
	/// </summary>
	public FighterTests()
	{
		EngineHost.Reset();
		EngineHost.Screen = _screen;
		SceneBuilder.Build();
		EngineHost.StartScene();
	}

	private static Villain Spawn(string name)
	{
		// The clone's name would end in "(Clone)", and screen lines begin with the object's name,
		// so the name is set back for assertions such as "Tim: sound".
		var villain = Object.Instantiate(Resources.Load<Villain>("Villains/" + name));
		villain.name = name;
		// Start is not called on instantiation but in the next Step, so this short frame starts
		// the villain's behaviours before any beat is sent.
		EngineHost.Step(0.01f);
		return villain;
	}

	/// <summary>Right pose, left pose, right sign, left sign, health: "FUSR0".</summary>
	private static string State(Villain v)
	{
		// Each part is the first character of the value's ToString, and the health is cast to int,
		// so every state has exactly five characters.
		return "" + v.RightArmPose.ToString()[0] + v.LeftArmPose.ToString()[0] + v.RightHand.RPS.ToString()[0]
		       + v.LeftHand.RPS.ToString()[0] + (int)v.Vitals.Health;
	}

	/// <summary>Plays the beats of whole patterns from the first one that may start a pattern, at health 0.</summary>
	private static string Play(string name, int patterns = 1)
	{
		var villain = Spawn(name);
		villain.Vitals.Health.Value = 0;
		var states = new List<string>();
		// Beats begin at NumPatternSteps. For Tim's four steps this plays beats 4 to 7, and for
		// Baddie with patterns 2 it plays beats 4 to 11, giving eight states.
		for (int i = 0; i < patterns * villain.NumPatternSteps; i++)
		{
			villain.OnBeat(villain.NumPatternSteps + i);
			states.Add(State(villain));
		}
		return string.Join(" ", states);
	}

	[Fact]
	public void TimRaisesThenThrustsScissors()
	{
		Assert.Equal("UDSR0 UDSR0 FDSR0 FDSR0", Play("Tim"));
	}

	[Fact]
	public void BaddieThrustsTheSignThatBeatsHisLastOne()
	{
		Assert.Equal("UDPR0 UDPR0 FDPR0 FDPR0 UDSR0 UDSR0 FDSR0 FDSR0", Play("Baddie", 2));
	}

	[Fact]
	public void HansThrustsOneHandThenTheOtherWithTheSignThatBeatsHisLast()
	{
		string states = Play("Hans", 2);
		char first = states[2];
		// "RPS".IndexOf turns the letter back into an RPS value, which holds only if R, P and S
		// are its values 0, 1 and 2.
		char second = RPSUtils.GetBeater((RPS)"RPS".IndexOf(first)).ToString()[0];
		string Pattern(char s) { return $"UU{s}{s}0 UU{s}{s}0 FU{s}{s}0 UF{s}{s}0"; }
		Assert.Equal(Pattern(first) + " " + Pattern(second), states);
	}

	[Fact]
	public void JimAttacksAndRaisesPaperToHeal()
	{
		Assert.Equal("FUSR0 UFPR0 FUPR0 UUPP1 FUPR1 UFPR1 UUPP2 UUPP3", Play("Jim"));
	}

	[Fact]
	public void RockyHealsThenThrustsRock()
	{
		Assert.Equal("DDRR1 DDPP2 DDRR3 DDPP3 UFRR3 FDRR3 UFRR3 FDRR3", Play("Rocky"));
	}

	[Fact]
	public void FreddyHealsThenAlternatesRockAndScissors()
	{
		Assert.Equal("UURR1 UUSS2 UURR3 UUSS3 FDRR3 FDSS3 FDRR3 FDSS3", Play("Freddy"));
	}

	[Fact]
	public void BarberSnipsThenHealsWithRock()
	{
		Assert.Equal("UFSS0 FUSS0 UFSS0 FUPP0 UFSS0 FUPP0 UURR1 UURR2", Play("Barber"));
	}

	[Fact]
	public void BossPlaysHisSequenceAndHealsOnRock()
	{
		Assert.Equal("FURR1 UFRP1 FUSR1 UFRR2 FUPR2 UFRS2 FURR3 UFRR3", Play("Boss"));
	}

	[Fact]
	public void APatternStartsOnAnAlignedBeatAndAForwardHandEngages()
	{
		var tim = Spawn("Tim");
		// Neither beats 0 to 3 nor the unaligned beat 5 start a pattern, so no sound is played
		// yet.
		for (int beat = 0; beat < 4; beat++) tim.OnBeat(beat);
		tim.OnBeat(5);
		Assert.Equal("DDRR3", State(tim));
		Assert.DoesNotContain("Tim: sound", _screen.ToString());

		// Beat 8 starts the pattern, and as Play's Tim string shows, the arm first goes forward on
		// the third beat, 10.
		tim.OnBeat(8);
		tim.OnBeat(9);
		Assert.Null(tim.GetEngagedHand());
		tim.OnBeat(10);
		Assert.Same(tim.RightHand, tim.GetEngagedHand());
		Assert.Contains("Tim: sound Tim_attack", _screen.ToString());
		// Still forward with the same sign: an unanswered hand stays engaged, an answered one does not.
		tim.OnBeat(11);
		Assert.Same(tim.RightHand, tim.GetEngagedHand());
		tim.OnBeat(12);
		tim.OnBeat(13);
		tim.OnBeat(14);
		// With the flag cleared, the hand keeps the same sign and pose on beat 15 but does not
		// engage again.
		tim.RightHand.IsEngaged = false;
		tim.OnBeat(15);
		Assert.Null(tim.GetEngagedHand());

		// A new sign on a hand that stays forward engages it again.
		var freddy = Spawn("Freddy");
		for (int beat = 8; beat < 13; beat++) freddy.OnBeat(beat);
		freddy.RightHand.IsEngaged = false;
		freddy.OnBeat(13);
		Assert.Same(freddy.RightHand, freddy.GetEngagedHand());
		Assert.False(freddy.LeftHand.IsEngaged);
	}

	[Fact]
	public void DamageHurtsFlashesAndShakesUntilDeath()
	{
		var tim = Spawn("Tim");
		var vitals = tim.Vitals;
		var images = tim.GetComponentsInChildren<Image>();
		vitals.ApplyDamage(0);
		vitals.ApplyDamage(-1);
		Assert.Equal(3, (int)vitals.Health);

		vitals.ApplyDamage(1);
		EngineHost.Step(0.05f);
		Assert.Equal(2, (int)vitals.Health);
		Assert.Contains("sound Tim_damage_1", _screen.ToString());
		Assert.NotEqual(Vector3.zero, ScreenShake.Instance.transform.localPosition);
		// Both images hold one shared material, so a single flash colour reaches both of them.
		Assert.Same(images[0].material, images[images.Length - 1].material);
		Assert.NotEqual(Color.white, images[0].material.GetColor("_FlashColor"));
		// Thirty frames of 0.05 seconds, 1.5 seconds in all, let the shake return to zero and the
		// flash fade to clear white.
		for (int i = 0; i < 30; i++) EngineHost.Step(0.05f);
		Assert.Equal(Vector3.zero, ScreenShake.Instance.transform.localPosition);
		Assert.Equal(new Color(1, 1, 1, 0), images[0].material.GetColor("_FlashColor"));

		// Five damage at health 2 kills. A later hit adds no screen text at all, which the
		// unchanged length shows.
		vitals.ApplyDamage(5);
		Assert.True(vitals.IsDead);
		Assert.Contains("sound Tim_death", _screen.ToString());
		Assert.Contains("sound Tim_damage_3", _screen.ToString());
		int lines = _screen.ToString().Length;
		vitals.ApplyDamage(1);
		Assert.Equal(lines, _screen.ToString().Length);
	}

	[Fact]
	public void RegenerationIsCappedAndOnlyVillainsShowTheArrow()
	{
		var tim = Spawn("Tim");
		var hero = Object.Instantiate(Resources.Load<Hero>("hero"));
		// Health 1 plus 5 stops at 3, yet the particle count is the 5 requested. The hero stays at
		// 3 with no particles but still plays its sound.
		tim.Vitals.Health.Value = 1;
		tim.Vitals.Regenerate(5);
		hero.Vitals.Regenerate(1);
		Assert.Equal(3, (int)tim.Vitals.Health);
		Assert.Equal(3, (int)hero.Vitals.Health);
		Assert.Equal(5, tim.GetComponentInChildren<ParticleSystem>().particleCount);
		Assert.Equal(0, hero.GetComponentInChildren<ParticleSystem>().particleCount);
		Assert.Contains("sound hero_regenerate", _screen.ToString());
	}
}
