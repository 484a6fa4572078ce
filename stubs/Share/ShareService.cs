// Stand-in for the device's share sheet: prints and keeps what it would send.
using System.Collections.Generic;
using UnityEngine;

public class ShareService : MonoBehaviour
{
    public static ShareService instance;
    public static List<string> Shared = new List<string>();

    void Awake() { instance = instance == null ? this : instance; }

    /// <summary>Shares a screenshot of the game.</summary>
    public void Share() { Keep("screenshot"); }

    public void Share(string title, string text) { Keep(title + ": " + text); }

    static void Keep(string what) { Shared.Add(what); Engine.Print("[share] " + what); }
}
