/*
 * Picks the starting mine count in Awake: it reads the best score under "Default", rolls 1 to 100,
 * finds the first Variation whose best-score band holds that score, and takes the mines of that
 * Variation's first Percentage band that holds the roll. Bands include both ends and are checked
 * in array order, so where bands overlap the earlier entry wins.
 */
using UnityEngine;

public class DifficultyManager : MonoBehaviour
{
    public static bool debug = false;
    /// <summary>
    /// It is static so other scripts can read it after Awake; if no Variation matches, the value
    /// set earlier is kept, or 0 if none was set.
    /// </summary>
    public static int initMines = 0;
    public Variation[] variation;

    void Awake()
    {
        int bestScore = Stats.GetBestScore("Default");
        if (debug)
        {
            Debug.Log("Difficulty Manager : BestScore : " + bestScore);
        }
        // Random.Range with ints excludes the upper bound, so the roll runs from 1 to 100.
        int probability = Random.Range(1, 101);
        if (debug)
        {
            Debug.Log("Difficulty Manager : Probability : " + probability);
        }

        for (int varr = 0; varr < variation.Length; varr++)
        {
            if (variation[varr].IsInRange(bestScore))
            {
                initMines = variation[varr].GetMines(probability);
                break;
            }
        }

        if (debug)
        {
            Debug.Log("Difficulty Manager : InitMines : " + initMines);
        }
    }
}


[System.Serializable]
public class Variation
{
    [SerializeField]
    string name;
    public int minBest;
    public int maxBest;
    public Percentage[] percentage;

    public bool IsInRange(int bestScore)
    {
        if (bestScore >= minBest && bestScore <= maxBest)
        {
            if (DifficultyManager.debug)
            {
                Debug.Log("Difficulty Manager : IsInScoreRange : " + name);
            }
            return true;
        }
        return false;
    }

    public int GetMines(int probalility)
    {
        for (int perc = 0; perc < percentage.Length; perc++)
        {
            if (percentage[perc].IsInRange(probalility))
            {
                return percentage[perc].mines;
            }
        }
        if (DifficultyManager.debug)
        {
            Debug.Log("Difficulty Manager : ERROR");
        }
        // A roll that no band covers falls back to 5 mines, for example a roll of 55 when the
        // bands are 1–50 and 60–100.
        return 5;
    }
}

[System.Serializable]
public class Percentage
{
    [SerializeField]
    string name;
    public int min;
    public int max;
    public int mines;

    public bool IsInRange(int probalility)
    {
        if (probalility >= min && probalility <= max)
        {
            if (DifficultyManager.debug)
            {
                Debug.Log("Difficulty Manager : IsInProbabilityRange : " + name);
            }

            return true;
        }

        return false;
    }

    public bool GetMineNumber(int percentage)
    {
        if (min <= percentage && percentage <= max)
        {
            return true;
        }
        return false;
    }
}
