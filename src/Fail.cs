/*
 * Drives the level-fail screen. Each time it is enabled it writes the selected level and the
 * static failreason into its texts and plays a staggered entrance of scale and move tweens. It
 * also stops the player truck's sounds, restarts background music and schedules a looping pulse on
 * the unlock-all button five seconds later. Replay and Home both reload the Menu scene. Before
 * loading, each sets UIManager's static start page, so the menu opens on level selection or on the
 * main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;


public class Fail : MonoBehaviour
{
    public Text freegamescount;
    /// <summary>
    /// Static, so it keeps its value across screens; the crash popup overwrites it, and this
    /// default shows only if nothing has set it yet.
    /// </summary>
    public static string failreason = "keep playing to win!";
    public GameObject downstrip;
    public GameObject rate;
    public GameObject sub;
    public GameObject fbl;
    public GameObject fwl;
    public GameObject garrage;
    public GameObject lvls;

    public GameObject mg;

    public GameObject lvno;
    public GameObject coins;
    public GameObject watvid;
    public GameObject reply;
    public GameObject home;
    public GameObject topstrip;
    public GameObject cpopup;

    public GameObject licn;
    public GameObject ricn;
    public Text failreasonstatus;
    public GameObject shareBtn;
    public GameObject unlockALlBtn;
    public GameObject moregamesBtn;

    void Start()
    {
    }
    
    void OnEnable()
    {
        // Expects a Text component on lvno; the level number is read fresh on every enable.
        lvno.GetComponent<Text>().text = "LEVEL " + GameManager.selectedlevel;

        // ScaleFrom starts each object at zero scale and grows it back to its set scale. The
        // delays stagger the popup at 0s and replay at 0.2s, then bring in home, share, unlock-all
        // and more-games together at 0.4s.
        iTween.ScaleFrom(cpopup, iTween.Hash(
            "x", 0,
            "y", 0,
            "time", 0.75f,
            "delay", 0f,
            "easeType", iTween.EaseType.easeOutBack));
        iTween.ScaleFrom(reply, iTween.Hash(
            "x", 0,
            "y", 0,
            "time", 1f,
            "delay", 0.2f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.ScaleFrom(home, iTween.Hash(
            "x", 0,
            "y", 0,
            "time", 1f,
            "delay", 0.4f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.ScaleFrom(shareBtn, iTween.Hash(
            "x", 0,
            "y", 0,
            "time", 1f,
            "delay", 0.4f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.ScaleFrom(unlockALlBtn, iTween.Hash(
            "x", 0,
            "y", 0,
            "time", 1f,
            "delay", 0.4f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.ScaleFrom(moregamesBtn, iTween.Hash(
            "x", 0,
            "y", 0,
            "time", 1f,
            "delay", 0.4f,
            "easeType", iTween.EaseType.easeOutBack));



        // bd is the base delay for the bottom row. Each later item waits another 0.2s, so lvls
        // starts at 0.8 + 1.2 = 2.0s.
        float bd = 0.8f;
        // MoveFrom with y -100 starts each item at y -100 and moves it up to its placed position.
        iTween.MoveFrom(downstrip, iTween.Hash(
            "y", -100,
            "time", 1.0f,
            "delay", bd,
            "easeType", iTween.EaseType.easeOutSine));

        iTween.MoveFrom(rate, iTween.Hash(
            "y", -100,
            "time", 1.0f,
            "delay", bd + 0.2f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.MoveFrom(sub, iTween.Hash(
            "y", -100,
            "time", 1.0f,
            "delay", bd + 0.4f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.MoveFrom(fbl, iTween.Hash(
            "y", -100,
            "time", 1.0f,
            "delay", bd + 0.6f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.MoveFrom(fwl, iTween.Hash(
            "y", -100,
            "time", 1.0f,
            "delay", bd + 0.8f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.MoveFrom(garrage, iTween.Hash(
            "y", -100,
            "time", 1.0f,
            "delay", bd + 1.0f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.MoveFrom(lvls, iTween.Hash(
            "y", -100,
            "time", 1.0f,
            "delay", bd + 1.2f,
            "easeType", iTween.EaseType.easeOutBack));

        // The top items start at y 1200 and drop into place; with td = 1.0 they start at 1.0, 1.2,
        // 1.4, 1.6 and 1.8s.
        float td = 1.0f;
        iTween.MoveFrom(topstrip, iTween.Hash(
            "y", 1200,
            "time", 1.0f,
            "delay", td,
            "easeType", iTween.EaseType.easeOutSine));

        iTween.MoveFrom(mg, iTween.Hash(
            "y", 1200,
            "time", 1.0f,
            "delay", td + 0.2f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.MoveFrom(lvno, iTween.Hash(
            "y", 1200,
            "time", 1.0f,
            "delay", td + 0.4f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.MoveFrom(coins, iTween.Hash(
            "y", 1200,
            "time", 1.0f,
            "delay", td + 0.6f,
            "easeType", iTween.EaseType.easeOutBack));

        iTween.MoveFrom(watvid, iTween.Hash(
            "y", 1200,
            "time", 1.0f,
            "delay", td + 0.8f,
            "easeType", iTween.EaseType.easeOutBack));


        // The two icons enter sideways at 1.5s, one from x -100 and the other from 100 past the
        // screen width.
        iTween.MoveFrom(licn, iTween.Hash(
            "x", -100,
            "time", 1.0f,
            "delay", td + 0.5f,
            "easeType", iTween.EaseType.easeOutSine));
        iTween.MoveFrom(ricn, iTween.Hash(
            "x", Screen.width + 100,
            "time", 1.0f,
            "delay", td + 0.5f,
            "easeType", iTween.EaseType.easeOutSine));

        // Shows whatever reason was stored last, which is usually the crash popup's choice.
        failreasonstatus.text = failreason;

        // The null checks let the screen open when no player truck or sound manager instance
        // exists.
        if (TruckController.player)
        {
            TruckController.player.stopAllSounds();
        }
        if (SoundManager.obj)
        {
            SoundManager.obj.PlayBgM(SoundManager.obj.PlayMusicLoop, 0, 4);
        }

        // Scheduled after the entrance, whose last tween ends at 3.0s (delay 2.0 + time 1.0). The
        // method is called by name, so renaming TweenLoop breaks the call.
        Invoke("TweenLoop", 5);
    }



    public void MoreFreeGamesClick()
    {
    }

    public void CoinsClick()
    {
    }

    public void WatchVideo_50Click()
    {
    }

    public void GameIconClick(int no)
    {
    }

    public void RateClick()
    {
    }

    public void ReplayClick()
    {
        // Set before the load; being static, it is still set when the Menu scene starts.
        UIManager._startPage = pageToShow.levelselection;
        Application.LoadLevel("Menu");
    }

    public void HomeClick()
    {
        UIManager._startPage = pageToShow.menu;
        Application.LoadLevel("Menu");
    }

    public void SubscribeClick()
    {
    }

    public void FBLikeClick()
    {
    }

    public void FollowClick()
    {
    }

    public void GarageClick()
    {
    }

    public void LevelsClick()
    {
    }

    public void UnlockAllVehiclesClick()
    {
    }

    public void ShareClick()
    {
    }

    public void MoreGamesClick()
    {
    }
#region tween
    /// <summary>
    /// Scales the button by 1.1 over 1s and back with ping-pong looping, so it pulses until the
    /// object is destroyed.
    /// </summary>
    void TweenLoop(){
        // iTween code
        iTween.ScaleBy( unlockALlBtn, iTween.Hash( "x", 1.1, "y", 1.1, "time", 1, "loopType", iTween.LoopType.pingPong, "islocal", true, "easeType", iTween.EaseType.linear ) );
    }
#endregion
}
