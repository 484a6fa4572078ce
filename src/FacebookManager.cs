/*
 * Drives the Facebook SDK for login, scores, friend lists, sharing, gifts, challenges and invites.
 * One lazily created instance holds the login state, the user's ID and the last lists fetched.
 * InitFB or LogInFB must run before IsLoggedIn and ID mean anything, and GetFriends must run
 * before RequestChallenge or InviteAppUsers have friendList to read. Results come back in SDK
 * callbacks as FB_EVENTS sent through FBActionHandler.FireFBEvent, not as return values, and all
 * texts come from Localize.
 */
using UnityEngine;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The game's calls to Facebook. Each call fires its outcome through FBActionHandler.FireFBEvent.
/// </summary>
public class FacebookManager
{
    /// <summary>
    /// The same 25 goes into the gift request's data and is taken from the sender's balance.
    /// </summary>
    const int GIFT_STARS = 25;
    const string GIFT_OBJECT_ID = "gift_stars";
    const string CHALLENGE_OBJECT_ID = "fight_challenge";
    static FacebookManager instance;

    public bool IsLoggedIn = false;
    public string ID = string.Empty;
    public List<object> scoresList;
    public List<object> friendList;
    public List<object> invitableFriendList;

    /// <summary>
    /// The instance is created on first use and kept in a static field, so it survives scene loads.
    /// </summary>
    public static FacebookManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FacebookManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Initialises the SDK once, taking up a login that is already there; later calls resume it.
    /// </summary>
    public void InitFB()
    {
        // Once the SDK is initialised, a repeat call only activates the app again.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            return;
        }
        FB.Init(() => {
            FB.ActivateApp();
            // A login left from an earlier session is taken up here without any event being fired.
            if (FB.IsLoggedIn)
            {
                IsLoggedIn = true;
                FetchUserID();
            }
        });
    }

    /// <summary>
    /// Logs in to read the profile and friends, then asks apart for publish_actions, which posting
    /// a score needs.
    /// </summary>
    public void LogInFB()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, (ILoginResult result) => {
            // A failed read login stops here. The publish result's own error is not checked: the
            // outcome follows FB.IsLoggedIn.
            if (result.Error != null)
            {
                FBActionHandler.FireFBEvent(FB_EVENTS.LOGIN_FAILED);
                return;
            }
            FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, (ILoginResult publishResult) => {
                IsLoggedIn = FB.IsLoggedIn;
                FetchUserID();
                FBActionHandler.FireFBEvent(IsLoggedIn ? FB_EVENTS.LOGIN_SUCCESS : FB_EVENTS.LOGIN_FAILED);
            });
        });
    }

    public void FetchUserID()
    {
        // When not logged in, ID keeps its previous value, which is empty at first.
        if (FB.IsLoggedIn)
        {
            ID = AccessToken.CurrentAccessToken.UserId;
        }
    }

    public void CheckNetConnection()
    {
        // Only unreachability fires an event; nothing is fired when the network is reachable.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            FBActionHandler.FireFBEvent(FB_EVENTS.CONNECTION_FAILURE);
        }
    }

    public void QueryScores()
    {
        QueryList("/app/scores?fields=score,user", list => scoresList = list, FB_EVENTS.FRIEND_SCORE_SUCCESS, FB_EVENTS.FRIEND_SCORE_FAILED);
    }

    public void GetFriends()
    {
        QueryList("/me/friends?fields=id,name", list => friendList = list, FB_EVENTS.FRIEND_LIST_SUCCESS, FB_EVENTS.FRIEND_LIST_FAILED);
    }

    void QueryList(string query, Action<List<object>> keep, FB_EVENTS success, FB_EVENTS failure)
    {
        FB.API(query, HttpMethod.GET, (IGraphResult result) => {
            if (result.Error != null)
            {
                FBActionHandler.FireFBEvent(failure);
                return;
            }
            // The list is kept before the success event fires, so listeners can read scoresList or
            // friendList at once.
            keep((List<object>)result.ResultDictionary["data"]);
            FBActionHandler.FireFBEvent(success);
        });
    }

    public void SendScore(int score)
    {
        // The score is sent as a string form value.
        Dictionary<string, string> scoreData = new Dictionary<string, string> { { "score", score.ToString() } };
        FB.API("/me/scores", HttpMethod.POST, (IGraphResult result) => {
            FBActionHandler.FireFBEvent(result.Error == null ? FB_EVENTS.SCORE_SEND_SUCCESS : FB_EVENTS.SCORE_SEND_FAILED);
        }, scoreData);
    }

    public void ShareScoreOnFB(Action<bool> done, int score)
    {
        // done gets the outcome before any failure event fires.
        FB.ShareLink(null, Text(() => Messages.shared_title), string.Format(Text(() => Messages.just_managed_a_score), score), null, (IShareResult result) => {
            done(result.Error == null);
            if (result.Error != null)
            {
                FBActionHandler.FireFBEvent(FB_EVENTS.SHARE_FAILED);
            }
        });
    }

    /// <summary>
    /// A gift of 25 stars; once it is sent, the stars leave the sender's balance.
    /// </summary>
    public void SendGift(List<string> ids)
    {
        FB.AppRequest(Text(() => Messages.these_stars_are), OGActionType.SEND, GIFT_OBJECT_ID, ids, GIFT_STARS.ToString(), Text(() => Messages.send_gift), (IAppRequestResult result) => {
            if (result.Error != null)
            {
                FBActionHandler.FireFBEvent(FB_EVENTS.GIFT_SEND_FAILED);
                return;
            }
            // Stars are taken only after the request succeeds, so a failed send keeps the balance.
            CurrencyManager.instance.TakeVirtualCurrency(GIFT_STARS);
            FBActionHandler.FireFBEvent(FB_EVENTS.GIFT_SEND_SUCCESS);
        });
    }

    /// <summary>
    /// Challenges those friends to beat the score, or every friend when ids is null.
    /// </summary>
    public void RequestChallenge(List<string> ids, int score)
    {
        // With ids null, the request goes to every fetched friend; if friendList was never
        // fetched, Ids returns null too.
        FB.AppRequest(Text(() => Messages.challenge) + " " + score, OGActionType.TURN, CHALLENGE_OBJECT_ID, ids ?? Ids(friendList), score.ToString(), Text(() => Messages.challenge), (IAppRequestResult result) => {
            FBActionHandler.FireFBEvent(result.Error == null ? FB_EVENTS.CHALLENGE_SUCCESS : FB_EVENTS.CHALLENGE_FAILED);
        });
    }

    public void InviteAppUsers()
    {
        Invite(friendList);
    }

    public void InviteNonAppUsers()
    {
        Invite(invitableFriendList);
    }

    void Invite(List<object> people)
    {
        FB.AppRequest(Text(() => Messages.download_this_amazing_game), Ids(people), "invite", Text(() => Messages.invite_your_friends), (IAppRequestResult result) => {
            if (result.Error != null)
            {
                FBActionHandler.FireFBEvent(FB_EVENTS.INVITE_FAILED);
            }
        });
    }

    static List<string> Ids(List<object> people)
    {
        // Each entry must be a dictionary with an "id" key, as in the Graph lists kept above.
        return people == null ? null : people.Select(person => ((Dictionary<string, object>)person)["id"].ToString()).ToList();
    }

    static string Text(System.Linq.Expressions.Expression<Func<string>> message)
    {
        // GetMemberName turns the expression's Messages member into the key GetTextValue looks up,
        // so texts are chosen by member, not by string literal.
        return Localize.Instance.GetTextValue(Localize.GetMemberName(message));
    }
}
