/*
 * Drives the in-game overlay: it fades its canvas group in and out, pops the hero's rock, paper or
 * scissors button when a hand is played and plays the victory banner. It also points the health
 * displays at whichever hero and villain the static spawn events announce, so only spawns raised
 * after this Awake reach it.
 */
using System.Collections;
using System.Collections.Generic;
using Staple;
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
	public static HUD Instance { get { return _instance; } }

	public Text HeroRPSText;
	public Text VillainRPSText;

	public UIHealthDisplay HeroHealth;
	public UIHealthDisplay VillainHealth;

	public VillainName VillainName;

	public Transform HeroActions;
	public Transform VictoryMessage;

	private static HUD _instance;

	private Dictionary<RPS, HeroUIButton> _heroActions;

	private CanvasGroup _canvasGroup;

	void Awake()
	{
		_instance = this;
		_canvasGroup = GetComponent<CanvasGroup>();
		// The overlay stays hidden until FadeIn.
		_canvasGroup.alpha = 0.0f;

		_heroActions = new Dictionary<RPS, HeroUIButton>();
		var actions = HeroActions.GetComponentsInChildren<HeroUIButton>();
		foreach (var action in actions)
		{
			// There is one button per RPS value; a duplicate value makes Add throw.
			_heroActions.Add(action.RPS, action);
		}

		Hero.Spawned += h =>
		{
			if (h != null)
			{
				HeroHealth.Value = h.Vitals.Health;
			}
			else
			{
				HeroHealth.Value = null;
			}
		};

		Campaign.VillainSpawned += v =>
		{
			if (v != null)
			{
				VillainHealth.Value = v.Vitals.Health;
			}
			else
			{
				VillainHealth.Value = null;
			}
		};
	}

	public void FadeIn()
	{
		StartCoroutine(FadeInRoutine());
	}

	private IEnumerator FadeInRoutine()
	{
		// Delays the fade by 1 second, then fades over the train's cart transition time.
		yield return new WaitForSeconds(1.0f);

		yield return StartCoroutine(Auto.Float(_canvasGroup.alpha, 1.0f, Train.Instance.CartTransitionDuration,
		                                       val => _canvasGroup.alpha = val));
	}

	public void FadeOut()
	{
		StartCoroutine(FadeOutRoutine());
	}

	private IEnumerator FadeOutRoutine()
	{
		yield return StartCoroutine(Auto.Float(_canvasGroup.alpha, 0.0f, Train.Instance.CartTransitionDuration,
		                                       val => _canvasGroup.alpha = val));
	}

	public Coroutine AnnounceVictory()
	{
		// The banner is centred and shrunk to nothing for the show, then slides back to where it
		// was placed.
		Vector3 originalPos = VictoryMessage.localPosition;
		VictoryMessage.localPosition = Vector3.zero;
		VictoryMessage.localScale = Vector3.zero;

		var routine = new RoutineSequence<Transform>(VictoryMessage);
		routine.AddWait(1.5f);
		// It overshoots to 1.4 times its size, plays its sound, then settles at normal size before
		// the hold.
		routine.Add(t => Auto.ScaleTo(t, Vector3.one * 1.4f, 0.2f, EaseType.BackOut));
		routine.Add(t => t.GetComponent<AudioSource>().Play());
		routine.Add(t => Auto.ScaleTo(t, Vector3.one, 0.2f, EaseType.BackOut));
		routine.AddWait(3.0f);
		routine.Add(t => Auto.MoveTo(t, originalPos, 0.5f, EaseType.BackIn));

		return routine.Start();
	}

	public void TriggerButton(RPS rps)
	{
		// The dictionary indexer throws if no button was registered for this value.
		_heroActions[rps].Trigger();
	}

	void LateUpdate()
	{
		UpdateRPSTexts();
	}

	private void UpdateRPSTexts()
	{

	}
}
