/*
 * Static score and flags shared by every scene for the life of the process; Manage and Navigation
 * read and write several of them, and nothing here resets them.
 */
using UnityEngine;

public class GlobalData {
	public static int score = 0;
	public static bool isInGamePlay = false;
	public static bool isInGameOver = false;
	public static bool ballRondomness = false;
	public static bool canCollide = true;
	public static bool debugMode = false;
    public static bool isInPause = false;
    public static bool isInTutorial = false;
    public static bool isGameOver = false;
}
