/*
 * Villain pattern that turns a step index into arm poses and one sign shown on both hands. On step
 * 6 and later it also heals itself by one point. It fetches Vitals from its own GameObject in
 * Awake, so that component must be present before PatternStep runs.
 */
using UnityEngine;

public class Barber : MonoBehaviour, IVillainBrain
{
    private RPS _bothRps;
    private Vitals _vitals;

    public void PatternStep(int stepIndex, ref VillainArmPose rightArmPose, ref VillainArmPose leftArmPose, ref RPS rightHandRps, ref RPS leftHandRps)
    {
        // From step 6 on, each call heals one point before the pose is chosen.
        if (stepIndex >= 6)
        {
            _vitals.Regenerate(1);
        }

        if (stepIndex < 4)
        {
            if (stepIndex % 2 == 0)
            {
                rightArmPose = VillainArmPose.Up;
                leftArmPose = VillainArmPose.Forward;
            }
            else
            {
                rightArmPose = VillainArmPose.Forward;
                leftArmPose = VillainArmPose.Up;
            }
            // For steps 0–3 the arms swap on every step, with the right arm up on even steps. The
            // sign is Scissors for steps 0–2 and Paper for step 3.
            _bothRps = stepIndex < 3 ? RPS.Scissors : RPS.Paper;
        }
        else if (stepIndex < 6)
        {
            if (stepIndex % 2 == 0)
            {
                rightArmPose = VillainArmPose.Up;
                leftArmPose = VillainArmPose.Forward;
            }
            else
            {
                rightArmPose = VillainArmPose.Forward;
                leftArmPose = VillainArmPose.Up;
            }
            // Same shape shifted by four steps: Scissors on step 4 and Paper on step 5.
            _bothRps = stepIndex < 5 ? RPS.Scissors : RPS.Paper;
        }
        else
        {
            rightArmPose = VillainArmPose.Up;
            leftArmPose = VillainArmPose.Up;
            _bothRps = RPS.Rock;
        }
        // Both hands copy one value, so they never differ.
        rightHandRps = _bothRps;
        leftHandRps = _bothRps;
    }

    private void Awake()
    {
        _bothRps = RPS.Rock;
        _vitals = GetComponent<Vitals>();
    }
}
