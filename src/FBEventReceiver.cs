/*
 * Turns each Facebook event fired through FBActionHandler into a menu reaction while this
 * component is enabled. A successful login loads scores and incoming requests, a sent score
 * reloads the list, loaded friend data may show the list, and several failures open the same
 * network-error popup.
 */
using UnityEngine;

public class FBEventReceiver : MonoBehaviour {
	void OnEnable()
	{
		// Subscribing in OnEnable and leaving in OnDisable keeps a disabled or destroyed receiver
		// off the static event.
		FBActionHandler.fbEventHandler += FBEventReceived ;
	}
	
	void OnDisable()
	{
		FBActionHandler.fbEventHandler -= FBEventReceived ;
	}
	private  void FBEventReceived( FB_EVENTS events)
	{
		Debug.Log ("Event Name "+ events.ToString ());
		switch (events)
		{
		case FB_EVENTS.LOGIN_SUCCESS:
				FBActionHandler.Instance.LoadScore();
            FBActionHandler.Instance.GetRequests();
			break;

			case FB_EVENTS.LOGIN_FAILED:
			// A failed login and a logout both hide the friend list, which only acts when rows
			// exist.
			case FB_EVENTS.LOGOUT:
				FBActionHandler.Instance.ShowFriendListUI(false);
				break;

			// Gift success, challenge success and a few failures need no action here.
			case FB_EVENTS.GIFT_SEND_SUCCESS:
				break;

			case FB_EVENTS.GIFT_SEND_FAILED:
				Notification.Notify.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.oops)), Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
				break;

			    case FB_EVENTS.CHALLENGE_SUCCESS:
				break;
					
				case FB_EVENTS.CHALLENGE_FAILED:
                Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
				break;

			case FB_EVENTS.FRIEND_SCORE_SUCCESS:
				// The list is shown only outside gameplay and while the Menu scene is loaded.
				if ( ! GlobalData.isInGamePlay && Application.loadedLevelName == "Menu")
                {	
					FBActionHandler.Instance.ShowFriendListUI(true);
                }
				break;
			
			case FB_EVENTS.FRIEND_SCORE_FAILED:
				break;
			case FB_EVENTS.FRIEND_LIST_SUCCESS:
				// The friends without a score join the list, which then shows as for the scores.
				FBActionHandler.Instance.LoadFriends();
				// C# forbids falling through from a non-empty case, so goto case reuses the show
				// logic.
				goto case FB_EVENTS.FRIEND_SCORE_SUCCESS;
			
			case FB_EVENTS.FRIEND_LIST_FAILED:
				break;

			case FB_EVENTS.SCORE_SEND_SUCCESS:
			// Reloading after a sent score rebuilds the rows with the new score.
			FBActionHandler.Instance.LoadScore();
				break;
		
			case FB_EVENTS.SCORE_SEND_FAILED:
				break;
			
			case FB_EVENTS.CONNECTION_FAILURE:
                Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
				break;

			case FB_EVENTS.SHARE_FAILED:
                Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
				break;

			case FB_EVENTS.INVITE_FAILED:
                Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
				break;
		}

	}
}
