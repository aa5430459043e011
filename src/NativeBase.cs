using UnityEngine;

/// <summary>
/// The platform side of the game: requests by action and leaderboard scores.
/// </summary>
public abstract class NativeBase : ScriptableObject
{
	// Leaderboard ids.
	public string bestScore = "bestScore";
	public string highestCombo = "highestCombo";
	public string highestKilledWolf = "highestKilledWolf";
	public string highestSavedSheep = "highestSavedSheep";

	public abstract void Request(NativeParamBase param);

	public abstract void ReportScore(string boardID, int score);
}
