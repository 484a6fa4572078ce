/*
 * If Localize exists, replaces this object's Text content with the localized value keyed by the
 * object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocalization : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (Localize.Instance != null)
        {
            this.gameObject.GetComponent<Text>().text = Localize.Instance.GetTextValue(this.gameObject.name);
        }
    }
}
