/*
 * Runs the vehicle-selection screen: the player steps through vehicle models, sees each one's
 * name, cost and lock state, spends GameManager.Coins to unlock it, and starts the chosen level
 * once the vehicle is available. Unlock flags persist as an int array under HILLDRIVEVEHUPG
 * through PlayerPrefsX, with 1 marking an unlocked vehicle. The static showingvehicle is a 1-based
 * index into vehicles, vehicleCost and names. UpdateVehicleCost writes AVAILABLE or UNLOCK into
 * unlockstatus, and CheckMiddleBtn, UnlockVehicleClick and OnVehicleSelection branch on that text,
 * so it must run after every change of vehicle. Each enable also replays a staggered iTween
 * entrance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;


public class Upgrade : MonoBehaviour
{
    public GameObject Set3D;
    public Text freegamescount;
    public Text vehicleName;
    public Text totalcoins;
    public Button nextbtn;
    public Button prevbtn;
    public Text dispvehiclecost;
    public Text unlockstatus;
    public GameObject singlelineref;
    public GameObject unlockref;
    public GameObject costref;
    public GameObject[] vehicles;
    public int[] vehicleCost;
    /// <summary>
    /// isUnlockAllVehicles is static and cannot read vehicles.Length, so it reads this many stored
    /// entries instead.
    /// </summary>
    public static int totalVehicles = 15;
    public static int totallevels = 15;
    /// <summary>
    /// 1-based: vehicle n is vehicles[n - 1]. Being static, it is shared by every instance and
    /// keeps its value while the screen is off, though OnEnable overwrites it from
    /// GameManager.selectedvehicle.
    /// </summary>
    static int showingvehicle = 0;

    public GameObject striptop, mg, headd, coins, watchvidcons, unlockAllVehicleBtn, downstrip, rate, sub, fbl, fwl, uv, stt, leftstrip, rightstrip, buttonsetup,continueBtn;
    /// <summary>
    /// Rest positions captured in Awake. OnEnable puts each element back here before its MoveFrom.
    /// MoveFrom animates from the given coordinate to wherever the object currently is, so an
    /// entrance cut short by OnBackClick would otherwise become the next entrance's end point.
    /// </summary>
    private Vector3 stripTopTrans, mgTrans, headdTrans, coinsTrans, watchvidconsTrans, downStripTrans, rateTrans, subTrans, fblTrans, fwlTrans, uvTrans, sttTrans, buttonSetupTrans, leftStripTrans, rightStripTrans;

    public GameObject buyBtn, ShareBtn;
    public List<int> shareVehicles;
    /// <summary>
    /// Indexed by showingvehicle - 1 in SetVehicleDetails. It holds 15 entries, so vehicles can
    /// have at most 15 models.
    /// </summary>
    string[] names = { "The Annihilator", "The Barbarian", "Jolly Green Giant", "Asphalt Assault", "Iron Giant", "Cannonball", "The Butcher", "Steamroller", "Inferno", "Wicked Wrecker", "Jolly Green Giant", "Inferno", "Asphalt Assault", "Wicked Wrecker", "The Annihilator" };

    public static Upgrade Instance;
     /// <summary>
     /// Runs before the first OnEnable, so the rest positions come from the authored layout before
     /// any tween has moved them.
     /// </summary>
     void Awake()
    {
        Debug.Log("--------- upgrade Awake");
        stripTopTrans = striptop.transform.localPosition;
        mgTrans = mg.transform.localPosition;
        coinsTrans = coins.transform.localPosition;
        watchvidconsTrans = watchvidcons.transform.localPosition;
        downStripTrans = downstrip.transform.localPosition;
        subTrans = sub.transform.localPosition;
        fblTrans = fbl.transform.localPosition;
        fwlTrans = fwl.transform.localPosition;
        uvTrans = uv.transform.localPosition;
        sttTrans = stt.transform.localPosition;
        buttonSetupTrans = buttonsetup.transform.localPosition;
        leftStripTrans = leftstrip.transform.localPosition;
        rightStripTrans = rightstrip.transform.localPosition;
    }
    void Start()
    {
        Debug.Log("--------- upgrade Start");
        // Set in Start rather than Awake, so during the first OnEnable, Instance does not yet
        // point to this object.
        Instance = this;
        ShareBtn.SetActive(false);
    }
    /// <summary>
    /// Both branches show buyBtn and hide ShareBtn; only vehicles listed in shareVehicles also get
    /// their cost refreshed. Because buyBtn always ends up shown, callers run CheckMiddleBtn
    /// afterwards to hide it for an available vehicle.
    /// </summary>
    void CheckForShareBtn()
    {
        if (shareVehicles.Contains(showingvehicle))
        {
            Debug.Log("------------ checkForShareBtn");
            
						ShareBtn.SetActive(false);
						buyBtn.SetActive(true);
						UpdateVehicleCost();
        }
        else
        {
			buyBtn.SetActive(true);
            ShareBtn.SetActive(false);
            
        }
    }

    void OnEnable()
    {
        Debug.Log("--------- upgrade OnEnable");
        if (Set3D != null ) { Set3D.SetActive( true); }

        // GameManager.selectedvehicle must be at least 1. With 0, every later showingvehicle - 1
        // index is -1 and the array access in UpdateVehicleCost throws.
        showingvehicle = GameManager.selectedvehicle; //show selected vehicle by default
        if (vehicles.Length > 0)
        {
            // Activates the shared parent of the models, so that only the child at showingvehicle
            // - 1 shows.
            vehicles[0].transform.parent.gameObject.SetActive(true);
        }
        for (int i = 0; i < vehicles.Length; i++)
            if (i == showingvehicle - 1)
                vehicles[i].SetActive(true);
            else
                vehicles[i].SetActive(false);

        // Setting Button.enabled to false turns the component off, so an edge button stops
        // responding. With 15 vehicles, vehicle 1 disables previous, vehicle 15 disables next, and
        // any vehicle between enables both.
        if (showingvehicle <= 1)
        {
            prevbtn.enabled = false;
            nextbtn.enabled = true;
        }
        else if (showingvehicle >= vehicles.Length)
        {
            prevbtn.enabled = true;
            nextbtn.enabled = false;
        }
        else
        {
            prevbtn.enabled = true;
            nextbtn.enabled = true;
        }
        UpdateVehicleCost();
        SetVehicleDetails();

        float delay = 0.2f;
        // Each element's tween is stopped before its position is reset, so a running tween cannot
        // move it off that position. Top elements slide down from y = 1300: striptop at 0.2 s, mg
        // at 0.6 s, coins at 1.0 s and watchvidcons at 1.2 s.
        iTween.Stop(striptop);
        striptop.transform.localPosition = stripTopTrans;
        iTween.MoveFrom(striptop, iTween.Hash("y", 1300, "time", 1f, "delay", delay, "easeType", iTween.EaseType.easeOutSine));
        iTween.Stop(mg);
        mg.transform.localPosition = mgTrans;
        iTween.MoveFrom(mg, iTween.Hash("y", 1300, "time", 1f, "delay", delay + 0.4f, "easeType", iTween.EaseType.easeOutBack));
        iTween.Stop(headd);
        // Scale entrances reset to Vector3.one rather than a captured value, so these elements are
        // taken to rest at unit scale.
        headd.transform.localScale = Vector3.one;
        iTween.ScaleFrom(headd, iTween.Hash("x", 0, "y", 0, "time", .5f, "delay", .5f, "easeType", iTween.EaseType.spring));
        iTween.Stop(coins);
        coins.transform.localPosition = coinsTrans;
        iTween.MoveFrom(coins, iTween.Hash("y", 1300, "time", 1f, "delay", delay + 0.8f, "easeType", iTween.EaseType.easeOutBack));
        iTween.Stop(watchvidcons);
        watchvidcons.transform.localPosition = watchvidconsTrans;
        iTween.MoveFrom(watchvidcons, iTween.Hash("y", 1300, "time", 1f, "delay", delay + 1, "easeType", iTween.EaseType.easeOutBack, "OnComplete", "videoBtnAnim", "OnCompleteTarget", this.gameObject));
        // Animates in only while some stored flag is still 0. Otherwise the button is deactivated,
        // and nothing in this class reactivates it.
        if (!isUnlockAllVehicles())
        {
            iTween.Stop(unlockAllVehicleBtn);
            unlockAllVehicleBtn.transform.localScale = Vector3.one;
            iTween.ScaleFrom(unlockAllVehicleBtn, iTween.Hash("x", 0, "y", 0, "time", 1f, "delay", delay + 1f, "easeType", iTween.EaseType.easeOutBack, "OnComplete", "unlockAllBtnAnim", "OnCompleteTarget", this.gameObject));
        }
        else
            unlockAllVehicleBtn.SetActive(false);


        // Bottom elements rise from y = -100: downstrip at 0.5 s, sub at 0.9 s, fbl at 1.1 s, fwl
        // at 1.3 s and stt at 1.7 s.
        float delay2 = 0.5f;
        iTween.Stop(downstrip);
        downstrip.transform.localPosition = downStripTrans;
        iTween.MoveFrom(downstrip, iTween.Hash("y", -100, "time", 1f, "delay", delay2, "easeType", iTween.EaseType.easeOutSine));
        iTween.Stop(sub);
        sub.transform.localPosition = subTrans;
        iTween.MoveFrom(sub, iTween.Hash("y", -100, "time", 1f, "delay", delay2 + 0.4f, "easeType", iTween.EaseType.easeOutBack));
        iTween.Stop(fbl);
        fbl.transform.localPosition = fblTrans;
        iTween.MoveFrom(fbl, iTween.Hash("y", -100, "time", 1f, "delay", delay2 + 0.6f, "easeType", iTween.EaseType.easeOutBack));
        iTween.Stop(fwl);
        fwl.transform.localPosition = fwlTrans;
        iTween.MoveFrom(fwl, iTween.Hash("y", -100, "time", 1f, "delay", delay2 + 0.8f, "easeType", iTween.EaseType.easeOutBack));
        iTween.Stop(stt);
        stt.transform.localPosition = sttTrans;
        iTween.MoveFrom(stt, iTween.Hash("y", -100, "time", 1f, "delay", delay2 + 1.2f, "easeType", iTween.EaseType.easeOutBack));
        iTween.Stop(buttonsetup);
        buttonsetup.transform.localPosition = buttonSetupTrans;
        iTween.MoveFrom(buttonsetup, iTween.Hash("y", -100, "time", .5f, "delay", .5f, "easeType", iTween.EaseType.easeOutSine));
        Debug.Log("update vehicleCost 55555555="+continueBtn.transform.localScale);
        iTween.Stop(continueBtn);
        continueBtn.transform.localScale = Vector3.one;
        iTween.ScaleFrom(continueBtn, iTween.Hash("x", 0, "y", 0, "time", .5f, "delay", 1f, "easeType", iTween.EaseType.spring));
        iTween.Stop(rate);
        rate.transform.localScale = Vector3.one;
        iTween.ScaleFrom(rate, iTween.Hash("x", 0, "y", 0, "time", .5f, "delay", .5f, "easeType", iTween.EaseType.spring));

        iTween.Stop(leftstrip);
        leftstrip.transform.localPosition = leftStripTrans;
        iTween.MoveFrom(leftstrip, iTween.Hash("x", -100, "time", 1f, "delay", 1f, "easeType", iTween.EaseType.easeOutSine));
        iTween.Stop(rightstrip);
        rightstrip.transform.localPosition = rightStripTrans;
        // The side strips slide in from x = -100 and from 100 past Screen.width, both after 1 s.
        iTween.MoveFrom(rightstrip, iTween.Hash("x", Screen.width + 100, "time", 1f, "delay", 1f, "easeType", iTween.EaseType.easeOutSine));

        if (SoundManager.obj)
        {
            SoundManager.obj.PlayBgM(SoundManager.obj.PlayMusicLoop);
        }
    }

    /// <summary>
    /// Started when the watchvidcons entrance completes. It pulses the button toward scale 1.1 and
    /// back every 0.5 s without end, until iTween.Stop is called on it.
    /// </summary>
    void videoBtnAnim()
    {
        Debug.Log("watchVideoBtn");
        iTween.ScaleTo(watchvidcons, iTween.Hash("x", 1.1f, "y", 1.1f, "time", .5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
    }

    void unlockAllBtnAnim()
    {
        Debug.Log("watchVideoBtn");
        iTween.ScaleTo(unlockAllVehicleBtn, iTween.Hash("x", 1.1f, "y", 1.1f, "time", .5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
    }
    void OnDisable()
    {
        if (Set3D != null) { Set3D.SetActive(false); }
    }

    void UpdateVehicleCost()
    {
        Debug.Log("update vehicleCost 11111");
        totalcoins.text = GameManager.Coins.ToString();
        // Read fresh on each call, so the display follows the stored flags. Entry 0 is forced to 1
        // in this copy only, which makes the first vehicle available without storing it.
        int[] unlockedVehicles=PlayerPrefsX.GetIntArray("HILLDRIVEVEHUPG",0,vehicles.Length);
            unlockedVehicles[0]=1;
        // For example, showingvehicle 3 with stored flags {1, 0, 0, ...} reads index 2 as 0. The
        // screen then shows UNLOCK and vehicleCost[2], and continueBtn is hidden.
        if (unlockedVehicles[showingvehicle-1]==1)
        {
            Debug.Log("update vehicleCost 222222="+continueBtn.transform.localScale);
            unlockstatus.text = "AVAILABLE";
            dispvehiclecost.text = string.Empty;
            continueBtn.SetActive(true);
        }
        else
        {
            Debug.Log("update vehicleCost 4444444=" + continueBtn.transform.localScale);
            unlockstatus.text = "UNLOCK";
            dispvehiclecost.text = vehicleCost[showingvehicle - 1].ToString();
            dispvehiclecost.transform.position = costref.transform.position;
            print("Text Updated");
            continueBtn.SetActive(false);
        }
        // A cost of 0 is shown as FREE, but unlockstatus stays UNLOCK, so the vehicle still needs
        // UnlockVehicleClick to become available.
        if (dispvehiclecost.text == "0")
            dispvehiclecost.text = "FREE";
        CheckMiddleBtn();
    }

    void CheckMiddleBtn()
    {
        if (unlockstatus.text == "AVAILABLE")
        {
            buyBtn.SetActive(false);
        }
        else
        {
            buyBtn.SetActive(true);

        }
    }

    /// <summary>
    /// With 500 coins and a cost of 300, the first branch leaves 200 and unlocks. With 200 coins,
    /// it only records this page through SavePrevPage. An already available vehicle matches neither
    /// branch.
    /// </summary>
    public void UnlockVehicleClick()
    {
        print("button clickeed cost : " + vehicleCost[showingvehicle - 1]);
        if (GameManager.Coins >= vehicleCost[showingvehicle - 1] && unlockstatus.text == "UNLOCK")
        {
            GameManager.Coins -= vehicleCost[showingvehicle - 1];
            Unlock();
            totalcoins.text = GameManager.Coins.ToString();
            UpdateVehicleCost();
        }
        else if (GameManager.Coins < vehicleCost[showingvehicle - 1] && unlockstatus.text != "AVAILABLE")
        {
            UIManager.Instance.SavePrevPage(this.gameObject);
        }
        if (unlockstatus.text != "AVAILABLE")
        {
            UpdateVehicleCost();
        }
    }

    public void SetCoinsText()
    {
        totalcoins.text = GameManager.Coins.ToString();
    }
	/// <summary>
	/// Stores entry 0 and the current vehicle as 1, then refreshes the display. No coins are taken
	/// here. It reads showingvehicle when it runs, so through ShareToUnlockVehicle it unlocks
	/// whichever vehicle is shown 2 seconds after the click.
	/// </summary>
	void Unlock()
	{
		int[] unlockedVehicles=PlayerPrefsX.GetIntArray("HILLDRIVEVEHUPG",0,vehicles.Length);
			unlockedVehicles[0]=1;
			unlockedVehicles[showingvehicle-1]=1;
		PlayerPrefsX.SetIntArray("HILLDRIVEVEHUPG",unlockedVehicles);

        dispvehiclecost.text = string.Empty;
        unlockstatus.text = "AVAILABLE";
        UpdateVehicleCost();
        CheckForShareBtn();
        CheckMiddleBtn();
    }

    /// <summary>
    /// Stores 1 in every entry of the array read at vehicles.Length entries. No coins are taken.
    /// </summary>
    public void UnlockAllVehicles()
    {
		int[] unlockedVehicles=PlayerPrefsX.GetIntArray("HILLDRIVEVEHUPG",0,vehicles.Length);
			for(int i=0;i<unlockedVehicles.Length;i++)
			{
				unlockedVehicles[i]=1;
			}
		PlayerPrefsX.SetIntArray("HILLDRIVEVEHUPG",unlockedVehicles);
        dispvehiclecost.text = string.Empty;
        unlockstatus.text = "AVAILABLE";
        UpdateVehicleCost();
    }
    /// <summary>
    /// Returns false at the first stored 0, and true otherwise. Shop uses it to disable purchase
    /// buttons. Entry 0 counts as unlocked only after Unlock or UnlockAllVehicles has stored it as
    /// 1.
    /// </summary>
    public static bool isUnlockAllVehicles()
    {
        bool result = true;
		int[] vehicles=PlayerPrefsX.GetIntArray("HILLDRIVEVEHUPG",0,totalVehicles);
        for (int i = 0; i < vehicles.Length; i++)
        {
            if (vehicles[i]==0)
            {
                result = false;
                return result;
            }
        }
        return result;
    }
    /// <summary>
    /// Does nothing unless the shown vehicle is AVAILABLE. Otherwise it saves the choice and loads
    /// the scene named LEVEL plus GameManager.selectedlevel, for example LEVEL3.
    /// </summary>
    public void OnVehicleSelection()
    {
        if (unlockstatus.text == "AVAILABLE")
        {
            GameManager.selectedvehicle = showingvehicle;
            print("vehicle selected " + showingvehicle);
            UIManager.Instance.ShowLoading();
            Application.LoadLevel("LEVEL" + GameManager.selectedlevel);
        }
    }

    public void MoreFreeGamesClick()
    {

    }
    /// <summary>
    /// Records this page so the shop's OnBackClick can return here through OpenPreviousPage;
    /// OnCoinsClick does the same.
    /// </summary>
    public void CoinsClick()
    {
        this.gameObject.SetActive(false);
        UIManager.Instance.ShowShop();
        UIManager.Instance.SavePrevPage(this.gameObject);
    }
    public void WatchVideo_50Click()
    {


    }
    public void GameIconClick(int no)
    {
        switch (no)
        {

            case 1: break;
            case 2: break;
            case 3: break;
            case 4: break;

        }

    }
    public void RateUsClick()
    {

    }
    public void SubscribeClick()
    {

    }
    public void ShareToUnlockVehicle()
    {
        Invoke("Unlock", 2f);
    }
    public void FollowClick()
    {
    }
    public void UnlockAllVehicleClick()
    {

    }
    public void OnSettingClick()
    {
        UIManager.Instance.ShowSettings();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Deactivates the screen, then stops the entrance tweens. The next OnEnable restores rest
    /// positions anyway.
    /// </summary>
    public void OnBackClick()
    {
        this.gameObject.SetActive(false);
        iTween.Stop(striptop);
        iTween.Stop(mg);
        iTween.Stop(headd);
        iTween.Stop(coins);
        iTween.Stop(watchvidcons);
        iTween.Stop(downstrip);
        iTween.Stop(rate);
        iTween.Stop(sub);
        iTween.Stop(fbl);
        iTween.Stop(fwl);
        iTween.Stop(uv);
        iTween.Stop(stt);
        iTween.Stop(buttonsetup);
        iTween.Stop(continueBtn);

        iTween.Stop(leftstrip);
        iTween.Stop(rightstrip);
        UIManager.Instance.ShowLevelSelection();
    }

    /// <summary>
    /// Clamps at the last vehicle, so a click there just redisplays it. The order of calls matters:
    /// UpdateVehicleCost sets unlockstatus, CheckForShareBtn shows buyBtn again, and CheckMiddleBtn
    /// runs last to hide buyBtn for an available vehicle.
    /// </summary>
    public void OnNextClick()
    {
        if (showingvehicle < vehicles.Length)
        {
            showingvehicle++;
        }

        for (int i = 0; i < vehicles.Length; i++)
            if (i == showingvehicle - 1)
                vehicles[i].SetActive(true);
            else
                vehicles[i].SetActive(false);

        if (showingvehicle <= 1)
        {
            prevbtn.enabled = false;
            nextbtn.enabled = true;
        }
        else if (showingvehicle >= vehicles.Length)
        {
            prevbtn.enabled = true;
            nextbtn.enabled = false;
        }
        else
        {
            prevbtn.enabled = true;
            nextbtn.enabled = true;
        }
        UpdateVehicleCost();
        CheckForShareBtn();
        SetVehicleDetails();
        CheckMiddleBtn();
    }

    /// <summary>
    /// Mirror of OnNextClick, clamped at vehicle 1.
    /// </summary>
    public void OnPrevClick()
    {
        if (showingvehicle > 1)
        {
            showingvehicle--;
        }

        for (int i = 0; i < vehicles.Length; i++)
            if (i == showingvehicle - 1)
                vehicles[i].SetActive(true);
            else
                vehicles[i].SetActive(false);

        if (showingvehicle <= 1)
        {
            prevbtn.enabled = false;
            nextbtn.enabled = true;
        }
        else if (showingvehicle >= vehicles.Length)
        {
            prevbtn.enabled = true;
            nextbtn.enabled = false;
        }
        else
        {
            prevbtn.enabled = true;
            nextbtn.enabled = true;
        }
        UpdateVehicleCost();
        CheckForShareBtn();
        SetVehicleDetails();
        CheckMiddleBtn();
    }

    void SetVehicleDetails()
    {
        vehicleName.text = names[showingvehicle - 1];
    }

    public void OnCoinsClick()
    {
        this.gameObject.SetActive(false);
        UIManager.Instance.ShowShop();
        UIManager.Instance.SavePrevPage(this.gameObject);
    }

    public void UnlockAll()
    {

    }
}
