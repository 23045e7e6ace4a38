/*
 * Runs the campaign flow: it starts and stops the campaign, spawns the hero and one villain per
 * stage on train carts, and each frame settles a rock-paper-scissors exchange once both sides have
 * a hand engaged. Each public action starts a coroutine on this component and returns it so
 * callers can wait on it. A dead villain leads to the next stage or, on the last stage, to
 * victory; a dead hero stops the campaign.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
	public const float BetweenStageRestDuration = 0.25f;

	public Campaign Campaign { get { return _campaign; } }

	public static Game Instance { get { return _instance; } }

	private Campaign _campaign;

	private static Game _instance;

	private void Awake()
	{
		_instance = this;
		_campaign = new Campaign();
	}

	private void Start()
	{
		StartCoroutine(SetupAsync());
	}

	public Coroutine StartCampaign() { return StartCoroutine(StartCampaignAsync()); }
	public Coroutine StopCampaign() { return StartCoroutine(StopCampaignAsync()); }
	public Coroutine PauseCampaign() { return StartCoroutine(PauseCampaignAsync()); }
	public Coroutine UnpauseCampaign() { return StartCoroutine(UnpauseCampaignAsync()); }

	public Coroutine MoveToNextStage() { return StartCoroutine(MoveToNextStageAsync()); }

	public Coroutine Victory() { return StartCoroutine(VictoryAsync()); }

	private IEnumerator VictoryAsync()
	{
		DespawnCurrentVillain();
		yield return HUD.Instance.AnnounceVictory();
		HUD.Instance.FadeOut();
		AudioSource bgSource = RhythmManager.Instance.GetComponent<AudioSource>();
		// Fades the music to silence over 4 seconds before the campaign is torn down.
		yield return StartCoroutine(Auto.Float(bgSource.volume, 0.0f, 4.0f, val => bgSource.volume = val));
		yield return StopCampaign();
	}

	private IEnumerator SetupAsync()
	{
		yield return MainMenu.Instance.Show();
	}

	private IEnumerator StartCampaignAsync()
	{
		_campaign.Start();
		MainMenu.Instance.Hide();
		RhythmManager.Instance.StartGameSong();

		SpawnHero();
		SpawnCurrentVillain();

		yield return Train.Instance.FocusOnCart();
	}

	private void SpawnHero()
	{
		var prefab = Resources.Load<GameObject>("hero");
		GameObject instance = Instantiate(prefab);
		instance.name = prefab.name;

		TrainCartRider rider = instance.GetComponent<TrainCartRider>();
		rider.RideCart(Train.Instance.GetCart(0), false);

		HUD.Instance.FadeIn();
	}

	private void DespawnHero()
	{
		Destroy(Hero.Instance.gameObject);
	}

	private void SpawnCurrentVillain()
	{
		var prefab = Resources.Load<TrainCartRider>("Villains/" + _campaign.CurrentStage.VillainID);
		TrainCartRider instance = Instantiate(prefab);
		instance.name = prefab.name;

		// Villains sit one cart ahead of the stage index: stage 0 uses cart 1 while the hero
		// starts on cart 0.
		instance.RideCart(Train.Instance.GetCart(_campaign.StageIndex + 1), true);

		_campaign.CurrentVillain = instance.GetComponent<Villain>();

		HUD.Instance.VillainName.ShowVillainName(instance.GetComponentInChildren<Villain>());
	}

	private void DespawnCurrentVillain()
	{
		if (_campaign.CurrentVillain != null)
		{
			Destroy(_campaign.CurrentVillain.gameObject);
			_campaign.CurrentVillain = null;
		}
	}

	private IEnumerator MoveToNextStageAsync()
	{
		// This runs before the first yield, so the villain is cleared in the same frame and
		// UpdateCampaign cannot count its death again.
		DespawnCurrentVillain();

		yield return new WaitForSeconds(BetweenStageRestDuration);

		// The hero then jumps to the cart the defeated villain held. After stage 0, StageIndex and
		// the hero's cart are both 1, and the new villain gets cart 2.
		_campaign.StageIndex++;

		Hero.Instance.StartRunning();
		Hero.Instance.GetComponent<TrainCartRider>().JumpToCart(Train.Instance.GetCart(_campaign.StageIndex));

		SpawnCurrentVillain();

		yield return Train.Instance.FocusOnCart();

		Hero.Instance.StopRunning();
	}

	private IEnumerator PauseCampaignAsync()
	{
		yield break;
	}

	private IEnumerator UnpauseCampaignAsync()
	{
		yield break;
	}

	private IEnumerator StopCampaignAsync()
	{
		Train.Instance.ResetView();
		RhythmManager.Instance.StopGameSong();
		DespawnHero();
		DespawnCurrentVillain();

		_campaign.Stop();

		MainMenu.Instance.Show();
		HUD.Instance.FadeOut();
		yield break;
	}

	private void Update()
	{
		if (_campaign.Started)
		{
			UpdateCampaign();
		}
	}

	private void UpdateCampaign()
	{
		var heroHand = Hero.Instance.Hand;
		// Both hands must be engaged at the same time. The villain's hand may be null when none of
		// its hands is engaged.
		if (heroHand.IsEngaged && _campaign.CurrentVillain != null)
		{
			var villainHand = _campaign.CurrentVillain.GetEngagedHand();
			if (villainHand != null && villainHand.IsEngaged)
			{
				EvaluateHands(heroHand.RPS, villainHand.RPS);

				// Clearing both flags makes each exchange count once; the hero must release and
				// press again to engage anew.
				heroHand.IsEngaged = false;
				villainHand.IsEngaged = false;

				if (_campaign.CurrentVillain.Vitals.IsDead)
				{
					// The last index is NumStages - 1, so with 3 stages a kill at index 2 is a
					// victory.
					if (_campaign.StageIndex == (_campaign.NumStages - 1))
					{
						Victory();
					}
					else
					{
						MoveToNextStage();
					}
				}

				if (Hero.Instance.Vitals.IsDead)
				{
					StopCampaign();
				}
			}
		}
	}

	private void EvaluateHands(RPS heroRps, RPS villainRps)
	{
		// The winner deals 1 damage to the loser; a tie changes nothing.
		if (RPSUtils.Beats(heroRps, villainRps))
		{
			_campaign.CurrentVillain.Vitals.ApplyDamage(1);
		}
		else if (RPSUtils.Beats(villainRps, heroRps))
		{
			Hero.Instance.Vitals.ApplyDamage(1);
		}
		else
		{

		}
	}
}
