using UnityEngine;

public static class RPSUtils
{
	public static bool Beats(RPS a, RPS b)
	{
		return GetBeater(b) == a;
	}

	/// <summary>
	/// The enum runs Rock, Paper, Scissors, so each sign is beaten by the next one, wrapping round.
	/// </summary>
	public static RPS GetBeater(RPS rps)
	{
		return (RPS)(((int)rps + 1) % 3);
	}

	public static RPS RandomRPS()
	{
		return (RPS)Random.Range(0, 3);
	}
}
