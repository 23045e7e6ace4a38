/// <summary>
/// Contract for a villain pattern: given a step index, it writes both arm poses and both hand signs
/// through ref parameters.
/// </summary>
public interface IVillainBrain
{
    void PatternStep(int stepIndex, ref VillainArmPose rightArmPose, ref VillainArmPose leftArmPose, ref RPS rightHandRps, ref RPS leftHandRps);
}
