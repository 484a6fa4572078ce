/*
 * Holds one leaderboard row's UI references and the Facebook ID it stands for. Its button handlers
 * pass that single ID to the shared Facebook managers; ID and score are filled in by the code that
 * builds the row.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;


public class DataFB : MonoBehaviour 
{
	public Text userName;
	public Text scoreText;
	public Text rank;
	public Image userPic;
	public GameObject sendGiftButton,challengeButton,inviteButton,logoutButton;
	[HideInInspector]
	public string ID=string.Empty;
	[HideInInspector]
	public string score;

	void Start ()
	{
	}


	public void ChallengeThisUser()
	{
		
			List<string> list = new List<string>{ID};

			FacebookManager.Instance.RequestChallenge (list, Stats.GetBestScore ("Default"));

	
	}
	public void SendGiftToThisUser()
	{

		   List<string> list = new List<string>{ID};

		// Gifting needs a "vc" balance of at least 25; below that the screen shakes and a sound
		// plays instead.
		if(IStore.GetBalance("vc") >= 25)
		{
		FacebookManager.Instance.SendGift(list);
		}  
		else 
		{
			Shaker.instance.Shake();
						SoundManager.instance.PlaySound(SoundManager.instance.sound_NotEnoughRuby);
		}

	}
	public void SendInvites()
	{
		FacebookManager.Instance.InviteNonAppUsers();
	}
	public void Logout()
	{
		FBActionHandler.Instance.FBLogout();
	}
}
