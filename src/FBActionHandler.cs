/*
 * Drives the Facebook side of the menu: a single persistent instance starts the SDK, forwards
 * button actions to FacebookManager, and builds a ranked friend list first from the scores list
 * and then from the plain friends list. LoadScore clears the scores and starts a coroutine that
 * waits for them, then LoadScorePanel runs and a friends query follows. Rows are keyed by user ID
 * in scorePresent, so LoadFriends adds only friends with no score row. userCount and userRank, set
 * while rows are built, drive list centering and which rows the fight popup uses. Incoming app
 * requests are deleted and turned into a "vc" grant with a notification.
 */
using Facebook.Unity;
using com.ralvetro.services.Social;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FBActionHandler : MonoBehaviour {
	/// <summary>
	/// Raised through FireFBEvent; listeners such as FBEventReceiver attach while enabled.
	/// </summary>
	public delegate void FBEventHandler( FB_EVENTS events );
	public static event FBEventHandler fbEventHandler ;
	
	public delegate  void TapInFightUI();
	public static event TapInFightUI tapInFightUI ;
	public int UserCount
	{
		get{ return userCount;}
	}
    public GameObject FBScrollRow;
    public GameObject FBScrollViewList;
	public GameObject friendList;
    public FightPopup fightPopup;
	/// <summary>
	/// 1-based position of the signed-in user's row in the list; stays 0 when the user has no score
	/// row.
	/// </summary>
	int userRank;
	int myScore;
	/// <summary>
	/// Rows built so far, which is also the rank written on the next row.
	/// </summary>
	int userCount;
	/// <summary>
	/// User IDs that already have a row, so LoadFriends skips them; cleared by LoadScorePanel.
	/// </summary>
	Dictionary<string,bool> scorePresent = new Dictionary<string,bool>();
	int friendLoadedCount;
	public bool IsLoggedIn
	{
		get{ return FacebookManager.Instance.IsLoggedIn;}
	}
    public static FBActionHandler Instance;
	
    /// <summary>
    /// A static event with no handlers is null, hence the check before invoking it.
    /// </summary>
    public static void FireFBEvent( FB_EVENTS events)
	{
		if ( fbEventHandler != null) {
			fbEventHandler(events);		
		}
	}
	
	/// <summary>
	/// Keeps the first instance across scene loads and destroys any later copy, so only the first
	/// instance calls InitFB here.
	/// </summary>
	void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
			FacebookManager.Instance.InitFB();
		}
        else
        {
            Destroy(gameObject);
		}
	}

	public void StartPlay() {
		if ( tapInFightUI != null) {
			tapInFightUI ();
		}
	}

	public void GetFriends()
	{
		FacebookManager.Instance.GetFriends ();
		GetInvitableFriends ();
	}

	public void GetRequests()
	{
		// The response is handled in RequestResponse.
		FB.API("/me/apprequests?fields=data,from,to,id,object", Facebook.Unity.HttpMethod.GET, RequestResponse);
	}

	public void CheckFBConnection()
	{
		FacebookManager.Instance.CheckNetConnection ();
	}

	/// <summary>
	/// For each pending app request, looks up the request's object, and when that object carries a
	/// type, deletes the request and then gives 25 "vc" with a notification.
	/// </summary>
	public void RequestResponse(IGraphResult result)
	{

		if (result.Error == null)

		{
			var message = FBIntegration.Util.DeserializeJSONRequest(result.RawResult);
			var data = message ["data"] as List<object>;
			for (int i = 0; i < data.Count; i++) {
				var item = data[i] as Dictionary <string, object>;
				var sender = item ["from"] as Dictionary <string,object>;
				var receiver = item ["to"] as Dictionary <string,object>;


				var fromName = sender ["name"] as string;
				var fromID = sender ["id"] as string;
				var obID = item ["id"] as string; 
				if ( item.ContainsKey("message")) {

					var senderMessage = item["message"] as string;
					//sender message
					Debug.Log("Sender message: " + senderMessage);
				}
				var toName = receiver ["name"] as string;
				var toID = receiver ["id"] as string;
				// A second query reads the object and sender of this request by its ID.
				FB.API(
				string.Format ("{0}?fields=object,from", obID),
					Facebook.Unity.HttpMethod.GET,
					(IGraphResult graphResult) => {
						if ( graphResult.ResultDictionary.ContainsKey("object")) {
							var graphAction = graphResult.ResultDictionary["object"] as Dictionary <string, object>;
							if ( graphAction.ContainsKey ( "type")) {
								int starCount = 25;
								if(graphAction["id"].ToString() == "YOUR_FIGHT_CHALLENGE_OBJECT_ID")
								{
									starCount = 25;
								}
								Debug.Log("you got " + starCount + " stars from " + fromName + " " + fromID);
								
								FB.API(obID, Facebook.Unity.HttpMethod.DELETE,
								       (IGraphResult myGraphresult) => {
									// A request that stays pending is granted when it is deleted.
									if (myGraphresult.Error != null) {
										return;
									}
									FB.API(FBIntegration.Util.GetPictureURL(fromID.ToString(), 128, 128), Facebook.Unity.HttpMethod.GET,
									       (IGraphResult pictureResult) => {

												// The grant comes before the error check, so a
												// failed picture load still credits the gift and
												// only skips the notification.
												IStore.Give("vc", starCount);
										if (pictureResult.Error != null)
										{
											Debug.Log(pictureResult.Error);
										}
										else
											{
												// The sprite covers the full 128x128 texture
												// requested above, with a bottom-left pivot.
												var profSprite = Sprite.Create(pictureResult.Texture, new Rect(0, 0, 128, 128), new Vector2(0, 0));

												GiftNotification.Instance.ShowGiftNotif(fromName,profSprite,starCount);
											}
									});
								});
							}
						}
					});
			}

		}
		else
		{
			Debug.Log ("Something went wrong. " + result.Error);
		}
	}

	/// <summary>
	/// Static, so it runs without an instance; the result replaces
	/// FacebookManager.invitableFriendList.
	/// </summary>
	public static void GetInvitableFriends ()
	{
		string queryString = "/me/invitable_friends?fields=id,first_name";
		FB.API(queryString, Facebook.Unity.HttpMethod.GET, GetInvitableFriendsCallback);
	}
	
	static void GetInvitableFriendsCallback(IGraphResult result)
	{
		Debug.Log ("GetInvitableFriendsCallback");
		if (result.Error != null)
		{
			Debug.Log(result.Error);
		}
		else
		{
			Debug.Log(result.RawResult);
			object friendListRaw;
			// When the response has no data key, the stored list is left as it was.
			if (result.ResultDictionary.TryGetValue("data", out friendListRaw))
			{	
				List<object> friendList = (List<object>)friendListRaw;
				FacebookManager.Instance.invitableFriendList = (List<object>) friendListRaw;
			}
		}	
	}

	/// <summary>
	/// On resume (pauseStatus false) the SDK is initialised again.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if ( pauseStatus == false) {
			FacebookManager.Instance.InitFB ();
		}
	}

	public void FBLogin()
	{
		// Records that the login button was pressed before the login starts.
		PlayerPrefs.SetInt("FBLoginPressed",1);
		FacebookManager.Instance.LogInFB();
	}
	public void FBLogout()
	{
		// Clears FacebookManager's flag as well, then fires LOGOUT, which FBEventReceiver turns
		// into hiding the friend list.
		FB.LogOut ();
		FacebookManager.Instance.IsLoggedIn = false;
		FireFBEvent (FB_EVENTS.LOGOUT);
	}

	/// <summary>
	/// Only a successful share is reported to analytics, as Score_Shared.
	/// </summary>
	public void ShareScoreOnFB(int score)
	{
        FacebookManager.Instance.ShareScoreOnFB((bool success) => {
            if (success) {
                com.ralvetro.services.Analytics.AnalyticsService.Report("Score_Shared");
            }
		}, score);

    }

    public void Invite()
    {
        Debug.Log("invite pressed");
		FacebookManager.Instance.InviteAppUsers();
    }
    public void InviteAppUsers()
    {
        FacebookManager.Instance.InviteAppUsers();
    }
	public void LoadScore()
	{
		// Nulling scoresList first makes WaitForLoadScorePanel wait for this query's result rather
		// than an old list.
		FacebookManager.Instance.scoresList = null;
		FacebookManager.Instance.friendList = null;
		StartCoroutine(WaitForLoadScorePanel());
        FacebookManager.Instance.QueryScores();
		GetInvitableFriends ();

	}

	public void SendScore(int score)
	{
		PublishPermission(score);
	}
	/// <summary>
	/// Polls once per frame while scoresList is null, so it keeps waiting for as long as no scores
	/// arrive.
	/// </summary>
	IEnumerator WaitForLoadScorePanel()
    {
		Debug.Log ("wait for 1");
		while(FacebookManager.Instance.scoresList == null)
		{
			yield return null;
		}
		Debug.Log ("wait for 2");
		LoadScorePanel();
		// The friends without a score are ranked after these rows, once their list comes.
		FacebookManager.Instance.GetFriends();
	}
	/// <summary>
	/// True only when logged in and the user's row is below the top, so a row exists one rank
	/// higher to challenge.
	/// </summary>
	public bool isFightAvailable()
	{
		Debug.Log ("user rank "+ userRank);
		return FB.IsLoggedIn && userRank>1;
	}
	public void ShowFightUI(bool value)
	{
        fightPopup.gameObject.SetActive(value);
        // Children follow rank order, so index userRank-2 is the row just above the player and
        // userRank-1 the player's own; with userRank 3 these are children 1 and 2.
        DataFB rivalData = FBScrollViewList.transform.GetChild(userRank - 2).GetComponent<DataFB>();
        DataFB playerData = FBScrollViewList.transform.GetChild(userRank - 1).GetComponent<DataFB>();
        fightPopup.SetData(rivalData, playerData);
	}
    public void ShowFriendListUI(bool value)
    {
		// The list is shown or hidden only once at least one row exists.
		if ( userCount > 0) {
        	Instance.friendList.SetActive(value);
		}
    }

	/// <summary>
	/// Rebuilds each non-blank score label in the current language, so zero scores left blank stay
	/// blank, and renames the signed-in user's row.
	/// </summary>
	public void UpdateScoreLocalization()
	{
		for (int i = 0; i < FBScrollViewList.transform.childCount; i++)
		{
			DataFB row = FBScrollViewList.transform.GetChild(i).GetComponent<DataFB>();
			if(row.scoreText.text.ToString() != string.Empty)
			{
				row.scoreText.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.score)) + "    " + row.score;
			}
			if(row.ID == FacebookManager.Instance.ID)
			{
				row.userName.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.you));
			}

		}
	}
	public void RepositionFriendList()
	{
		// Centers the player's row: middle is the center index of the rows, and each rank step
		// shifts the list by 492 units. With 5 rows and rank 1, middle is 2 and the list moves
		// 2*492 = 984; with rank 3 it moves 0.
		float middle = (userCount-1)/(2f);
		float adjustment = ((middle - (userRank-1)))*(246f*(2f));
		FBScrollViewList.transform.localPosition = new Vector3 (adjustment,FBScrollViewList.transform.localPosition.y,0);
	}

    /// <summary>
    /// Appends a row for each friend whose ID has no row yet, continuing the rank numbering after
    /// the scored rows, with score "0" and a blank score label.
    /// </summary>
    public void LoadFriends()
    {
		foreach (object friend in FacebookManager.Instance.friendList)
		{
			var entry = (Dictionary<string, object>)friend;

			var score = "0";
			var userName = string.Empty;
			var profileURL = string.Empty;

			userName = entry["name"].ToString();

			profileURL = entry["id"].ToString();
			if ( scorePresent.ContainsKey(profileURL)){
				continue;
			}
			// Marking the ID also stops the same friend from being added twice from friendList.
			scorePresent[profileURL] = true;
			userCount ++;
			GameObject rowGO = Instantiate (FBScrollRow) as GameObject;
			rowGO.transform.SetParent (FBScrollViewList.transform); 
			rowGO.transform.localScale = Vector3.one;
			rowGO.transform.localRotation = Quaternion.identity;
			rowGO.transform.localPosition = Vector3.zero;
			DataFB data = rowGO.GetComponent<DataFB>();
			data.userName.text = userName;
			data.rank.text = userCount.ToString ();

			data.scoreText.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.score)) + "    " + score;
			data.scoreText.text = "";

			data.ID = profileURL;
			data.score = score;
			Image UserAvatar = data.userPic;
			// Re-centers on the player after each added row, since the row count, and so the
			// middle index, has grown.
			float middle = (userCount-1)/(2f);
			float adjustment = ((middle - (userRank-1)))*(246f*(2f));
			FBScrollViewList.transform.localPosition = new Vector3 (adjustment,FBScrollViewList.transform.localPosition.y,0);
			// The picture arrives later; the captured Image is checked for null in case the row
			// was destroyed meanwhile.
			FB.API(FBIntegration.Util.GetPictureURL(profileURL, 128, 128), Facebook.Unity.HttpMethod.GET, (IGraphResult pictureResult) =>
			{
				if (pictureResult.Error != null)
				{
					Debug.Log(pictureResult.Error);
				}
				else if(UserAvatar != null)
				{
					UserAvatar.sprite = Sprite.Create(pictureResult.Texture, new Rect(0, 0, 128, 128), new Vector2(0, 0));
				}
			});

		}
    }
	/// <summary>
	/// Destroys the existing rows and resets count, rank and the ID set, then adds one row per
	/// scores entry in list order, so each rank is the entry's position.
	/// </summary>
	public void LoadScorePanel()
	{
        foreach(Transform child in FBScrollViewList.transform)
        {
            Destroy(child.gameObject);
        }
		userCount = 0;
		userRank = 0;
		scorePresent.Clear ();
        foreach (object score in FacebookManager.Instance.scoresList)
        {
			userCount++;
            var entry = (Dictionary<string, object>)score;
        
            var scorex = string.Empty;
            var userName = string.Empty;
			var profileURL = string.Empty;

            var user = (Dictionary<string, object>)entry["user"];

            scorex = entry["score"].ToString();
            userName = user["name"].ToString();
            profileURL = user["id"].ToString();

            GameObject rowGO = Instantiate (FBScrollRow) as GameObject;
			rowGO.transform.SetParent (FBScrollViewList.transform); 
            rowGO.transform.localScale = Vector3.one;
            rowGO.transform.localRotation = Quaternion.identity;
            rowGO.transform.localPosition = Vector3.zero;
            DataFB data = rowGO.GetComponent<DataFB>();
            data.userName.text = userName;
			data.rank.text = userCount.ToString ();
            data.ID = profileURL;
			data.scoreText.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.score)) + "    " + scorex;
			// A zero score shows as blank text, which UpdateScoreLocalization then leaves alone.
			if( int.Parse(scorex) == 0 || scorex == string.Empty)
            {
				data.scoreText.text = string.Empty;
            }
            data.score = scorex;
			scorePresent [profileURL] = true;
             Image UserAvatar = data.userPic;
             Debug.Log("FB IDS " + data.ID + " " + FacebookManager.Instance.ID);
            // The signed-in user's row records the rank, swaps the gift and challenge buttons for
            // invite and logout, and centers the list using the scores count, as
            // RepositionFriendList does with userCount.
            if (data.ID == FacebookManager.Instance.ID)
            {
                userRank = userCount;
                data.sendGiftButton.SetActive(false);
                data.challengeButton.SetActive(false);
                data.userName.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.you));
                data.inviteButton.SetActive(true);
                data.logoutButton.SetActive(true);
				float middle = (FacebookManager.Instance.scoresList.Count-1)/(2f);
				float adjustment = ((middle - (userRank-1)))*(246f*(2f));
				FBScrollViewList.transform.localPosition = new Vector3 (adjustment,FBScrollViewList.transform.localPosition.y,0);
            }
			FB.API(FBIntegration.Util.GetPictureURL(profileURL, 128, 128), Facebook.Unity.HttpMethod.GET, (IGraphResult pictureResult) =>
            {
                if (pictureResult.Error != null)
                {
                    Debug.Log(pictureResult.Error);
                }
                else if(UserAvatar != null)
                {
                    UserAvatar.sprite = Sprite.Create(pictureResult.Texture, new Rect(0, 0, 128, 128), new Vector2(0, 0));
                }
            });
        }
    }

	public void Challenges()
	{
		// null recipients and a score of 0 go straight to RequestChallenge.
		FacebookManager.Instance.RequestChallenge (null, 0);
	}

	public void PublishPermission(int score)
	{
		// Nothing is sent when logged out or when the score is zero.
		if (!Instance.IsLoggedIn || score==0)
        {
			return;
        }
		// Kept for PublishAuthCallBack, which sends this score after a successful login result.
		myScore = score;
		// Without publish_actions on the current token, the score is not sent.
		if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
		{
			FacebookManager.Instance.SendScore(score);
		}
	}
	private void PublishAuthCallBack(ILoginResult result)
	{
		Debug.Log("publish "+ result);
		if (result.Error != null)
		{
			Debug.Log(result.Error);
		}
		else
		{
			FacebookManager.Instance.SendScore(myScore);
		}
	}

}
