/*
 * Holds the English texts shown to the player as public static strings, so any code can read them
 * without an instance. They are fields rather than constants, so they can be reassigned at run
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Messages {

    public static string avg = "AVERAGE";
    public static string best_score = "Best Score";
    public static string best = "BEST";
    public static string cancel = "CANCEL";
    public static string congratulation = "CONGRATULATION!";
    /// <summary>
    /// Two literals joined at compile time into one share message.
    /// </summary>
    public static string download_this_amazing_game = "#mineboom is so much FUN!!!" +
                                                   "Download this amazing game! https://link.example/download";
    public static string game_over = "GAME OVER";
    public static string game_played = "GAME PLAYED";
    public static string enjoying_the_game = "Enjoying the game? If you have a minute, please leave us a review!";
    public static string language = "LANGUAGE";
    public static string more_games = "MORE GAMES";
    public static string no = "NO";
    public static string oops = "OOPS!";
    public static string ok = "OK";
    public static string paused = "PAUSED";
    public static string purchase = "PURCHASE";
    public static string rate = "RATE";
    public static string resume = "RESUME";
    public static string resume_game = "RESUME GAME?";
    public static string removed_all_ad = "Removed all ADS!!";
    public static string restored_all_items = "Restored all items!";
    /// <summary>
    /// The same hashtag that opens download_this_amazing_game and appears in just_managed_a_score.
    /// </summary>
    public static string shared_title = "#mineboom";
    public static string share = "SHARE";
    public static string successfully_purchased = "Successfully Purchased";
    public static string score = "Score";
    public static string stats = "STATS";
    public static string settings = "SETTINGS";
    public static string total_score = "TOTAL SCORE";
    public static string time_spent = "TIME SPENT";
    public static string tutorial = "TUTORIAL";
    public static string there_was_a_problem_connection_to_the_network = "There was a problem connecting to the network! Try again.";
    public static string there_was_a_problem_during_purchase = "There was a problem during purchase! Please try again.";
    public static string there_was_a_problem_during_restore_purchase = "There was a problem during restore purchase! Please try again.";
    /// <summary>
    /// The two cancel messages differ only in what was not earned: a bonus life in one case and
    /// stars in the incentive bonus.
    /// </summary>
    public static string video_stopped_by_user = "Video cancelled - No bonus life acquired";
    public static string video_stopped_by_user_in_incentive_bonus = "Video cancelled - No stars acquired!";
    public static string yes = "YES";

    public static string currency = "Star";
    public static string challenge = "CHALLENGE";
    public static string connect = "CONNECT";
    public static string invite_your_friends = "INVITE";
    /// <summary>
    /// {0} is a string.Format placeholder for the score, so formatting with 1200 gives "...a score
    /// in #mineboom of 1200! ...".
    /// </summary>
    public static string just_managed_a_score = "Just managed a score in #mineboom of {0}! Download the game at https://link.example/score";
    public static string send_gift = "SEND GIFT";
    public static string these_stars_are = "These stars are yours!";
    public static string you = "You";

    public static string share_anyway = "Share Anyway";
    public static string accept = "Accept";
    public static string access_permission = "Access Permission";
    public static string needs_read_write = "MineBoom needs read and write permission to include screenshot in your share message.";
    public static string exit = "Exit";
    public static string quit_game = "Quit The Game ?";

    public static string wow_panda = "Great score! Let your buddies know about it by sharing now!";
}
