using UnityEngine;

/// <summary>
/// A playable character; Id is its store item id.
/// </summary>
[System.Serializable]
public class Character
{
    public string Id;
    public Sprite Sprite;
}
