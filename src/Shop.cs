/*
 * Shop panel whose four purchase buttons are the parents of priceTexts. Each enable shows all four
 * and makes the buttons for purchases already complete non-interactable, judged by the stored
 * unlock flags checked through Upgrade and SelectLevel. Back hides the panel and asks UIManager
 * for the previous page, which Upgrade records with SavePrevPage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {
        public Text[] priceTexts;
       

    // Use this for initialization
    void Start () 
    {
      

    }
	
  
    private void OnEnable()
    {

        for (int i =0; i < priceTexts.Length;i++)
        {
           

        }
        checkBuyBtnEnable();
    }

    /// <summary>
    /// Needs at least four priceTexts, each under an object with a Button. Index 1 is disabled when
    /// all vehicles are unlocked, index 2 when all levels are, and index 3 only when both are.
    /// Index 0 is never disabled here, and nothing here makes a button interactable again.
    /// </summary>
    public void checkBuyBtnEnable()
    {
        priceTexts[0].transform.parent.gameObject.SetActive(true);
        priceTexts[1].transform.parent.gameObject.SetActive(true);
        priceTexts[2].transform.parent.gameObject.SetActive(true);
        priceTexts[3].transform.parent.gameObject.SetActive(true);


        if (Upgrade.isUnlockAllVehicles())
        {
            priceTexts[1].transform.parent.gameObject.GetComponent<Button>().interactable= false;
        }

        if (SelectLevel.isUnlockAllLevels())
        {
            priceTexts[2].transform.parent.gameObject.GetComponent<Button>().interactable = false;
        }

        if (Upgrade.isUnlockAllVehicles() && SelectLevel.isUnlockAllLevels())
        {
            priceTexts[3].transform.parent.gameObject.GetComponent<Button>().interactable = false;
        }

    }
    public void OnNoAdsClick()
    {
    }

    public void OnUnlockBikesClick()
    {
    }

    public void OnUnlockLevelsClick()
    {
    }

    public void OnUnlockBikesnLevelsClick()
    {
    }

    public void OnBackClick()
    {


        
        this.gameObject.SetActive(false);
        UIManager.Instance.OpenPreviousPage();
    }
    
}
