/*
 * Settings panel that shows OffBtn when SoundManager.ismutemusic is set and OnBtn otherwise. Each
 * click swaps the two and turns music and sounds on or off together through SoundManager.obj.
 */
using UnityEngine;

public class Setting : MonoBehaviour
{
    public GameObject OnBtn;
    public GameObject OffBtn;


    void OnEnable()
    {
        if (SoundManager.ismutemusic)
        {
            OffBtn.SetActive(true);
            OnBtn.SetActive(false);
        }
        else {
            OffBtn.SetActive(false);
            OnBtn.SetActive(true);
        }
    }

    public void On_Click()
    {
        // The visible button tracks the state: OnBtn means sound is on, matching the unmuted
        // branch of OnEnable.
        OnBtn.SetActive(true);
        OffBtn.SetActive(false);
        SoundManager.obj.EnableMusic();
        SoundManager.obj.EnableSounds();
    }

    public void Off_Click()
    {
        OnBtn.SetActive(false);
        OffBtn.SetActive(true);
        SoundManager.obj.DisableMusic();
        SoundManager.obj.DisableSounds();
    }

    /// <summary>
    /// Goes back to the main menu when Menu.isFromMenu is set, otherwise to level selection.
    /// </summary>
    public void OnBackClick()
    {
        this.gameObject.SetActive(false);
        if (Menu.isFromMenu) {
            UIManager.Instance.ShowMenu();
        } 
        else {
        UIManager.Instance.ShowLevelSelection();
        }
    }


    public void OpenPromoCode()
    {

    }

}
