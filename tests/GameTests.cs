/*
 * Plays the game end to end through EngineHost, one fixed frame at a time. Before each test the
 * constructor resets the host, sends the engine's text log to a StringWriter, builds the scene and
 * starts it. Helpers then press and release named buttons, step frames, wait on conditions and
 * read HUD labels by child path. Each test checks both live object state and the lines the engine
 * wrote to that log.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game, played through the scene that the start builds, one fixed frame at a time.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Fixed step of one sixtieth of a second, so Run(1f) takes about 60 steps; the float sum may
	/// add one more.
	/// </summary>
	private const float Frame = 1f / 60f;

	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts with an empty log.
	/// </summary>
	private readonly StringWriter _screen = new StringWriter();

	public GameTests()
	{
		// The steps run in this order so that the log writer is attached before the scene is built
		// and started, and every line they write reaches _screen.
		EngineHost.Reset();
		EngineHost.Screen = _screen;
		SceneBuilder.Build();
		EngineHost.StartScene();
	}

	/// <summary>
	/// Read again on each access through the Game singleton, so it reflects whichever campaign the
	/// host now holds.
	/// </summary>
	private static Campaign Campaign { get { return Game.Instance.Campaign; } }

	/// <summary>
	/// Steps whole frames until the summed time reaches seconds; zero seconds steps nothing.
	/// </summary>
	private static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Frame) EngineHost.Step(Frame);
	}

	/// <summary>
	/// The condition is checked before each step, so nothing runs if it already holds; after
	/// maxSeconds of simulated time the test fails with "timed out".
	/// </summary>
	private static void RunUntil(Func<bool> done, float maxSeconds = 30f)
	{
		for (float t = 0; !done(); t += Frame)
		{
			Assert.True(t < maxSeconds, "timed out");
			EngineHost.Step(Frame);
		}
	}

	/// <summary>
	/// The button is held for exactly one step, and the release gets its own frame. A tap therefore
	/// takes two frames.
	/// </summary>
	private static void Tap(string button)
	{
		EngineHost.PressButton(button);
		EngineHost.Step(Frame);
		EngineHost.ReleaseButton(button);
		EngineHost.Step(Frame);
	}

	private static string Text(string name)
	{
		return HUD.Instance.transform.Find(name).GetComponent<Text>().text;
	}

	/// <summary>
	/// One second lets the menu come up, Submit starts the run, and 2.5 s passes before the test
	/// inspects the run.
	/// </summary>
	private void StartRun()
	{
		Run(1f);
		Tap("Submit");
		Run(2.5f);
	}

	/// <summary>Waits for the villain's next engaged hand and answers it with the given sign.</summary>
	private static void Clash(Func<RPS, RPS> answer)
	{
		// Waits until a villain exists, holds an engaged hand, and the hero is not in its running
		// state between stages.
		RunUntil(() => Campaign.CurrentVillain != null && Campaign.CurrentVillain.GetEngagedHand() != null
		               && !Hero.Instance.Running.activeSelf);
		// answer maps the villain's sign to the hero's. GetBeater wins: Rock gives Paper.
		// GetBeater twice loses: Rock gives Scissors, which Rock beats. Identity ties.
		RPS sign = answer(Campaign.CurrentVillain.GetEngagedHand().RPS);
		// The sign's enum name doubles as the button name, as in "Paper" below.
		Tap(sign.ToString());
	}

	[Fact]
	public void TheMenuIsShownAtTheStart()
	{
		Run(1f);
		// Only Submit starts a run; a sign button on the menu changes nothing.
		Tap("Rock");
		Assert.Contains("MainMenu: shown", _screen.ToString());
		Assert.False(Campaign.Started);
		Assert.True(Hero.Instance == null);
	}

	[Fact]
	public void EnterStartsARun()
	{
		StartRun();
		Assert.True(Campaign.Started);
		Assert.Equal(Train.Instance.GetCart(0), Hero.Instance.GetComponent<TrainCartRider>().Cart);
		Assert.Equal(Train.Instance.GetCart(1), Campaign.CurrentVillain.GetComponent<TrainCartRider>().Cart);
		Assert.Equal("Tim", Campaign.CurrentVillain.name);
		Assert.Equal(Campaign.CurrentVillain.Nickname, Text("VillainName"));
		Assert.Equal("3/3", Text("HeroHealth"));
		Assert.Equal("3/3", Text("VillainHealth"));
		string screen = _screen.ToString();
		Assert.Contains("MainMenu: hidden", screen);
		Assert.Contains("RhythmManager: plays song", screen);
		Assert.Contains("HUD: shown", screen);
		// The hero's cart stands where cart 0 stood.
		Assert.Equal(Vector3.zero, Train.Instance.GetCart(0).position);
	}

	[Fact]
	public void AKeyPlaysTheHeroHandAndReleaseWithdrawsIt()
	{
		StartRun();
		var hand = Hero.Instance.Hand;
		var button = HUD.Instance.transform.Find("HeroActions/PaperButton");
		// Held for 0.1 s, about six frames, before anything is checked.
		EngineHost.PressButton("Paper");
		Run(0.1f);
		Assert.True(hand.IsEngaged);
		Assert.Equal(RPS.Paper, hand.RPS);
		// The button grows while held and is back at scale one after release.
		Assert.True(button.localScale.x > 1f);
		string screen = _screen.ToString();
		Assert.Contains("hero: sound hero_attack", screen);
		Assert.Contains("Hand: sprite hero_hand_paper", screen);
		Assert.Contains("Arm: sprite hero_arm_play_1", screen);

		EngineHost.ReleaseButton("Paper");
		// 0.7 s after release the arm has played its withdraw and the hand is no longer engaged.
		Run(0.7f);
		Assert.False(hand.IsEngaged);
		Assert.Contains("Arm: sprite hero_arm_withdraw_1", _screen.ToString());
		Assert.Equal(Vector3.one, button.localScale);
		// No villain hand was forward: nobody was hurt.
		Assert.Equal("3/3", Text("HeroHealth"));
		Assert.Equal("3/3", Text("VillainHealth"));
	}

	[Fact]
	public void TheVillainAttacksOnTheBeat()
	{
		StartRun();
		var villain = Campaign.CurrentVillain;
		// The first villain, Tim, opens with Scissors with its right arm forward.
		RunUntil(() => villain.GetEngagedHand() != null);
		Assert.Equal(VillainArmPose.Forward, villain.RightArmPose);
		Assert.Equal(RPS.Scissors, villain.GetEngagedHand().RPS);
		Assert.Contains("Tim: sound Tim_attack", _screen.ToString());
		Assert.Contains("right_arm: sprite Tim_right_arm_uf_1", _screen.ToString());
	}

	[Fact]
	public void AClashHurtsTheLoserAndATieNobody()
	{
		StartRun();
		var villain = Campaign.CurrentVillain.Vitals;
		var hero = Hero.Instance.Vitals;

		// Hero wins, villain 3 to 2. Next the hero loses, 3 to 2. Then a tie changes neither.
		Clash(RPSUtils.GetBeater);
		Assert.Equal(2, (int)villain.Health);
		Assert.Equal(3, (int)hero.Health);
		Assert.Equal("2/3", Text("VillainHealth"));

		Clash(sign => RPSUtils.GetBeater(RPSUtils.GetBeater(sign)));
		Assert.Equal(2, (int)villain.Health);
		Assert.Equal(2, (int)hero.Health);
		Assert.Equal("2/3", Text("HeroHealth"));

		Clash(sign => sign);
		Assert.Equal(2, (int)villain.Health);
		Assert.Equal(2, (int)hero.Health);
		// The clash used the villain's hand up: it does not strike twice.
		Assert.Null(Campaign.CurrentVillain.GetEngagedHand());
	}

	[Fact]
	public void BeatingAVillainBringsTheNextStage()
	{
		StartRun();
		// One loss leaves the hero at 2/3. Three wins take the villain from 3 to 0 and clear
		// CurrentVillain.
		Clash(sign => RPSUtils.GetBeater(RPSUtils.GetBeater(sign)));
		for (int i = 0; i < 3; i++) Clash(RPSUtils.GetBeater);
		Assert.Null(Campaign.CurrentVillain);

		Run(0.5f);
		Assert.Equal(1, Campaign.StageIndex);
		Assert.True(Hero.Instance.Running.activeSelf);
		Assert.Equal("Baddie", Campaign.CurrentVillain.name);
		Assert.Equal(Train.Instance.GetCart(2), Campaign.CurrentVillain.GetComponent<TrainCartRider>().Cart);
		// The hero is back to 3/3 when the next stage begins.
		Assert.Equal("3/3", Text("HeroHealth"));

		// After 1.5 more seconds the hero stops running, rides cart 1 at its origin, and cart 1
		// stands at the world origin.
		Run(1.5f);
		Assert.False(Hero.Instance.Running.activeSelf);
		Assert.Equal(Train.Instance.GetCart(1), Hero.Instance.GetComponent<TrainCartRider>().Cart);
		Assert.Equal(Vector3.zero, Hero.Instance.transform.localPosition);
		Assert.Equal(Vector3.zero, Train.Instance.GetCart(1).position);
	}

	[Fact]
	public void AVillainNamedSoonAfterAnotherStaysNamed()
	{
		StartRun();
		var villainName = HUD.Instance.VillainName;
		// Asks for Baddie's name shortly after the run named Tim. After 2.5 s the label still
		// shows Baddie at full scale in its shown position.
		villainName.ShowVillainName(Resources.Load<Villain>("Villains/Baddie"));
		Run(2.5f);
		Assert.Equal("Bad Baddie", Text("VillainName"));
		Assert.Equal(Vector3.one, villainName.transform.localScale);
		Assert.Equal(new Vector3(0, 150, 0), villainName.transform.localPosition);
		Assert.Contains("VillainName: shown \"Bad Baddie\"", _screen.ToString());
	}

	[Fact]
	public void BeatingTheLastVillainIsAVictoryThenTheMenu()
	{
		StartRun();
		var song = RhythmManager.Instance.GetComponent<AudioSource>();
		// Wins every clash until the last stage's villain is gone: three clashes per villain
		// across all stages.
		while (Campaign.StageIndex < Campaign.NumStages - 1 || Campaign.CurrentVillain != null)
		{
			Clash(RPSUtils.GetBeater);
		}
		Assert.Equal("Boss", Campaign.Stages[Campaign.StageIndex].VillainID);

		// Six seconds in, the victory message is shown and the song is fading. Another 4.5 s
		// silences it, ends the run and returns to the menu.
		Run(6f);
		Assert.Contains("VictoryMessage: shown \"Victory!\"", _screen.ToString());
		Assert.Contains("VictoryMessage: plays victory", _screen.ToString());
		Assert.True(song.volume < 1f);

		Run(4.5f);
		Assert.Equal(0f, song.volume);
		Assert.False(Campaign.Started);
		Assert.True(Hero.Instance == null);
		// The menu must be shown after the last "stops song" line. LastIndexOf gives -1 when a
		// line is absent.
		Assert.True(_screen.ToString().LastIndexOf("MainMenu: shown") > _screen.ToString().LastIndexOf("stops song"));

		Tap("Submit");
		Run(0.5f);
		Assert.True(Campaign.Started);
		Assert.Equal("Tim", Campaign.CurrentVillain.name);
		// A new run restores the song's volume from the faded 0 to 1.
		Assert.Equal(1f, song.volume);
	}

	[Fact]
	public void LosingAllHealthStopsTheRunThenTheMenu()
	{
		StartRun();
		var villain = Campaign.CurrentVillain;
		// Three losses take the hero from 3 to 0.
		for (int i = 0; i < 3; i++) Clash(sign => RPSUtils.GetBeater(RPSUtils.GetBeater(sign)));
		Run(1f);
		Assert.False(Campaign.Started);
		Assert.True(Hero.Instance == null);
		// Unity's overloaded == reports destroyed objects as null.
		Assert.True(villain == null);
		Assert.Contains("RhythmManager: stops song", _screen.ToString());
		Assert.True(_screen.ToString().LastIndexOf("MainMenu: shown") > _screen.ToString().LastIndexOf("stops song"));

		Tap("Submit");
		Run(0.5f);
		Assert.True(Campaign.Started);
		// The new run's hero starts at full health.
		Assert.Equal(3, (int)Hero.Instance.Vitals.Health);
	}
}
