/*
 * Pattern that for steps 0–3 keeps both arms down, alternates Rock and Paper on both hands, and
 * heals one point per step. From step 4 on, both hands show Rock. The arms then alternate: even
 * steps put the right arm up and the left forward, odd steps put the right arm forward and the
 * left down.
 */
using UnityEngine;

public class Rocky : MonoBehaviour, IVillainBrain
{
    private RPS _bothRps;
    private Vitals _vitals;

    public void PatternStep(int stepIndex, ref VillainArmPose rightArmPose, ref VillainArmPose leftArmPose, ref RPS rightHandRps, ref RPS leftHandRps)
    {
        // The heal test matches the first-phase test below. Both run before the shared sign is
        // copied to the hands.
        if (stepIndex < 4)
        {
            _vitals.Regenerate(1);
        }
        if (stepIndex < 4)
        {
            rightArmPose = leftArmPose = VillainArmPose.Down;
            _bothRps = stepIndex % 2 == 0 ? RPS.Rock : RPS.Paper;
        }
        else
        {
            if (stepIndex % 2 == 0)
            {
                rightArmPose = VillainArmPose.Up;
                leftArmPose = VillainArmPose.Forward;
            }
            else
            {
                rightArmPose = VillainArmPose.Forward;
                leftArmPose = VillainArmPose.Down;
            }
            _bothRps = RPS.Rock;
        }
        rightHandRps = _bothRps;
        leftHandRps = _bothRps;
    }

    private void Awake()
    {
        _bothRps = RPS.Rock;
        _vitals = GetComponent<Vitals>();
    }
}
