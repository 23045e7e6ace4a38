/*
 * Boss pattern that reads one sign per step from an eight-entry table and shows it in one hand,
 * while the other hand holds Rock and is raised. Even steps use the right hand, odd steps the
 * left. Any step whose entry is Rock heals one point, so steps 0, 3, 6 and 7 heal.
 */
using UnityEngine;

public class Boss : MonoBehaviour, IVillainBrain
{
    private Vitals _vitals;
    private RPS[] _sequence = new RPS[] {
        RPS.Rock, RPS.Paper, RPS.Scissors,
        RPS.Rock, RPS.Paper, RPS.Scissors,
        RPS.Rock, RPS.Rock
    };

    public void PatternStep(int stepIndex, ref VillainArmPose rightArmPose, ref VillainArmPose leftArmPose, ref RPS rightHandRps, ref RPS leftHandRps)
    {
        // The table is indexed directly, so stepIndex must be 0–7 or IndexOutOfRangeException is
        // thrown.
        if (_sequence[stepIndex] == RPS.Rock)
        {
            _vitals.Regenerate(1);
        }
        if (stepIndex % 2 == 0)
        {
            rightHandRps = _sequence[stepIndex];
            leftHandRps = RPS.Rock;
            rightArmPose = VillainArmPose.Forward;
            leftArmPose = VillainArmPose.Up;
        }
        else
        {
            leftHandRps = _sequence[stepIndex];
            rightHandRps = RPS.Rock;
            rightArmPose = VillainArmPose.Up;
            leftArmPose = VillainArmPose.Forward;
        }
    }

    private void Awake()
    {
        _vitals = GetComponent<Vitals>();
    }
}
