// Stand-in for the com.ralvetro.services library: analytics (each event printed and kept), push
// notifications (a push that arrives is pending and opens its notice) and the gift notice.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.ralvetro.services.Analytics
{
    public static class AnalyticsService
    {
        public static List<string> Events = new List<string>();
        public static void Report(string eventName) { Keep(eventName); }
        public static void ReportFortuneWheelWon(int amount) { Keep("Fortune_Wheel_Won " + amount); }
        public static void ReportPlayWithCharacter(string character) { Keep("Play_With_Character " + character); }
        public static void ReportScore(int score) { Keep("Score " + score); }
        static void Keep(string e) { Events.Add(e); Engine.Print("[analytics] " + e); }
    }
}

namespace com.ralvetro.services.PushNotificationService
{
    public static class PushNotificationHandler
    {
        public static bool isPushNotificationPending;
    }

    public class PushNotification
    {
        public static PushNotification Instance = new PushNotification();
        public static bool isNotificationPopUpOpen;

        /// <summary>A push arrives: it is pending and its notice opens.</summary>
        public static void Arrive(string message)
        {
            PushNotificationHandler.isPushNotificationPending = true;
            isNotificationPopUpOpen = true;
            Engine.Print("[push] " + message);
        }

        /// <summary>The notice closes and the push is no longer pending.</summary>
        public void HideNotification()
        {
            isNotificationPopUpOpen = false;
            PushNotificationHandler.isPushNotificationPending = false;
            Engine.Print("[push] notice closed");
        }
    }
}

namespace com.ralvetro.services.Social
{
    /// <summary>The gift notice: a panel with the sender, the picture and the count, shown for three seconds.</summary>
    public class GiftNotification : MonoBehaviour
    {
        public static GiftNotification Instance;
        public GameObject panel;
        public Text sender, count;
        public Image picture;

        void Awake() { Instance = this; }

        public void ShowGiftNotif(string senderName, Sprite senderPicture, int amount)
        {
            panel.SetActive(true);
            sender.text = senderName;
            picture.sprite = senderPicture;
            count.text = "+" + amount;
            Engine.Print("[gift] " + amount + " from " + senderName);
            Invoke("Hide", 3f);
        }

        void Hide() { panel.SetActive(false); }
    }
}
