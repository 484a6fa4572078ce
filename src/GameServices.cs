/*
 * Keeps one services object alive across scenes and destroys later copies, caps the frame rate at
 * 60, and when Start runs shows a featured ad with odds of 1 in 4 unless ad removal was bought,
 * since Range(0, 4) returns 0 to 3.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Facebook.Unity;

public class GameServices : MonoBehaviour {
	
	static GameServices Instance;
	
	void Awake () {
		Application.targetFrameRate = 60;
		if(Instance == null) {
			Instance = this;
			DontDestroyOnLoad(transform.gameObject);
		} else {
			Destroy(transform.gameObject);	
		}
	}
	
	void Start() {
        int rand = UnityEngine.Random.Range(0, 4);
        if (rand == 0 && !IStore.IsPurchased(".adremove")) {
            FeaturedAdUi.Show(0, true, 1f, null);
        }
    }
}
