/*
 * Drives the Menu scene's pages: main menu, settings, shop, garage, level selection and the unlock
 * popups, plus the typed-command start. The tests open pages by activating their objects or by
 * calling UIManager or page methods, then check which pages are open, button states, texts, coins
 * and stored preferences. Restart re-reads preferences from their file, which shows what each
 * action stored. The last test runs Program.Main with the console redirected and checks the report
 * it prints.
 */
using System.IO;
using System.Linq;
using LorvoNia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Activating the Garage object is what runs its setup; the first Upgrade found is the garage
    /// driver.
    /// </summary>
    static Upgrade OpenGarage()
    {
        Load("Menu");
        Find("Garage").SetActive(true);
        return Get<Upgrade>();
    }

    [Fact]
    public void MenuButtonsWaitForTheBackgroundFadeWhileTheMusicStarts()
    {
        Load("Menu");
        Assert.True(Open("Menu"));
        // Until the background fade ends, the play button cannot be used and the left strip sits
        // at x -100.
        Assert.False(Find("playbtn").GetComponent<Button>().interactable);
        Assert.Equal(-100, Find("leftstrip").transform.position.x);
        Wait(0.3f);
        // The menu music has started by 0.3 s; by 3.2 s the button works and the strip is at 0.
        Assert.True(Music.isPlaying);
        Assert.Equal("MenuMusic", Music.clip.name);
        Wait(2.9f);
        Assert.True(Find("playbtn").GetComponent<Button>().interactable);
        Assert.Equal(0, Find("leftstrip").transform.position.x, 2);
        // Brightness rises to full, hue and saturation kept: (0.2, 0.5, 0.9) becomes (0.22, 0.56, 1).
        Color bg = Find("bg").GetComponent<Image>().color;
        Assert.Equal(1, bg.b, 2);
        Assert.Equal(0.2f / 0.9f, bg.r, 2);
    }

    [Fact]
    public void MenuButtonsOpenTheirPages()
    {
        Load("Menu");
        Menu menu = Get<Menu>();
        // The count of video ads asked is read first, so the check shows that Play asks for
        // exactly one.
        int ads = AndroidModel.videoAdsAsked;
        menu.OnPlayClick();
        Assert.True(Open("LevelSelection"));
        Assert.False(Open("Menu"));
        Assert.Equal(ads + 1, AndroidModel.videoAdsAsked);
        UIManager.Instance.ShowMenu();
        menu.OnSettingClick(true);
        Assert.True(Open("Settings"));
        Assert.False(Open("Menu"));
        Find("Settings").SetActive(false);
        UIManager.Instance.ShowMenu();
        menu.OnShopClick();
        Assert.True(Open("Shop"));
        Get<Shop>().OnBackClick();
        Assert.True(Open("Menu"));
        Assert.False(Open("Shop"));
    }

    [Fact]
    public void SettingsSwitchMutesBothAndBackReturnsToTheOpener()
    {
        Load("Menu");
        // The wait lets the music start, so muting can be seen to stop it.
        Wait(0.3f);
        Get<Menu>().OnSettingClick(true);
        Setting setting = Get<Setting>();
        Assert.True(setting.OnBtn.activeSelf);
        // One switch mutes both music and sound and stops the playing music.
        setting.Off_Click();
        Assert.True(SoundManager.ismutemusic && SoundManager.ismutesound);
        Assert.False(Music.isPlaying);
        // Opened from the menu, Back returns to the Menu page.
        setting.OnBackClick();
        Assert.True(Open("Menu"));
        Assert.False(Open("Settings"));

        // With isFromMenu false, the settings count as opened from elsewhere. They show the stored
        // muted state with the Off button, and Back goes to LevelSelection.
        Menu.isFromMenu = false;
        UIManager.Instance.ShowSettings();
        Assert.True(setting.OffBtn.activeSelf);
        Assert.False(setting.OnBtn.activeSelf);
        setting.On_Click();
        Assert.False(SoundManager.ismutemusic || SoundManager.ismutesound);
        Assert.True(Music.isPlaying);
        setting.OnBackClick();
        Assert.True(Open("LevelSelection"));
    }

    [Fact]
    public void ShopGreysOutOffersOnceAllIsOwnedAndReturnsToItsOpener()
    {
        Load("Menu");
        UIManager.Instance.ShowShop();
        // The array order fixes the order of the expected interactable flags below.
        string[] offers = { "NoAds", "UnlockAllVehicles", "UnlockAllLevels", "UnlockAll" };
        Assert.All(offers, o => Assert.True(Open(o) && Find(o).GetComponent<Button>().interactable));
        Find("Shop").SetActive(false);
        // Marking all 15 vehicles owned in preferences greys out only UnlockAllVehicles.
        PlayerPrefsX.SetIntArray("HILLDRIVEVEHUPG", Enumerable.Repeat(1, 15).ToArray());
        UIManager.Instance.ShowShop();
        Assert.Equal(new[] { true, false, true, true }, offers.Select(o => Find(o).GetComponent<Button>().interactable));
        Find("Shop").SetActive(false);
        // With all levels owned as well, UnlockAllLevels and UnlockAll grey out and NoAds stays
        // active.
        PlayerPrefsX.SetIntArray("HILLDRIVELEVELUPG", Enumerable.Repeat(1, 15).ToArray());
        UIManager.Instance.ShowShop();
        Assert.Equal(new[] { true, false, false, false }, offers.Select(o => Find(o).GetComponent<Button>().interactable));

        Find("Shop").SetActive(false);
        Find("Garage").SetActive(true);
        // A shop opened from the garage's coins button returns to the Garage page.
        Get<Upgrade>().CoinsClick();
        Assert.True(Open("Shop"));
        Get<Shop>().OnBackClick();
        Assert.True(Open("Garage"));
    }

    [Fact]
    public void GarageBrowsesVehiclesWithTheirNamesStatesAndCosts()
    {
        // Thirty coins show as the total; the first vehicle is owned, so no cost is shown for it.
        GameManager.Coins = 30;
        Upgrade garage = OpenGarage();
        Assert.Equal(new[] { "The Annihilator", "AVAILABLE", "", "30" }, new[] { Text("vehicleName"), Text("unlockstatus"), Text("dispvehiclecost"), Text("totalcoins") });
        Assert.True(Open("Vehicle1") && !Open("Vehicle2"));
        // The previous button is disabled at the first vehicle.
        Assert.False(garage.prevbtn.enabled);
        garage.OnNextClick();
        Assert.Equal(new[] { "The Barbarian", "UNLOCK", "FREE" }, new[] { Text("vehicleName"), Text("unlockstatus"), Text("dispvehiclecost") });
        Assert.True(garage.prevbtn.enabled && garage.nextbtn.enabled);
        // Twenty more clicks from vehicle 2 would pass the end, but browsing stops at Vehicle15
        // and disables Next.
        for (int i = 0; i < 20; i++) garage.OnNextClick();
        Assert.True(Open("Vehicle15"));
        Assert.Equal("7000", Text("dispvehiclecost"));
        Assert.False(garage.nextbtn.enabled);
        garage.OnPrevClick();
        Assert.True(Open("Vehicle14") && garage.nextbtn.enabled);
    }

    [Fact]
    public void GarageBuysWithEnoughCoinsOnlyAndKeepsTheVehicleOwned()
    {
        // The third vehicle costs 1000, so 1200 coins leaves 200; the fourth is not affordable and
        // the coins stay at 200.
        GameManager.Coins = 1200;
        Upgrade garage = OpenGarage();
        garage.OnNextClick();
        garage.OnNextClick();
        garage.UnlockVehicleClick();
        Assert.Equal(200, GameManager.Coins);
        Assert.Equal("AVAILABLE", Text("unlockstatus"));
        Assert.Equal("200", Text("totalcoins"));
        garage.OnNextClick();
        garage.UnlockVehicleClick();
        Assert.Equal(200, GameManager.Coins);
        Assert.Equal("UNLOCK", Text("unlockstatus"));

        Restart();
        Load("Menu");
        // Choosing vehicle 3 before the garage opens shows it, still owned, after the preferences
        // are re-read.
        GameManager.selectedvehicle = 3;
        Find("Garage").SetActive(true);
        Assert.Equal("AVAILABLE", Text("unlockstatus"));
        Assert.Equal(200, GameManager.Coins);
    }

    [Fact]
    public void GarageSharesToUnlockAfterTwoSeconds()
    {
        Upgrade garage = OpenGarage();
        garage.OnNextClick();
        garage.OnNextClick();
        // Sharing unlocks after two seconds: still locked at 1.9 s and owned at 2.1 s. Index 2 of
        // the stored array, the third vehicle, becomes 1.
        garage.ShareToUnlockVehicle();
        Wait(1.9f);
        Assert.Equal("UNLOCK", Text("unlockstatus"));
        Wait(0.2f);
        Assert.Equal("AVAILABLE", Text("unlockstatus"));
        Assert.False(garage.buyBtn.activeSelf);
        Assert.Equal(1, PlayerPrefsX.GetIntArray("HILLDRIVEVEHUPG", 0, 15)[2]);
    }

    [Fact]
    public void GarageLoadsTheLevelOnlyWithAnAvailableVehicleAndLeadsToOtherPages()
    {
        Upgrade garage = OpenGarage();
        garage.OnSettingClick();
        Assert.True(Open("Settings") && !Open("Garage"));
        Find("Garage").SetActive(true);
        // Back from the garage leads to LevelSelection.
        garage.OnBackClick();
        Assert.True(Open("LevelSelection") && !Open("Garage"));
        Find("Garage").SetActive(true);
        garage.OnNextClick();
        // Selecting the locked second vehicle leaves the scene on Menu.
        garage.OnVehicleSelection();
        Engine.Frame();
        Assert.Equal("Menu", Application.loadedLevelName);
        garage.OnPrevClick();
        // With the owned first vehicle, the Loading page opens and LEVEL1 loads on the next frame.
        garage.OnVehicleSelection();
        Assert.True(Open("Loading"));
        Engine.Frame();
        Assert.Equal("LEVEL1", Application.loadedLevelName);
        Assert.Equal(1, GameManager.selectedvehicle);
    }

    [Fact]
    public void UnlockPopupsShowOnEveryFourthAndThirdOpeningAcrossRestarts()
    {
        Load("Menu");
        GameObject levels = Find("LevelSelection"), garage = Find("Garage");
        // Each activation counts as one opening, giving two of each before the restart; the counts
        // must persist across it.
        for (int i = 0; i < 2; i++)
        {
            levels.SetActive(true);
            levels.SetActive(false);
            garage.SetActive(true);
            garage.SetActive(false);
        }
        Restart();
        Load("Menu");
        levels = Find("LevelSelection");
        garage = Find("Garage");
        // The garage's third opening shows the vehicles popup.
        garage.SetActive(true);
        Engine.Frame();
        UnlockVehiclesPopUp vehicles = Get<UnlockVehiclesPopUp>();
        Assert.True(vehicles.popup.activeSelf);
        vehicles.ClosePopUp();
        Assert.False(vehicles.popup.activeSelf);
        // The level selection's third opening shows no popup, and its fourth does.
        levels.SetActive(true);
        Engine.Frame();
        Assert.False(Get<UnlockLevelsPopUP>().popup.activeSelf);
        levels.SetActive(false);
        levels.SetActive(true);
        Engine.Frame();
        Assert.True(Get<UnlockLevelsPopUP>().popup.activeSelf);

        // The flag is set only around this one opening and then cleared, since Play's constructor
        // does not reset it.
        UnlockLevelsPopUP.isLevelsUnlocked = true;
        levels.SetActive(false);
        levels.SetActive(true);
        UnlockLevelsPopUP.isLevelsUnlocked = false;
        Assert.Equal(0, PlayerPrefs.GetInt("UAL"));
    }

    [Fact]
    public void LevelButtonsPopInOneAfterAnotherEvenWithTimeStopped()
    {
        Load("Menu");
        // Buttons still pop in with time stopped. Level1 is full size by 0.75 s while Level4 is
        // still at 0, and all 15 are shown by 3.75 s.
        Time.timeScale = 0;
        UIManager.Instance.ShowLevelSelection();
        Assert.Equal(0, Find("Level1").transform.localScale.x);
        Wait(0.75f);
        Assert.Equal(1, Find("Level1").transform.localScale.x);
        Assert.Equal(0, Find("Level4").transform.localScale.x);
        Wait(3);
        Assert.Equal(1, Find("Level15").transform.localScale.x);
    }

    [Fact]
    public void CloudBobsAndCameraTravelsToItsTargetAndBack()
    {
        Load("Menu");
        Transform cloud = Find("cloud").transform, cam = Find("Main Camera").transform;
        // The cloud's local y is about 20 at 2 s and back to 0 at 4 s.
        Wait(2);
        Assert.Equal(20, cloud.localPosition.y, 0);
        Wait(2);
        Assert.Equal(0, cloud.localPosition.y, 0);
        // The camera reaches (8, 2) by 25 s and is back at x 0 by 50 s.
        Wait(21);
        Assert.Equal(8, cam.position.x, 1);
        Assert.Equal(2, cam.position.y, 1);
        Wait(25);
        Assert.Equal(0, cam.position.x, 1);
    }

    [Fact]
    public void TheStartRunsTypedLinesAndShowsWhatChanged()
    {
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        // Each typed line is Type.Method, open with a page name, hold, or wait with seconds; Main
        // runs them in order against the scenes.
        System.Console.SetIn(new StringReader("Menu.OnPlayClick\nopen Garage\nUpgrade.OnVehicleSelection\nhold\nMobileControls.Accelerate\nwait 1\n"));
        Program.Main();
        // Standard output is restored with AutoFlush so later console writes are not lost.
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        string text = output.ToString();
        Assert.Contains("LevelSelection: ", text);
        Assert.Contains("scene: LEVEL1", text);
        Assert.Contains("engine: accelerating, pitch 1.0, fire", text);
        Assert.Contains("fuel gauge: fill 0.9", text);
    }
}
