/*
 * Pattern that on step 3 and on steps 6 onward shows Paper on both hands with both arms up, and
 * heals one point. Other steps hold Rock in the left hand and Scissors (step 0) or Paper in the
 * right hand. On those steps the arms alternate which one points forward.
 */
using UnityEngine;

public class Jim : MonoBehaviour, IVillainBrain
{
    private Vitals _vitals;

    public void PatternStep(int stepIndex, ref VillainArmPose rightArmPose, ref VillainArmPose leftArmPose, ref RPS rightHandRps, ref RPS leftHandRps)
    {
        if (stepIndex == 3 || stepIndex >= 6)
        {
            rightHandRps = RPS.Paper;
            leftHandRps = RPS.Paper;
            rightArmPose = VillainArmPose.Up;
            leftArmPose = VillainArmPose.Up;
            _vitals.Regenerate(1);
            // Returning here keeps the heal steps out of the alternating pose logic below.
            return;
        }
        rightHandRps = stepIndex == 0 ? RPS.Scissors : RPS.Paper;
        leftHandRps = RPS.Rock;
        if (stepIndex % 2 == 0)
        {
            rightArmPose = VillainArmPose.Forward;
            leftArmPose = VillainArmPose.Up;
        }
        else
        {
            rightArmPose = VillainArmPose.Up;
            leftArmPose = VillainArmPose.Forward;
        }
    }

    private void Awake()
    {
        _vitals = GetComponent<Vitals>();
    }
}
