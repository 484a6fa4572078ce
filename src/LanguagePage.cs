/*
 * Highlights the button of the active language and switches the language when a button is tapped.
 * A button's GameObject name also serves as the language id passed to Localize, and each button
 * needs a child named "BG" with an Image whose sprite is swapped. ExecuteInEditMode makes the
 * highlighting in Start also run in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LanguagePage : MonoBehaviour {

    public GameObject parent;
    public Text languageTitle;

    public Sprite selectedLanguageButtonSprite;
    public Sprite deselectedLanguageButtonSprite;
    public GameObject[] buttons;


    void Start() {
    	SelectAndDeselect(Localize.currentLanguage);
    }

    public void ChangeLanguage(GameObject g) {
        // Enlarges the tapped button to 110% over 0.1 seconds, then shrinks it back to normal in
        // the callback.
        Helper.ZoomTo(g, Vector3.one, Vector3.one * 1.1f, 0.1f, () => {
            Helper.ZoomTo(g, Vector3.one * 1.1f, Vector3.one, 0.1f, null);
        });

        Localize.Instance.ChangeLanguage(g.name);

        languageTitle.text = Localize.Instance.GetTextValue("language");

        SelectAndDeselect(g);
    }

    void SelectAndDeselect(GameObject selectedButton) {
    	for (int i = 0;i<buttons.Length;i++) {
    		GameObject button = buttons[i];
    		if (selectedButton == button) {
    			// Select
    			Image sprite = button.transform.Find("BG").gameObject.GetComponent<Image>();
				sprite.sprite = selectedLanguageButtonSprite;
    		} else {
    			// Deselect
    			Image sprite = button.transform.Find("BG").gameObject.GetComponent<Image>();
				sprite.sprite = deselectedLanguageButtonSprite;
    		}
    	}
    }

    /// <summary>
    /// Same highlighting as the GameObject overload, but matched by name, so Start can use the
    /// stored language string.
    /// </summary>
    void SelectAndDeselect(string selectedButtonName) {
    	for (int i = 0;i<buttons.Length;i++) {
    		GameObject button = buttons[i];
    		if (selectedButtonName == button.name) {
    			// Select
    			Image sprite = button.transform.Find("BG").gameObject.GetComponent<Image>();
				sprite.sprite = selectedLanguageButtonSprite;
    		} else {
    			// Deselect
    			Image sprite = button.transform.Find("BG").gameObject.GetComponent<Image>();
				sprite.sprite = deselectedLanguageButtonSprite;
    		}
    	}
    }

}
