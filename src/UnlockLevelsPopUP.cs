/*
 * Counts, in PlayerPrefs key UAL, how often this object is enabled while isLevelsUnlocked is
 * false. On the fourth count it resets the count to zero and opens the popup.
 */
using UnityEngine;

public class UnlockLevelsPopUP : MonoBehaviour
{

    public GameObject popup;
    public static bool isLevelsUnlocked = false;
    // Use this for initialization
    void Awake()
    {

        if (!PlayerPrefs.HasKey("UAL"))
            PlayerPrefs.SetInt("UAL", 0);
        popup.SetActive(false);
    }
    void OnEnable()
    {
        if (isLevelsUnlocked) { return; }
        // The count persists across sessions: a stored 3 becomes 4 here, which opens the popup and
        // resets the count.
        PlayerPrefs.SetInt("UAL", PlayerPrefs.GetInt("UAL") + 1);
        Debug.LogError("Count___" + PlayerPrefs.GetInt("UAL"));
        if (PlayerPrefs.GetInt("UAL") >= 4)
        {
            Debug.Log("ShowPopUp");
            PlayerPrefs.SetInt("UAL", 0);
            Invoke("OpenPopUp", 0);
        }
    }

    public void YesClick()
    {
    }


    public void ClosePopUp()
    {
        popup.SetActive(false);
    }

    public void OpenPopUp()
    {
        popup.SetActive(true);
    }
}
