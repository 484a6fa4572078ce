/*
 * Holds a serialized array of characters and exposes it through static members backed by the first
 * instance to wake.
 */
using UnityEngine;

public class CharacterManager : MonoBehaviour {

    [SerializeField]
    Character[] characters;
    static CharacterManager instance;

    void Awake(){
        instance = instance == null ? this : instance;
    }

    public static Character[] Characters {
        get {
            return instance.characters;
        }
    }

    public static Character Get(string id){
        for (int i = 0; i < instance.characters.Length; i++)
        {
            if (instance.characters[i].Id == id)
            {
                return instance.characters[i];
            }
        }
        // An id with no match falls back to the first character.
        return instance.characters[0];
    }
}
