/*
 * Turns on-screen button presses and releases into two axes, throttle and lean, each from -1 to 1.
 * The press handlers only set flags, and FixedUpdate rebuilds both axes from those flags each
 * physics step. Other code reads them through GetAcc and GetLean on the static instance. The class
 * also drives the fuel bar and the out-of-fuel warning, which after 3 s asks UIManager for the
 * fail screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileControls : MonoBehaviour {
    public static MobileControls instance;
    float throttle = 0;
    float lean = 0;
    bool acc = false;
    bool brake = false;
    bool leftlean = false;
    bool rightlean = false;
    public GameObject acclr, brke, llean, rlean;
    Image fuelui;
    int playerfuel = 0;
    /// <summary>
    /// fuel is expected in 0..100; fillAmount is fuel / 100, and red rises as fill falls.
    /// Example: 25 fuel gives fill 0.25 and red 0.75.
    /// </summary>
    public void SetPlayerFuelGUI(float fuel)
    {
        fuelui.fillAmount = fuel / 100;

        Color c = fuelui.color;
        c.r = 1 - fuelui.fillAmount;
        fuelui.color = c;
	}

    public void ShowOutofFuelUI()
    {
        fuelui.transform.GetChild(0).gameObject.SetActive(true);
        // Invoked by its name string, so renaming ShowCrashOnFuel breaks the delayed fail screen.
        Invoke("ShowCrashOnFuel", 3);
        Header.obj.StopTimer();
    }
    public void HideOutofFuelUI()
    {
        fuelui.transform.GetChild(0).gameObject.SetActive(false);
    }

    void ShowCrashOnFuel()
    {
        UIManager.Instance.ShowFail();
    }

    /// <summary>
    /// Throttle axis from -1 to 1.
    /// </summary>
    public float GetAcc()
    {
        return throttle;
    }
    /// <summary>
    /// Lean axis from -1 to 1.
    /// </summary>
    public float GetLean()
    {
        return lean;
    }
    void Awake()
    {
        instance = this;
        brke.GetComponentInChildren<Text>().text = "Brake";
        // The bar is a child named "FuelBar". Its first child is the warning that ShowOutofFuelUI
        // and HideOutofFuelUI toggle.
        fuelui = transform.FindChild("FuelBar").GetComponent<Image>();
    }
    public void Accelerate()
    {
        acc = true;
        // A pressed button shrinks to 0.7 over 0.5 s, and its release handler grows it back to
        // 0.8.
        iTween.ScaleTo(acclr, iTween.Hash("x", 0.7f, "y", 0.7f, "time", 0.5f));
    }
    public void AccRelease()
    {
        acc = false;
        iTween.ScaleTo(acclr, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.5f));
    }
    public void BrakePressed()
    {
        brake = true;
        iTween.ScaleTo(brke, iTween.Hash("x", 0.6f, "y", 0.6f, "time", 0.5f));
    }
    public void BrakeRelease()
    {
        brake = false;
        iTween.ScaleTo(brke, iTween.Hash("x", 0.7f, "y", 0.7f, "time", 0.5f));
    }
    public void LeftLeanPress()
    {
        leftlean = true;
    }
    public void LeftLeanRelease()
    {
        leftlean = false;
    }

    public void RightLeanPress()
    {
        rightlean = true;
    }
    public void RightLeanRelease()
    {
        rightlean = false;
    }
    void FixedUpdate()
    {

        // Accelerate wins if both are held. Throttle rises 0.1 per step, so from 0 it reaches 1
        // after 10 steps. Brake sets -1 at once, and holding neither returns it to 0.
        if (acc)
        {
            throttle += 0.1f;
            if (throttle > 1)
            {
                throttle = 1;
            }
        }
        else if (brake)
        {
			throttle=-1;
            if (throttle < -1)
            {
                throttle = -1;
            }
        }
		else {
			throttle=0;
		}

        if (leftlean)
        {
            // A step of 3 followed by the clamp means lean reaches -1, or 1 on the right, in a
            // single step from anywhere in range. Left wins if both are held.
            lean-= 3;
            if (lean < -1)
            {
                lean = -1;
            }
        }
        else if (rightlean)
        {
            lean += 3;
            if (lean > 1)
            {
                lean = 1;
            }
        }
		else {
			lean=0;
		}
    }
}
