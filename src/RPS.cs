/// <summary>
/// The three rock-paper-scissors signs, valued 0, 1 and 2 in declaration order.
/// </summary>
public enum RPS
{
    Rock,
    Paper,
    Scissors,
}
