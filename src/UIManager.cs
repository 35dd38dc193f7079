using UnityEngine;

public enum pageToShow { menu, levelselection };

/// <summary>
/// Opens and hides the pages of a scene; each scene sets the pages it has.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    /// <summary>
    /// Set before the Menu scene loads; that scene opens this page at start, once.
    /// </summary>
    public static pageToShow _startPage = pageToShow.menu;

    public GameObject Menu, LevelSelection, Settings, Shop, Garage, Loading;
    public GameObject Fail, LevelComplete, Crash, Pause;
    GameObject previousPage;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (Menu)
        {
            if (_startPage == pageToShow.levelselection)
                ShowLevelSelection();
            else
                ShowMenu();
            _startPage = pageToShow.menu;
        }
    }

    void Show(GameObject page)
    {
        if (page)
        {
            page.SetActive(true);
        }
    }

    public void ShowMenu() { Show(Menu); }
    public void ShowLevelSelection() { Show(LevelSelection); }
    public void ShowSettings() { Show(Settings); }
    public void ShowShop() { Show(Shop); }
    public void ShowLoading() { Show(Loading); }
    public void ShowFail() { Show(Fail); }

    public void HideAll()
    {
        foreach (GameObject page in new GameObject[] { Menu, LevelSelection, Settings, Shop, Garage, Loading, Fail, LevelComplete, Crash, Pause })
        {
            if (page)
            {
                page.SetActive(false);
            }
        }
    }

    public void SavePrevPage(GameObject page)
    {
        previousPage = page;
    }

    public void OpenPreviousPage()
    {
        Show(previousPage);
    }
}
