using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance;
    /// <summary>
    /// Static, so a game revived by video goes on from its score.
    /// </summary>
    public static int score = 0;
    public Text scoreText;

    void Awake()
    {
        instance = instance == null ? this : instance;
    }

    void Start()
    {
        scoreText.text = score.ToString();
    }

    public void UpdateScore()
    {
        score++;
        scoreText.text = score.ToString();
    }

    public static void ResetData()
    {
        score = 0;
    }
}
