/*
 * Pattern that keeps one sign on both hands. The sign is picked at random in Start and, on step 0,
 * replaced by RPSUtils.GetBeater of itself. Both arms stay up except the right arm on step 2 and
 * the left arm on step 3, which go forward. This pattern never heals.
 */
using UnityEngine;

public class Hans : MonoBehaviour, IVillainBrain
{
    private RPS _bothRps;

    public void PatternStep(int stepIndex, ref VillainArmPose rightArmPose, ref VillainArmPose leftArmPose, ref RPS rightHandRps, ref RPS leftHandRps)
    {
        if (stepIndex == 2)
        {
            rightArmPose = VillainArmPose.Forward;
        }
        else
        {
            rightArmPose = VillainArmPose.Up;
        }

        if (stepIndex == 3)
        {
            leftArmPose = VillainArmPose.Forward;
        }
        else
        {
            leftArmPose = VillainArmPose.Up;
        }

        if (stepIndex == 0)
        {
            _bothRps = RPSUtils.GetBeater(_bothRps);
        }
        rightHandRps = _bothRps;
        leftHandRps = _bothRps;
    }

    private void Start()
    {
        _bothRps = RPSUtils.RandomRPS();
    }
}
