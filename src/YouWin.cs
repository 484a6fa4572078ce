/*
 * Shows a win popup: BeginYouWin activates the container and the child named by the caller, then
 * zooms it to full size in 0.2 s; EndYouWin zooms it back down and then hides both.
 */
using UnityEngine;

public class YouWin : MonoBehaviour
{
    public static YouWin instance;
    public GameObject components;
    string nameOfWonValue;

    void Awake()
    {
        instance = (instance == null ? this : instance);
        Init();
    }

    void Init()
    {
        components.transform.localScale = Vector3.zero;
        components.SetActive(false);
    }

    public void BeginYouWin(string name)
    {
        components.SetActive(true);
        nameOfWonValue = name;
        components.transform.FindChild(nameOfWonValue).transform.gameObject.SetActive(true);
        Helper.ZoomTo(components, Vector3.zero, Vector3.one, 0.2f, null);
    }

    public void EndYouWin()
    {
        // It returns early when the popup is already hidden, so repeated calls do nothing.
        if (!components.activeInHierarchy)
            return;
        Helper.ZoomTo(components, Vector3.one, Vector3.zero, 0.2f, delegate
            {
                components.transform.FindChild(nameOfWonValue).transform.gameObject.SetActive(false);
                components.SetActive(false);
            });
    }
}
