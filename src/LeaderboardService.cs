using UnityEngine;

/// <summary>
/// Reports the game's score to the platform leaderboard.
/// </summary>
public static class LeaderboardService
{
    public const string LEADERBOARD_ID = "leaderboard_best_score";

    public static void ReportScore()
    {
        Social.ReportScore(ScoreManager.score, LEADERBOARD_ID, (bool success) => {
            if (!success)
            {
                Debug.Log("Leaderboard: the score was not reported");
            }
        });
    }
}
