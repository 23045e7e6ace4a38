/*
 * Villain brain: the right arm is up on steps 0 and 1 and forward afterwards, while the left arm
 * always stays down with Rock.
 */
using UnityEngine;

public class Baddie : MonoBehaviour, IVillainBrain {
	private RPS _rightHandRps;

	void Start() {
		_rightHandRps = RPS.Rock;
	}

	#region IVillainBrain implementation

	public void PatternStep(int stepIndex, ref VillainArmPose rightArmPose, ref VillainArmPose leftArmPose,
	                        ref RPS rightHandRps, ref RPS leftHandRps) {
		if(stepIndex < 2) {
			rightArmPose = VillainArmPose.Up;
		}
		else {
			rightArmPose = VillainArmPose.Forward;
		}
		// The right hand's sign changes only at step 0, so one sign lasts a whole cycle.
		if(stepIndex == 0) {
			_rightHandRps = RPSUtils.GetBeater(_rightHandRps);
		}
		leftArmPose = VillainArmPose.Down;
		rightHandRps = _rightHandRps;
		leftHandRps = RPS.Rock;
	}

	#endregion
}
