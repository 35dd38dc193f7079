/*
 * Shows the crash or out-of-fuel popup. Each time it is enabled it sets its heading and Fail's
 * shared reason string from the static _crashrf flag, pops the panels in with staggered scale
 * tweens and silences the player truck. Resuming respawns the player behind and above its current
 * position and hides all UI. Closing hands over to the fail screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Crash : MonoBehaviour
{

    public Text Head;
    /// <summary>
    /// Static and read on every enable, so whatever shows this popup must set it first; true picks
    /// the crash text and false the out-of-fuel text.
    /// </summary>
    public static bool _crashrf = true;


    /// <summary>
    /// Assigned in Awake, so it points at the most recent instance to wake.
    /// </summary>
    public static Crash obj;

    void Awake ()
    {
        obj = this;
    }

    public GameObject popup;
    public GameObject close;
    public GameObject freeResumeBtn;

    void OnEnable()
    {
        if (Head)
        {
            if (_crashrf)
            {
                Fail.failreason = "You crashed!";
                Head.text = "OH NO! YOU CRASHED!";
            }
            else
            {
                Fail.failreason = "Out of fuel!";
                Head.text = "OUT OF FUEL!";
            }
        }

        // Each ScaleFrom starts its object at zero scale and grows it back, staggered 0, 0.1 and
        // 0.2s.
        iTween.ScaleFrom(popup, iTween.Hash(
                                    "x", 0,
                                    "y", 0,
                                    "time", 0.5f,
                                    "easeType", iTween.EaseType.easeOutBack));

        iTween.ScaleFrom(Head.gameObject, iTween.Hash(
                                    "x", 0,
                                    "y", 0,
                                    "time", 0.5f,
                                    "delay", 0.1f,
                                    "easeType", iTween.EaseType.easeOutBack));

        iTween.ScaleFrom(close, iTween.Hash(
                                    "x", 0,
                                    "y", 0,
                                    "time", 0.5f,
                                    "delay", 0.2f,
                                    "easeType", iTween.EaseType.easeOutBack));

        freeResumeBtn.SetActive(false);

        // With the unlimitedResumes preference stored, the free resume button is shown in place of
        // the popup panel.
        if (PlayerPrefsX.GetBool("unlimitedResumes"))
        {
            freeResumeBtn.SetActive(true);
            popup.SetActive(false);
        }

        if (TruckController.player)
        {
             TruckController.player.stopAllSounds();
        }
    }

    public void ResumeLevelClick()
    {
        // Subtracting (15,-10,0) moves the respawn 15 units left and 10 up; for example, (100,5)
        // becomes (85,15).
        GameManager.obj.RestartPlayer(GameManager.obj.GetPlayer().transform.position - new Vector3(15, -10, 0));
        UIManager.Instance.HideAll();

        if (TruckController.player)
        {
            TruckController.player.playAllSounds();
        }
    }

    public void UnlockFreeResumesClick()
    {
    }

    /// <summary>
    /// Resumes first, then stores the flag so later crashes show the free resume button instead of
    /// the popup.
    /// </summary>
    public void FreeResumesSuccess()
    {
        ResumeLevelClick();
        PlayerPrefsX.SetBool("unlimitedResumes", true);
    }

    public void OnCloseClick()
    {
        UIManager.Instance.ShowFail();
    }

    public void WatchVideoToResume()
    {
        Debug.Log("---- Watch Video Success");
    }


}
