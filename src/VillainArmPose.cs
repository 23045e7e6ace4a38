/// <summary>
/// The three poses a villain arm can take in a pattern step.
/// </summary>
public enum VillainArmPose
{
    Up, Down, Forward
}
