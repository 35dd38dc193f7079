/*
 * Counts, in PlayerPrefs key UAV, how often this object is enabled while isVehiclesUnlocked is
 * false. On the third count it resets the count to zero and opens the popup.
 */
using UnityEngine;

public class UnlockVehiclesPopUp : MonoBehaviour
{

    public GameObject popup;
    public static bool isVehiclesUnlocked = false;
    // Use this for initialization
    void Awake()
    {

        if (!PlayerPrefs.HasKey("UAV"))
            PlayerPrefs.SetInt("UAV", 0);
        popup.SetActive(false);
    }
    void OnEnable()
    {
        if (isVehiclesUnlocked) { return; }
        // The count persists across sessions: a stored 2 becomes 3 here, which opens the popup and
        // resets the count.
        PlayerPrefs.SetInt("UAV", PlayerPrefs.GetInt("UAV") + 1);
        Debug.LogError("Count___" + PlayerPrefs.GetInt("UAV"));
        if (PlayerPrefs.GetInt("UAV") >= 3)
        {
            Debug.Log("ShowPopUp");
            PlayerPrefs.SetInt("UAV",0);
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
