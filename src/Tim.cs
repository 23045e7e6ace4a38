/*
 * Fixed pattern with no state and no healing: Scissors in the right hand, Rock in the left, and
 * the left arm down. The right arm is up for steps 0–1 and forward after that.
 */
using UnityEngine;

public class Tim : MonoBehaviour, IVillainBrain
{
    public void PatternStep(int stepIndex, ref VillainArmPose rightArmPose, ref VillainArmPose leftArmPose, ref RPS rightHandRps, ref RPS leftHandRps)
    {
        rightArmPose = (stepIndex < 2) ? VillainArmPose.Up : VillainArmPose.Forward;
        leftArmPose = VillainArmPose.Down;
        rightHandRps = RPS.Scissors;
        leftHandRps = RPS.Rock;
    }
}
