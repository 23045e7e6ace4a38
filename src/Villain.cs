/*
 * Plays a villain's arm pattern on the rhythm. It registers with RhythmManager from Awake, and on
 * each qualifying beat it asks the IVillainBrain component for the next step's arm poses and hand
 * signs. OnBeat then flags attacking hands, plays arm transition animations and an attack sound,
 * and rotates the hands to the poses. It keeps the new poses and signs to compare against on the
 * next beat.
 */
using UnityEngine;

[RequireComponent(typeof(Vitals))]
[RequireComponent(typeof(TrainCartRider))]
public class Villain : MonoBehaviour, IRhythmHandler {
	public int NumPatternSteps = 4;
	public string Nickname;
	public string Tagline;
	public AudioClip[] AttackSounds;

	[System.NonSerialized]
	public Hand RightHand;
	[System.NonSerialized]
	public Hand LeftHand;

	private Vitals _vitals;
	private VillainArmPose _rightArmPose = VillainArmPose.Down;
	private VillainArmPose _leftArmPose = VillainArmPose.Down;
	private int _patternStepIndex = 0;
	private IVillainBrain _brain;
	private RhythmSpriteAnimator _rightArmAnimator;
	private RhythmSpriteAnimator _leftArmAnimator;
	private AudioSource _audioSource;

    public Vitals Vitals
    {
        get
        {
            if(_vitals == null)
            {
                _vitals = GetComponent<Vitals>();
            }
            return _vitals;
        }
    }

    public VillainArmPose RightArmPose
    {
        get
        {
            return _rightArmPose;
        }
    }

    public VillainArmPose LeftArmPose
    {
        get
        {
            return _leftArmPose;
        }
    }

	
	void Awake() {
		_audioSource = GetComponent<AudioSource>();
		// Hands are matched by child name, and both must be found, because the arm animator
		// lookups below dereference them.
		Hand[] hands = GetComponentsInChildren<Hand>();
		for(int i = 0; i < hands.Length; i++) {
			if(hands[i].name == "left_hand") {
				LeftHand = hands[i];
			}
			else if(hands[i].name == "right_hand") {
				RightHand = hands[i];
			}
		}
		// Takes any component implementing IVillainBrain; with none, OnBeat sets every pose to
		// Down and every sign to Rock.
		_brain = (IVillainBrain)GetComponent(typeof(IVillainBrain));
		RhythmManager.Instance.RegisterSubscriber(this);
		_rightArmAnimator = RightHand.transform.parent.GetComponent<RhythmSpriteAnimator>();
		_leftArmAnimator = LeftHand.transform.parent.GetComponent<RhythmSpriteAnimator>();
	}

	void OnDestroy() {
		RhythmManager.Instance.UnregisterSubscriber(this);
	}

	/// <summary>
	/// Left wins when both hands are engaged.
	/// </summary>
	public Hand GetEngagedHand() {
		if(LeftHand.IsEngaged) {
			return LeftHand;
		}
		else if(RightHand.IsEngaged) {
			return RightHand;
		}
		return null;
	}

    public void ApplyRightArmPose(VillainArmPose pose)
    {
        _rightArmPose = pose;
    }

    public void ApplyLeftArmPose(VillainArmPose pose)
    {
        _leftArmPose = pose;
    }

	#region IRhythmHandler implementation

	public void OnBeat(int beat) {
		if(_patternStepIndex == 0) {
			// With 4 steps, beats 0 to 3 are skipped and step 0 runs on beat 4; steps 1 to 3 run
			// on the next three calls, and step 0 then waits for beat 8.
			if(beat % NumPatternSteps != 0 || beat < NumPatternSteps) {
				return;
			}
		}

		VillainArmPose newRightArmPose = VillainArmPose.Down;
		VillainArmPose newLeftArmPose = VillainArmPose.Down;
		RPS rightHandRPS = RPS.Rock;
		RPS leftHandRPS = RPS.Rock;
		if(_brain != null) {
			_brain.PatternStep(_patternStepIndex, ref newRightArmPose, ref newLeftArmPose,
			                                       ref rightHandRPS, ref leftHandRPS);
		}

		// A hand attacks only while Forward, and only if it just moved there, changed sign or was
		// already attacking; this reads the previous pose and sign, so it must come before they
		// are overwritten below.
		RightHand.IsEngaged = newRightArmPose == VillainArmPose.Forward && 
			(RightHand.RPS != rightHandRPS || newRightArmPose != _rightArmPose || RightHand.IsEngaged);
		LeftHand.IsEngaged = newLeftArmPose == VillainArmPose.Forward &&
			(LeftHand.RPS != leftHandRPS || newLeftArmPose != _leftArmPose || LeftHand.IsEngaged);
		if(GetEngagedHand() != null) {
			PlayAttackSound();
		}

		if(_rightArmPose != newRightArmPose) {
			// The clip name is the lowercased first letters of the old and new pose, so Up to
			// Forward plays uf.
			_rightArmAnimator.Play(char.ToLowerInvariant(_rightArmPose.ToString()[0]) + string.Empty +
			                      char.ToLowerInvariant(newRightArmPose.ToString()[0]));
		}
		if(_leftArmPose != newLeftArmPose) {
			_leftArmAnimator.Play(char.ToLowerInvariant(_leftArmPose.ToString()[0]) + string.Empty + 
			                      char.ToLowerInvariant(newLeftArmPose.ToString()[0]));
		}

		// Hand z rotation for each pose: Up 0, Forward 90, Down 180 degrees.
		if(newRightArmPose == VillainArmPose.Up) {
			RightHand.transform.rotation = Quaternion.Euler(0, 0, 0);
		}
		else if(newRightArmPose == VillainArmPose.Forward) {
			RightHand.transform.rotation = Quaternion.Euler(0, 0, 90);
		}
		else if(newRightArmPose == VillainArmPose.Down) {
			RightHand.transform.rotation = Quaternion.Euler(0, 0, 180);
		}
		if(newLeftArmPose == VillainArmPose.Up) {
			LeftHand.transform.rotation = Quaternion.Euler(0, 0, 0);
		}
		else if(newLeftArmPose == VillainArmPose.Forward) {
			LeftHand.transform.rotation = Quaternion.Euler(0, 0, 90);
		}
		else if(newLeftArmPose == VillainArmPose.Down) {
			LeftHand.transform.rotation = Quaternion.Euler(0, 0, 180);
		}
		RightHand.RPS = rightHandRPS;
		LeftHand.RPS = leftHandRPS;
		_rightArmPose = newRightArmPose;
		_leftArmPose = newLeftArmPose;
		_patternStepIndex = (_patternStepIndex + 1) % NumPatternSteps;
	}

	#endregion

	void PlayAttackSound() {
		// Pitch varies by up to 5% either way; the int Random.Range excludes its maximum, so it
		// picks any index of a non-empty AttackSounds.
		_audioSource.pitch = Random.Range(0.95f, 1.05f);
		_audioSource.PlayOneShot(AttackSounds[Random.Range(0, AttackSounds.Length)]);
	}
}
