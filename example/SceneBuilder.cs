/*
 * Build runs once before EngineHost.StartScene, so every public field it fills, such as clips,
 * durations and beats per minute, is in place before any Awake reads it. It makes the live scene
 * objects first, then the hero, eight villains and three effects, and registers each of those with
 * EngineHost.RegisterPrefab, which takes it out of the scene under its Resources path. Every
 * object comes from Make, which names and parents it. The other helpers only add components and
 * set fields, and Names generates the numbered placeholder assets they use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the engine would load from the scene and prefab files: the scene's objects,
/// and the prefabs registered under their Resources paths. Art and sound are blank placeholders: a
/// Sprite or an AudioClip is only a name, chosen to tell a player what it stands for.
/// </summary>
public static class SceneBuilder
{
	// Eight stages, the hero's cart first.
	private const int NumCarts = 9;
	/// <summary>
	/// Cart i sits at local x = i * 800 inside the train, so the ninth and last cart is at 6400.
	/// </summary>
	private const float CartSpacing = 800.0f;

	// Hand sprites are grouped by facing, then by sign, as Hand indexes them.
	private static readonly string[] Facings = { "up", "down", "left" };
	private static readonly string[] Signs = { "rock", "paper", "scissors" };

	public static void Build()
	{
		BuildScene();
		BuildHero();
		// The type argument becomes an extra component beside Villain. The last argument, 4 for
		// the first three villains and 8 for the rest, goes to Villain.NumPatternSteps.
		VillainPrefab<Tim>("Tim", "Tim the Tailor", "Scissors, and only scissors.", 4);
		VillainPrefab<Baddie>("Baddie", "Bad Baddie", "Whatever beat me last, I beat next.", 4);
		VillainPrefab<Hans>("Hans", "Two-Hand Hans", "One sign, two hands.", 4);
		VillainPrefab<Jim>("Jim", "Gentleman Jim", "Paper up, and I mend.", 8);
		VillainPrefab<Rocky>("Rocky", "Rocky", "Rest first, then rocks.", 8);
		VillainPrefab<Freddy>("Freddy", "Flip-Flop Freddy", "Rock, scissors, rock, scissors...", 8);
		VillainPrefab<Barber>("Barber", "The Barber", "Snip, snip, paper, snip.", 8);
		VillainPrefab<Boss>("Boss", "The Boss", "The whole set, twice over.", 8);
		BuildEffects();
	}

	private static void BuildScene()
	{
		Make("Game").AddComponent<Game>();

		var rhythm = Make("RhythmManager");
		rhythm.AddComponent<AudioSource>().clip = new AudioClip("song");
		// 120 beats per minute gives 60 / 120 = 0.5 s per beat, the time RhythmSpriteAnimator
		// spreads each clip over, so a two-frame clip shows each frame for 0.25 s.
		rhythm.AddComponent<RhythmManager>().BeatsPerMinute = 120.0f;

		var train = Make("Train");
		train.AddComponent<Train>().CartTransitionDuration = 1.0f;
		for (int i = 0; i < NumCarts; i++)
		{
			// Train.GetCart(index) is transform.GetChild(index), so carts must be added in index
			// order, as this loop does. Train.Awake takes cart 0's position as the point it later
			// brings the hero's cart to.
			Make("Cart" + i, train.transform).transform.localPosition = new Vector3(i * CartSpacing, 0, 0);
		}

		Make("Main Camera").AddComponent<ScreenShake>();

		var menu = Make("MainMenu");
		menu.AddComponent<CanvasGroup>();
		menu.AddComponent<MainMenu>();
		Make("PressEnter", menu.transform).AddComponent<Text>().text = "Press Enter to start";

		var hudObject = Make("HUD");
		hudObject.AddComponent<CanvasGroup>();
		var hud = hudObject.AddComponent<HUD>();
		// The hero's count sits at x -300 and the villain's at 300, both at y 250.
		hud.HeroHealth = HealthDisplay(hudObject.transform, "HeroHealth", -300);
		hud.VillainHealth = HealthDisplay(hudObject.transform, "VillainHealth", 300);

		var villainName = Make("VillainName", hudObject.transform);
		villainName.transform.localPosition = new Vector3(0, 150, 0);
		villainName.AddComponent<Text>();
		hud.VillainName = villainName.AddComponent<VillainName>();

		hud.HeroActions = Make("HeroActions", hudObject.transform).transform;
		hud.HeroActions.localPosition = new Vector3(0, -250, 0);
		foreach (RPS rps in Enum.GetValues(typeof(RPS)))
		{
			var button = Make(rps + "Button", hud.HeroActions);
			// With enum values 0, 1 and 2, which RPSUtils relies on with its % 3, the row is
			// centred: Rock at x -120, Paper at 0 and Scissors at 120. The sprites are named
			// button_rock and so on.
			button.transform.localPosition = new Vector3(((int)rps - 1) * 120, 0, 0);
			button.AddComponent<Image>().sprite = new Sprite("button_" + rps.ToString().ToLowerInvariant());
			button.AddComponent<HeroUIButton>().RPS = rps;
		}

		var victory = Make("VictoryMessage", hudObject.transform);
		victory.AddComponent<Text>().text = "Victory!";
		victory.AddComponent<AudioSource>().clip = new AudioClip("victory");
		// Hidden until announced.
		victory.transform.localScale = Vector3.zero;
		hud.VictoryMessage = victory.transform;
	}

	private static void BuildHero()
	{
		var root = Make("hero");
		Fighter(root, "hero");
		var hero = root.AddComponent<Hero>();
		hero.PlayDuration = 0.1f;
		hero.WithdrawDuration = 0.1f;
		hero.AttackSounds = Names(n => new AudioClip(n), "hero_attack", 2);

		hero.Body = Animated(root.transform, "Body", Clip("hero_body", "idle", true, 1)).gameObject;
		hero.Running = Animated(root.transform, "Running", Clip("hero", "running", true, 2)).gameObject;
		// Running starts inactive, which leaves Body as the pose that shows.
		hero.Running.SetActive(false);

		// Clip order matters: idle comes first because RhythmSpriteAnimator.Start plays Clips[0]
		// unless another clip was played before Start. Idle and extended loop to hold a pose,
		// while play and withdraw run once and stay on their last frame.
		hero.ArmAnimator = Animated(root.transform, "Arm",
			Clip("hero_arm", "idle", true, 1), Clip("hero_arm", "play", false, 2),
			Clip("hero_arm", "extended", true, 1), Clip("hero_arm", "withdraw", false, 2));
		hero.ArmAnimator.transform.localPosition = new Vector3(20, 50, 0);
		hero.Hand = MakeHand(hero.ArmAnimator.transform, "Hand", "hero_hand");

		EngineHost.RegisterPrefab("hero", root);
	}

	private static void VillainPrefab<TBrain>(string name, string nickname, string tagline, int numPatternSteps)
		where TBrain : Component
	{
		var root = Make(name);
		Fighter(root, name);
		var villain = root.AddComponent<Villain>();
		villain.Nickname = nickname;
		villain.Tagline = tagline;
		villain.AttackSounds = Names(n => new AudioClip(n), name + "_attack", 2);
		villain.NumPatternSteps = numPatternSteps;
		root.AddComponent<TBrain>();

		foreach (var side in new[] { "right", "left" })
		{
			// Idle first, as the animator plays its first clip; the others go from one pose to
			// another (Up, Down, Forward), named by their first letters.
			string arm = name + "_" + side + "_arm";
			// Each arm gets seven clips: a one-frame looping idle, then six two-frame transitions
			// that play once.
			var animator = Animated(root.transform, side + "_arm", Clip(arm, "idle", true, 1),
				Clip(arm, "ud", false, 2), Clip(arm, "uf", false, 2), Clip(arm, "du", false, 2),
				Clip(arm, "df", false, 2), Clip(arm, "fu", false, 2), Clip(arm, "fd", false, 2));
			// The right arm sits at x 20 and the left at -20, both 50 up, so the right arm matches
			// the hero's single arm at (20, 50).
			animator.transform.localPosition = new Vector3(side == "right" ? 20 : -20, 50, 0);
			// This gives, for example, a child named Tim_right_hand whose sprites start with
			// Tim_right_hand_rock_up.
			MakeHand(animator.transform, side + "_hand", name + "_" + side + "_hand");
		}

		// Villains live under Villains/, for example Villains/Tim, while the hero is registered at
		// the root as hero.
		EngineHost.RegisterPrefab("Villains/" + name, root);
	}

	private static void BuildEffects()
	{
		var bullet = Make("bullet_effect");
		bullet.AddComponent<LineRenderer>();
		var effect = bullet.AddComponent<BulletEffect>();
		// BloodParticles is a child of the bullet, so it goes into the registered prefab with it.
		effect.BloodParticles = Make("BloodParticles", bullet.transform).AddComponent<ParticleSystem>();
		EngineHost.RegisterPrefab("bullet_effect", bullet);

		foreach (var path in new[] { "villain_death", "villain_regen_arrow" })
		{
			var particles = Make(path);
			particles.AddComponent<ParticleSystem>();
			EngineHost.RegisterPrefab(path, particles);
		}
	}

	/// <summary>What the hero and the villains share: Vitals (with its sounds), TrainCartRider, AudioSource.</summary>
	private static void Fighter(GameObject root, string name)
	{
		var vitals = root.AddComponent<Vitals>();
		// Every fighter starts with 3 health. Its sounds are named after it, so Fighter(root,
		// "hero") gives hero_death, hero_damage_1 to hero_damage_3, and hero_regenerate_1.
		vitals.MaxHealth = 3;
		vitals.DeathSound = new AudioClip(name + "_death");
		vitals.DamageSounds = Names(n => new AudioClip(n), name + "_damage", 3);
		vitals.RegenerateSounds = Names(n => new AudioClip(n), name + "_regenerate", 1);
		root.AddComponent<TrainCartRider>();
		root.AddComponent<AudioSource>();
	}

	private static UIHealthDisplay HealthDisplay(Transform parent, string name, float x)
	{
		var display = Make(name, parent);
		display.transform.localPosition = new Vector3(x, 250, 0);
		display.AddComponent<Text>();
		return display.AddComponent<UIHealthDisplay>();
	}

	private static RhythmSpriteAnimator Animated(Transform parent, string name, params RhythmSpriteAnimator.Clip[] clips)
	{
		var child = Make(name, parent);
		child.AddComponent<Image>();
		var animator = child.AddComponent<RhythmSpriteAnimator>();
		animator.Clips = clips;
		return animator;
	}

	private static RhythmSpriteAnimator.Clip Clip(string prefix, string name, bool loop, int numFrames)
	{
		// Clip("hero_arm", "play", false, 2) names its frames hero_arm_play_1 and hero_arm_play_2.
		// Only the bare name, here play, is what the animator's Play looks up.
		return new RhythmSpriteAnimator.Clip
		{
			Name = name,
			Loop = loop,
			Frames = Names(n => new Sprite(n), prefix + "_" + name, numFrames),
		};
	}

	/// <summary>A hand with nine sprites: rock, paper and scissors facing up, down, then left.</summary>
	private static Hand MakeHand(Transform arm, string name, string prefix)
	{
		var child = Make(name, arm);
		child.transform.localPosition = new Vector3(0, 30, 0);
		child.AddComponent<Image>();
		var sprites = new List<Sprite>();
		foreach (var facing in Facings)
		{
			foreach (var sign in Signs)
			{
				// Sprites are added facing by facing, each facing in RPS order. For the prefix
				// hero_hand, index 0 is hero_hand_rock_up and scissors facing left is index 2 * 3
				// + 2 = 8.
				sprites.Add(new Sprite(prefix + "_" + sign + "_" + facing));
			}
		}
		var hand = child.AddComponent<Hand>();
		hand.Sprites = sprites.ToArray();
		return hand;
	}

	/// <summary>Placeholders named prefix_1 to prefix_count.</summary>
	private static T[] Names<T>(Func<string, T> make, string prefix, int count)
	{
		var items = new T[count];
		for (int i = 0; i < count; i++)
		{
			// Numbering starts at 1: a count of 2 gives prefix_1 and prefix_2, and a count of 0
			// gives an empty array.
			items[i] = make(prefix + "_" + (i + 1));
		}
		return items;
	}

	private static GameObject Make(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			// Passing false keeps the child's local values, so a new object sits at its parent's
			// origin and any localPosition set later is relative to the parent.
			go.transform.SetParent(parent, false);
		}
		return go;
	}
}
