/*
 * Pattern that shows one sign on both hands and flips it between Rock and Scissors on every call,
 * starting with Rock. Steps 0–3 raise both arms and heal one point each. Later steps put the right
 * arm forward and the left arm down.
 */
using UnityEngine;

public class Freddy : MonoBehaviour, IVillainBrain
{
    private RPS _bothRps;
    private Vitals _vitals;

    public void PatternStep(int stepIndex, ref VillainArmPose rightArmPose, ref VillainArmPose leftArmPose, ref RPS rightHandRps, ref RPS leftHandRps)
    {
        if (stepIndex < 4)
        {
            _vitals.Regenerate(1);
        }
        rightHandRps = _bothRps;
        leftHandRps = _bothRps;

        rightArmPose = stepIndex < 4 ? VillainArmPose.Up : VillainArmPose.Forward;
        leftArmPose = stepIndex < 4 ? VillainArmPose.Up : VillainArmPose.Down;

        // The flip happens after the hands are set, so each call shows the value left by the
        // previous call. The sign therefore follows the call count, not stepIndex.
        if (_bothRps == RPS.Rock)
        {
            _bothRps = RPS.Scissors;
        }
        else
        {
            _bothRps = RPS.Rock;
        }
    }

    private void Awake()
    {
        _bothRps = RPS.Rock;
        _vitals = GetComponent<Vitals>();
    }
}
