using UnityEngine;

/// <summary>
/// Per world, kept in PlayerPrefs: best score, games played, total score and time spent in seconds.
/// </summary>
public static class Stats
{
    const string KEY_BEST_SCORE = "keyBestScore_";
    const string KEY_GAME_PLAYED = "keyGamePlayed_";
    const string KEY_TOTAL_SCORE = "keyTotalScore_";
    const string KEY_TIME_SPENT = "keyTimeSpent_";

    /// <summary>
    /// Counts one finished game of that world.
    /// </summary>
    public static void UpdateStats(int score, float time, string world)
    {
        PlayerPrefs.SetInt(KEY_GAME_PLAYED + world, GetGamePlayed(world) + 1);
        PlayerPrefs.SetInt(KEY_TOTAL_SCORE + world, PlayerPrefs.GetInt(KEY_TOTAL_SCORE + world) + score);
        PlayerPrefs.SetInt(KEY_TIME_SPENT + world, PlayerPrefs.GetInt(KEY_TIME_SPENT + world) + (int)time);
        if (score > GetBestScore(world))
        {
            PlayerPrefs.SetInt(KEY_BEST_SCORE + world, score);
        }
    }

    public static int GetBestScore(string world)
    {
        return PlayerPrefs.GetInt(KEY_BEST_SCORE + world);
    }

    public static int GetGamePlayed(string world)
    {
        return PlayerPrefs.GetInt(KEY_GAME_PLAYED + world);
    }
}
