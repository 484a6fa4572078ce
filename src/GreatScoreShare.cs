using UnityEngine;

/// <summary>
/// Celebrates a game that set a new best score, above the last best it celebrated.
/// </summary>
public static class GreatScoreShare
{
    const string KEY_CELEBRATED_SCORE = "keyCelebratedScore";

    public static bool IsToShowGreatScorePopUp()
    {
        return ScoreManager.score >= Stats.GetBestScore("Default") && ScoreManager.score > PlayerPrefs.GetInt(KEY_CELEBRATED_SCORE);
    }

    public static void ShowWowPanda()
    {
        PlayerPrefs.SetInt(KEY_CELEBRATED_SCORE, ScoreManager.score);
        Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.wow_panda)), Notification.TYPE.DOING_GREAT);
    }
}
