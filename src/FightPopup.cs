using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fight with the friend ranked just above the player; its play button starts a game.
/// </summary>
public class FightPopup : MonoBehaviour
{
    public Text rivalName, rivalScore, playerName, playerScore;
    public Image rivalPicture, playerPicture;

    void OnEnable()
    {
        FBActionHandler.tapInFightUI += OnTapInFightUI;
    }

    void OnDisable()
    {
        FBActionHandler.tapInFightUI -= OnTapInFightUI;
    }

    public void SetData(DataFB rival, DataFB player)
    {
        rivalName.text = rival.userName.text;
        rivalScore.text = rival.scoreText.text;
        rivalPicture.sprite = rival.userPic.sprite;
        playerName.text = player.userName.text;
        playerScore.text = player.scoreText.text;
        playerPicture.sprite = player.userPic.sprite;
    }

    void OnTapInFightUI()
    {
        gameObject.SetActive(false);
        Manage.instance.GameStart();
    }
}
