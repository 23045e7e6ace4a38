/// <summary>
/// Contract for objects notified of a beat, passed as an integer.
/// </summary>
public interface IRhythmHandler
{
    void OnBeat(int beat);
}
