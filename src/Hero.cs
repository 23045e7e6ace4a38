/*
 * Reads the player's rock, paper and scissors buttons and plays the matching hand: it sets the
 * sprite, marks the hand engaged for the game to resolve, pops the HUD button and animates the
 * arm. Releasing the held button withdraws the hand. Awake registers the single instance and
 * announces it through Spawned. StartRunning and StopRunning swap the body for a running sprite
 * between stages, and input is ignored while running.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(TrainCartRider))]
[RequireComponent(typeof(Vitals))]
public class Hero : MonoBehaviour
{
	public static event System.Action<Hero> Spawned;

	public static Hero Instance { get { return _instance; } }

	public Vitals Vitals
	{
		get
		{
			// The component is looked up on first use and cached.
			if (_vitals == null)
			{
				_vitals = GetComponent<Vitals>();
			}
			return _vitals;
		}
	}

	public float PlayDuration;
	public float WithdrawDuration;

	public RhythmSpriteAnimator ArmAnimator;

	public Hand Hand;

	public GameObject Body;
	public GameObject Running;

	public AudioClip[] AttackSounds;

	private Vitals _vitals;

	private AudioSource _audioSource;

	private bool _isArmExtended;

	private static Hero _instance;

	void Awake()
	{
		_instance = this;
		_audioSource = GetComponent<AudioSource>();

		if (Spawned != null)
		{
			Spawned(this);
		}
	}

	void Update()
	{
		UpdateInput();
		UpdateHand();
	}

	private void UpdateInput()
	{
		if (Running.activeSelf)
		{
			return;
		}

		// A new hand can be played only after the previous one is withdrawn. If several buttons go
		// down in one frame, Rock wins, then Paper.
		if (!_isArmExtended)
		{
			if (Input.GetButtonDown("Rock"))
			{
				PlayHand(RPS.Rock);
			}
			else if (Input.GetButtonDown("Paper"))
			{
				PlayHand(RPS.Paper);
			}
			else if (Input.GetButtonDown("Scissors"))
			{
				PlayHand(RPS.Scissors);
			}
		}
		else
		{
			// Withdraw once button is released
			if (Hand.RPS == RPS.Rock && !Input.GetButton("Rock"))
			{
				WithdrawHand();
			}
			else if (Hand.RPS == RPS.Paper && !Input.GetButton("Paper"))
			{
				WithdrawHand();
			}
			else if (Hand.RPS == RPS.Scissors && !Input.GetButton("Scissors"))
			{
				WithdrawHand();
			}
		}
	}

	private void UpdateHand()
	{

	}

	public Coroutine PlayHand(RPS rps)
	{
		// Stopping pending routines keeps a late "extended" or "idle" switch from overriding the
		// newer animation.
		StopAllCoroutines();
		return StartCoroutine(PlayHandAsync(rps));
	}

	public Coroutine WithdrawHand()
	{
		StopAllCoroutines();
		return StartCoroutine(WithdrawHandAsync());
	}

	public void StartRunning()
	{
		Body.SetActive(false);
		Running.SetActive(true);
		Running.GetComponent<RhythmSpriteAnimator>().Play("running");
		// The hero returns to full health for each new stage.
		Vitals.Regenerate(Vitals.MaxHealth);

	}

	public void StopRunning()
	{
		Running.SetActive(false);
		Body.SetActive(true);
		Body.GetComponent<RhythmSpriteAnimator>().Play("idle");
	}
	
	IEnumerator PlayHandAsync(RPS rps)
	{
		PlayAttackSound();
		_isArmExtended = true;
		Hand.IsEngaged = true;
		Hand.RPS = rps;
		HUD.Instance.TriggerButton(rps);
		ArmAnimator.Play("play", false);

		yield return new WaitForSeconds(PlayDuration);

		ArmAnimator.Play("extended", true);
	}

	IEnumerator WithdrawHandAsync()
	{
		_isArmExtended = false;
		Hand.IsEngaged = false;
		ArmAnimator.Play("withdraw", false);

		yield return new WaitForSeconds(WithdrawDuration);

		ArmAnimator.Play("idle", true);
	}

	void PlayAttackSound()
	{
		// Pitch varies by up to 5% either way. The integer Random.Range excludes its upper bound,
		// so any clip can be picked, and at least one clip is needed.
		_audioSource.pitch = Random.Range(0.95f, 1.05f);
		_audioSource.PlayOneShot(AttackSounds[Random.Range(0, AttackSounds.Length)]);
	}
}
