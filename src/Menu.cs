/*
 * Plays the main menu's intro animation and handles its buttons. Awake records where each animated
 * element sits in the layout. Start stops any running tween on an element, puts it back at that
 * recorded spot and tweens it in from off to the side, with staggered delays, while the background
 * brightens and the title and buttons grow from zero. Every Button under this object stays
 * non-interactable until Activate runs 3 s later. The click handlers open other screens through
 * UIManager and then hide this menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {
    public GameObject leftstrip;
    public GameObject rightstrip;
    public GameObject downstrip;
    public GameObject rate;
    public GameObject sub;
    public GameObject fbl;
    public GameObject fwl;
    public GameObject uv;
    public GameObject topstrip;
    public GameObject mg;
    public GameObject lb;
    public GameObject ach;
    public GameObject coins;
    public GameObject title;
    public GameObject bg;
    public GameObject playbtn;
    /// <summary>
    /// Layout positions filled in Awake, before any tween has moved the elements; Start snaps each
    /// element back to its saved value so MoveFrom always ends at the designed spot.
    /// </summary>
    Vector3 leftStripTrans, rightStripTrans, downstripTrans, rateTrans, subTrans, fblTrans, fwlTrans, uvTrans, sttTrans, topStipTrans, mgTrans, lbTrans, achTrans, coinsTrans;
    public Text moregamescount;
    public GameObject rateBtn, settings;

    /// <summary>
    /// Static, so the flag outlives this menu being hidden; OnSettingClick copies its argument here
    /// just before the settings screen is shown.
    /// </summary>
    public static bool isFromMenu;

    void Awake()
    {
        Debug.Log("leftStrip localPosition=" + leftstrip.transform.localPosition+ "leftStripTrans=" + leftStripTrans);
        // Must run in Awake, which Unity calls before OnEnable and Start, so the saved values are
        // the scene's own positions and not mid-tween ones.
        leftStripTrans = leftstrip.transform.localPosition;
        rightStripTrans = rightstrip.transform.localPosition;
        downstripTrans = downstrip.transform.localPosition;
        rateTrans = rate.transform.localPosition;
        subTrans = sub.transform.localPosition;
        fblTrans = fbl.transform.localPosition;
        fwlTrans = fwl.transform.localPosition;
        uvTrans = uv.transform.localPosition;
        topStipTrans = topstrip.transform.localPosition;
        lbTrans = lb.transform.localPosition;
        achTrans = ach.transform.localPosition;
    }

    void Start () {
        // Tweens a number from 0 to 1 over 3 s and passes it each frame to FadeBGAlpha, found by
        // its name string, so renaming that method silently stops the fade.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "onupdate", "FadeBGAlpha", "delay", 0f, "time", 3f));

        iTween.Stop(title);
        // Resetting scale to one first makes ScaleFrom grow the title from zero back to full size,
        // even if an earlier tween stopped part-way.
        title.transform.localScale = Vector3.one;
        iTween.ScaleFrom(title, iTween.Hash("x", 0, "y", 0, "time", 2f, "delay", 1.2f, "easeType", iTween.EaseType.easeOutElastic));

        iTween.Stop(leftstrip);
        leftstrip.transform.localPosition = leftStripTrans;
        iTween.MoveFrom(leftstrip, iTween.Hash("x", -100, "time", 1f, "delay", 2f, "easeType", iTween.EaseType.easeOutSine));

        iTween.Stop(rightstrip);
        rightstrip.transform.localPosition = rightStripTrans;
        iTween.MoveFrom(rightstrip, iTween.Hash("x", Screen.width + 100, "time", 1f, "delay", 2f, "easeType", iTween.EaseType.easeOutSine));

        // Bottom buttons start at 1 s and go 0.2 s apart: rate 1.2, sub 1.4, fbl 1.6, fwl 1.8 and
        // uv 2.0. Each lasts 1 s, so the last lands at 3 s, when Activate makes the buttons
        // usable.
        float delay_Values = 1;
       iTween.Stop(downstrip);
       downstrip.transform.localPosition = downstripTrans;
       iTween.MoveFrom(downstrip, iTween.Hash("y", -100, "time", 1f, "delay", delay_Values, "easeType", iTween.EaseType.easeOutSine));

       iTween.Stop(rate);
       rate.transform.localPosition = rateTrans;
       iTween.MoveFrom(rate, iTween.Hash("y", -100, "time", 1f, "delay", delay_Values + 0.2f, "easeType", iTween.EaseType.easeOutBack));

       iTween.Stop(sub);
       sub.transform.localPosition = subTrans;
       iTween.MoveFrom(sub, iTween.Hash("y", -100, "time", 1f, "delay", delay_Values + 0.4f, "easeType", iTween.EaseType.easeOutBack));

       iTween.Stop(fbl);
       fbl.transform.localPosition = fblTrans;
       iTween.MoveFrom(fbl, iTween.Hash("y", -100, "time", 1f, "delay", delay_Values+ 0.6f, "easeType", iTween.EaseType.easeOutBack));

       iTween.Stop(fwl);
       fwl.transform.localPosition = fwlTrans;
       iTween.MoveFrom(fwl, iTween.Hash("y", -100, "time", 1f, "delay", delay_Values+ 0.8f, "easeType", iTween.EaseType.easeOutBack));

       iTween.Stop(uv);
       uv.transform.localPosition = uvTrans;
       iTween.MoveFrom(uv, iTween.Hash("y", -100, "time", 1f, "delay", delay_Values+ 1, "easeType", iTween.EaseType.easeOutBack));

        // Top row starts at 1 s: topstrip at 1.0, then lb at 1.6 and ach at 1.8.
        float delay = 1;
        iTween.Stop(topstrip);
        topstrip.transform.localPosition = topStipTrans;
        iTween.MoveFrom(topstrip, iTween.Hash("y", 1300, "time", 1f, "delay", delay, "easeType", iTween.EaseType.easeOutSine));

        iTween.Stop(lb);
        lb.transform.localPosition = lbTrans;
        iTween.MoveFrom(lb, iTween.Hash("y", 1500, "time", 1f, "delay", delay + 0.6f, "easeType", iTween.EaseType.easeOutBack));

        iTween.Stop(ach);
        ach.transform.localPosition = achTrans;
        iTween.MoveFrom(ach, iTween.Hash("y", 1500, "time", 1f, "delay", delay + 0.8f, "easeType", iTween.EaseType.easeOutBack));

        iTween.ScaleFrom(playbtn, iTween.Hash("x", 0, "y", 0, "time", 1f, "delay", 1f, "easeType", iTween.EaseType.easeOutElastic));
        iTween.ScaleFrom(rateBtn, iTween.Hash("x", 0, "y", 0, "time", 1f, "delay", 1f, "easeType", iTween.EaseType.easeOutElastic));
        iTween.ScaleFrom(settings, iTween.Hash("x", 0, "y", 0, "time", 1f, "delay", 1f, "easeType", iTween.EaseType.easeOutElastic));
        iTween.ScaleFrom(mg, iTween.Hash("x", 0, "y", 0, "time", 1f, "delay", 1f, "easeType", iTween.EaseType.easeOutElastic));
        iTween.ScaleFrom(coins, iTween.Hash("x", 0, "y", 0, "time", 1f, "delay", 1f, "easeType", iTween.EaseType.easeOutElastic));

        // Locks input for the 3 s intro. Activate is invoked by its name string.
        SetButtonDeActive(gameObject, false);
        Invoke("Activate", 3);
    }

    void OnEnable()
    {
        // On the first enable Unity runs OnEnable before Start, so these buttons are unlocked here
        // and then locked again by Start until the intro ends. On later enables only this runs, so
        // the buttons work at once.
        SetButtonDeActive(gameObject, false);
        Activate();
        if (SoundManager.obj)
        {
            SoundManager.obj.PlayBgM(SoundManager.obj.PlayMusicLoop, 0.2f, 0);
        }
    }

    void FadeBGAlpha(float val)
    {
        // Only the HSV value (brightness) is replaced by val. Hue and saturation are kept, so val
        // 0 gives black and val 1 gives full brightness.
        UnityEngine.Color c = bg.GetComponent<Image>().color;
       float h, s, v;
       
        Color.RGBToHSV(c, out h, out s, out v);
        v = val;
        bg.GetComponent<Image>().color = Color.HSVToRGB(h, s, v);
    }

    /// <summary>
    /// Walks the whole hierarchy depth-first and sets interactable on every Button found. Passing
    /// true turns them on.
    /// </summary>
    void SetButtonDeActive(GameObject g, bool val)
    {
       
        Button b = g.GetComponent<Button>();
        if (b)
        {
            b.interactable = val;
        }
        if (g.transform.childCount > 0)
        {
            for (int i = 0; i < g.transform.childCount; i++)
            {
                SetButtonDeActive(g.transform.GetChild(i).gameObject, val);
            }
        }
    }

    void Activate()
    {
        SetButtonDeActive(gameObject, true);
        playbtn.SetActive(true);
    }

    /// <summary>
    /// Write-only; it just puts the given text on the label.
    /// </summary>
    public string MoreGamesCount
    {
        set { moregamescount.text = value; }
    }

    #region Buttons CallBacks
    /// <summary>
    /// Opens level selection, hides this menu, then asks for a video ad. The rest of the method
    /// still runs after SetActive(false).
    /// </summary>
    public void OnPlayClick()
    {
        UIManager.Instance.ShowLevelSelection();
        gameObject.SetActive(false);
        AndroidModel.AdShowVideoAd();
    }

    public void OnLeaderboardsClick()
    {
    }

    public void OnAchievementsClick()
    {
    }

    public void GameIconClick(int no)
    {
        if (no == 1)
        {
        }
        else if (no == 2)
        {
        }

        else if (no == 3)
        {
        }

        else if (no == 4)
        {
        }
    }

    public void MoreFreeGamesClick()
    {
        
    }

    public void CoinsClick()
    {
        
    }

    public void RateUsClick()
    {
        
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

    public void UnlockAllVehicleClick()
    {

    }

    public void OnSettingClick(bool openFrom)
    {
        isFromMenu = openFrom;
        UIManager.Instance.ShowSettings();
        gameObject.SetActive(false);
        AndroidModel.AdShowVideoAd();
    }

    public void OnShopClick()
    {
        UIManager.Instance.ShowShop();
        gameObject.SetActive(false);
        // Registers this menu with UIManager after hiding it.
        UIManager.Instance.SavePrevPage(gameObject);
    }

    public void On_Click()
    {
    }

    public void Off_Click()
    {
    }

    public void RateBtnClick()
    {
    }
    #endregion
}
