/*
 * Drives the level scenes frame by frame and checks the trucks, opponent, fuel, coins, crash,
 * fail, pause and finish behaviour. Each test loads a level, steers by setting Input axes or the
 * mouse button or by calling controller methods directly, and moves time on with Wait or
 * Engine.Frame. It then reads back bodies, the fuel gauge image, texts and which pages are open.
 * The static helpers look up the player, opponent and gauge again on every access, so they follow
 * a truck that has been replaced. Input set here stays until Play's constructor clears it for the
 * next test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// Read from TruckController.player on each access, so after a resume spawns a new truck this
    /// returns the new one.
    /// </summary>
    static TruckController Player { get { return TruckController.player; } }
    /// <summary>
    /// Taken from the first OppController found, inactive objects included, as Get does.
    /// </summary>
    static TruckController Opponent { get { return Get<OppController>().GetComponent<TruckController>(); } }
    static Rigidbody2D Body(Component truck) { return truck.GetComponent<Rigidbody2D>(); }
    static Image Gauge { get { return Find("FuelBar").GetComponent<Image>(); } }

    /// <summary>
    /// Keeps x and puts the truck at the given height with 10 units/s of rightward speed and its
    /// spin untouched. The tests use this to get the wheels off the ground and then expect one
    /// frame of drag to leave 9.9.
    /// </summary>
    static void Lift(Component truck, float height)
    {
        truck.transform.position = new Vector3(truck.transform.position.x, height);
        Body(truck).velocity = new Vector2(10, 0);
    }

    // Drives on the keyboard axis, put back on the flat start every second, for seconds.
    static void Burn(float seconds)
    {
        Input.axes["Vertical"] = 1;
        // Each pass is one 0.02 s frame, so Burn(40) is at most 2000 frames; the loop ends early
        // on the first frame the OutOfFuel object is active.
        for (int i = 0; i < seconds * 50 && !Find("OutOfFuel").activeSelf; i++)
        {
            // Frames 0, 50, 100 and so on reset the position, keeping the truck on the same ground
            // while fuel drains.
            if (i % 50 == 0) Player.transform.position = new Vector3(4, 1);
            Engine.Frame();
        }
        // Released so that later waits in the calling test do not keep burning fuel.
        Input.axes["Vertical"] = 0;
    }

    [Fact]
    public void RaceStartsWithTheSelectedVehicleDrivenByTouch()
    {
        // Vehicle 2 should spawn the Truck2 prefab, which the clone name below confirms.
        GameManager.selectedvehicle = 2;
        Load("LEVEL1");
        Assert.Equal("Truck2(Clone)", Player.name);
        Assert.Same(Player.gameObject, GameManager.obj.GetPlayer());
        Wait(0.5f);
        // The opponent already drives after 0.5 s with no player input.
        Assert.True(Body(Opponent).velocity.x > 3);
        Assert.True(Player.idleAudio.isPlaying);
        // Accelerate alone leaves the truck below 0.5; only with mouse button 0 also held does it
        // pass 10 within the next second.
        Get<MobileControls>().Accelerate();
        Wait(0.5f);
        Assert.True(Body(Player).velocity.x < 0.5f);
        Input.mouseButtons[0] = true;
        Wait(1);
        Assert.True(Body(Player).velocity.x > 10);
        Assert.True(Gauge.fillAmount < 0.98f);
        // The red channel tracks the spent fraction, so a fill of 0.97 must show red 0.03, to
        // three decimals.
        Assert.Equal(1 - Gauge.fillAmount, Gauge.color.r, 3);
        Assert.True(Player.fireEff1.gameObject.activeSelf);
        Assert.Equal(1, Player.accelAudio.pitch);
        Assert.False(Player.idleAudio.isPlaying);
        // Releasing turns the exhaust fire off within five frames.
        Get<MobileControls>().AccRelease();
        Wait(0.1f);
        Assert.False(Player.fireEff1.gameObject.activeSelf);
    }

    [Fact]
    public void DriveNeedsTheBackWheelDownLeanNeedsAWheelUpAndDragTakesOnePercent()
    {
        Load("LEVEL1");
        // With both wheels on the ground the lean axis gives no spin at all.
        Input.axes["Horizontal"] = 1;
        Wait(0.5f);
        Assert.Equal(0, Body(Player).angularVelocity, 0);
        // Lifted clear, one frame takes 1% of the speed as drag (10 to 9.9), while the lean now
        // spins the body clockwise, past -10.
        Lift(Player, 10);
        Engine.Frame();
        Assert.Equal(9.9f, Body(Player).velocity.x, 3);
        Assert.True(Body(Player).angularVelocity < -10);
        // Throttle in the air adds nothing to the body's speed, which again only loses the drag,
        // but it still turns the back wheel clockwise.
        Input.axes["Vertical"] = 1;
        Lift(Player, 10);
        Engine.Frame();
        Assert.Equal(9.9f, Body(Player).velocity.x, 3);
        Assert.True(Player.transform.FindChild("BackWheel").GetComponent<Rigidbody2D>().angularVelocity < 0);
    }

    [Fact]
    public void OutOfFuelStopsTheTimerAndOpensTheFailPageThreeSecondsLater()
    {
        Load("LEVEL1");
        // Forty seconds is more than a full tank lasts; Burn stops on the frame the OutOfFuel
        // notice appears.
        Burn(40);
        Assert.True(Find("OutOfFuel").activeSelf);
        Assert.Equal(0, Gauge.fillAmount, 2);
        // The timer text is held so that an unchanged value 2.9 s later shows the clock stopped
        // when fuel ran out.
        string time = Text("timer");
        Wait(2.9f);
        Assert.Equal(time, Text("timer"));
        // The Fail page is still closed at 2.9 s and open by 3.1 s.
        Assert.False(Open("Fail"));
        Wait(0.2f);
        Assert.True(Open("Fail"));
    }

    [Fact]
    public void RunningDryAfterTheFinishIsNoFailure()
    {
        Load("LEVEL1");
        // With the finish flag set first, the OutOfFuel notice never shows, so Burn runs all 2000
        // frames.
        GameManager.PlayerFinished = true;
        Burn(40);
        Wait(4);
        Assert.False(Find("OutOfFuel").activeSelf);
        Assert.False(Open("Fail"));
    }

    [Fact]
    public void RefillAddsFortyUpToAFullTank()
    {
        Load("LEVEL1");
        // Twelve seconds spends part of the tank; the gauge is read as a percentage.
        Burn(12);
        float fuel = Gauge.fillAmount * 100;
        Player.RefillFuel();
        // One throttle frame lets the gauge redraw after the refill. The check rounds to whole
        // percent, so 55 must read 95.
        Input.axes["Vertical"] = 1;
        Engine.Frame();
        Assert.Equal(fuel + 40, Gauge.fillAmount * 100, 0);
        // A second refill stops at a full tank instead of going past 100.
        Player.RefillFuel();
        Engine.Frame();
        Assert.Equal(100, Gauge.fillAmount * 100, 0);
    }

    [Fact]
    public void OnlyThePlayerCollectsCoinsAndTheyAreKept()
    {
        // Coins start at 5 so the total after one pickup can be checked exactly.
        GameManager.Coins = 5;
        Load("LEVEL1");
        Wait(1.5f);
        // The opponent is past x 12 and the coin is still there, so driving through it does not
        // collect it.
        Assert.True(Body(Opponent).transform.position.x > 12);
        Assert.True(Find("Coin1").activeSelf);
        Input.axes["Vertical"] = 1;
        Wait(1.5f);
        Assert.False(Find("Coin1").activeSelf);
        Assert.Equal(15, GameManager.Coins);
        // The count must survive the preferences being read again from their file.
        Restart();
        Assert.Equal(15, GameManager.Coins);
    }

    [Fact]
    public void OpponentSpeedsUpToMaxSlowsBeforeTheHillAndStopsForPages()
    {
        Load("LEVEL1");
        Wait(0.2f);
        float speed = Body(Opponent).velocity.x;
        // 0.08 s is four frames; a gain of about 2 means roughly 25 units/s per second of
        // acceleration.
        Wait(0.08f);
        Assert.InRange(Body(Opponent).velocity.x - speed, 1.9f, 2.1f);
        Wait(2);
        Assert.Equal(Opponent.MaxSpeed, Body(Opponent).velocity.x, 0);
        // Placed at x 134, the opponent drops to within 0.5 of MinSpeed inside five frames.
        Opponent.transform.position = new Vector3(134, 1);
        Wait(0.1f);
        Assert.InRange(Body(Opponent).velocity.x, Opponent.MinSpeed, Opponent.MinSpeed + 0.5f);
        Wait(3);
        // Once the LevelComplete page is open and five seconds have passed, the opponent moves
        // less than 0.1 over a further second.
        UIManager.Instance.LevelComplete.SetActive(true);
        Wait(5);
        float x = Opponent.transform.position.x;
        Wait(1);
        Assert.Equal(x, Opponent.transform.position.x, 1);
    }

    [Fact]
    public void OpponentIsTurnedBackWhenTiltedAndResetWhenStuck()
    {
        Load("LEVEL1");
        Wait(1);
        Lift(Opponent, 30);
        // Tilted 80 degrees while airborne, it gets a clockwise spin on the next frame; at 300
        // degrees, tilted the other way, the spin is counter-clockwise.
        Opponent.transform.eulerAngles = new Vector3(0, 0, 80);
        Engine.Frame();
        Assert.True(Body(Opponent).angularVelocity < 0);
        Lift(Opponent, 30);
        Opponent.transform.eulerAngles = new Vector3(0, 0, 300);
        Body(Opponent).angularVelocity = 0;
        Engine.Frame();
        Assert.True(Body(Opponent).angularVelocity > 0);

        // Still and tilted 20 degrees, it keeps that angle for a full second of frames; the next
        // frame sets it back upright.
        Lift(Opponent, 40);
        Body(Opponent).velocity = Vector2.zero;
        Body(Opponent).angularVelocity = 0;
        Opponent.transform.eulerAngles = new Vector3(0, 0, 20);
        Wait(1);
        Assert.Equal(20, Opponent.transform.eulerAngles.z, 1);
        Engine.Frame();
        Assert.Equal(0, Opponent.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void CrashBlowsTheWheelsOffAndStopsTheCamera()
    {
        Load("LEVEL1");
        Wait(0.1f);
        GameObject wheel = Player.transform.FindChild("BackWheel").FindChild("wheel").gameObject;
        // No explosion yet after 0.1 s, but one by 0.3 s, so the blast comes between the two.
        Player.Crash();
        Wait(0.1f);
        Assert.Null(Find("Explosion(Clone)"));
        Vector3 cam = Find("Main Camera").transform.position;
        Wait(0.2f);
        Assert.NotNull(Find("Explosion(Clone)"));
        // The wheel joint is gone, and the wheel is unparented and thrown upward by its 3D
        // Rigidbody.
        Assert.Null(Player.GetComponent<WheelJoint2D>());
        Assert.Null(wheel.transform.parent);
        Assert.True(wheel.GetComponent<Rigidbody>().velocity.y > 0);
        Wait(1);
        Assert.True(Player.transform.position.y > 5);
        // The camera keeps the position it had after the crash while the truck body rises.
        Assert.Equal(cam, Find("Main Camera").transform.position);
        Wait(2);
        // The explosion object is removed within three more seconds.
        Assert.Null(Find("Explosion(Clone)"));
    }

    [Fact]
    public void CrashPageShowsTheReasonAndResumesWithAFreshTruck()
    {
        Load("LEVEL1");
        Wait(0.1f);
        GameObject crash = UIManager.Instance.Crash;
        // Play's constructor sets _crashrf, so the page first reads as a crash; clearing it and
        // reopening gives the out-of-fuel wording.
        crash.SetActive(true);
        Assert.Equal("OH NO! YOU CRASHED!", Text("Head"));
        Assert.Equal("You crashed!", Fail.failreason);
        // On this first showing the paid popup is shown and the free-resume button is hidden.
        Assert.True(Open("popup") && !Open("freeResumeBtn"));
        Assert.False(Player.accelAudio.isPlaying);
        crash.SetActive(false);
        Crash._crashrf = false;
        crash.SetActive(true);
        Assert.Equal("OUT OF FUEL!", Text("Head"));
        Assert.Equal("Out of fuel!", Fail.failreason);

        TruckController old = Player;
        Vector3 at = old.transform.position;
        // Resume spawns a new player 15 left of and 10 above the old one, closes the page and
        // restarts the engine sound.
        Get<Crash>().ResumeLevelClick();
        Assert.NotSame(old, Player);
        Assert.Equal(at + new Vector3(-15, 10), Player.transform.position);
        Assert.False(crash.activeSelf);
        Assert.True(Player.accelAudio.isPlaying);
        Engine.Frame();
        // The old truck is destroyed one frame later, so the Unity object compares as false.
        Assert.False(old);

        crash.SetActive(true);
        // Closing opens the Fail page; a successful free resume closes both pages.
        Get<Crash>().OnCloseClick();
        Assert.True(Open("Fail"));
        Get<Crash>().FreeResumesSuccess();
        Assert.False(crash.activeSelf || Open("Fail"));
        crash.SetActive(true);
        // After that free resume, reopening shows the free-resume button instead of the popup.
        Assert.True(Open("freeResumeBtn") && !Open("popup"));
    }

    [Fact]
    public void FailPageShowsTheLevelAndReasonPlaysMusicAndPulsesTheUnlockButton()
    {
        // The level number shown comes from selectedlevel.
        GameManager.selectedlevel = 3;
        Load("LEVEL3");
        Fail.failreason = "You crashed!";
        Wait(0.1f);
        UIManager.Instance.ShowFail();
        Assert.Equal("LEVEL 3", Text("lvno"));
        Assert.Equal("You crashed!", Text("failreasonstatus"));
        // Showing the Fail page silences both engine sounds.
        Assert.False(Player.accelAudio.isPlaying || Player.idleAudio.isPlaying);
        Wait(2);
        // The music plays at reduced volume two seconds after the page opens and is at full volume
        // by 5.7 s.
        Assert.True(Music.isPlaying && Music.volume < 1);
        Wait(2.9f);
        // The unlock button is still at normal scale at 4.9 s and is enlarged past 1.05 by 5.7 s.
        Assert.Equal(1, Find("unlockALlBtn").transform.localScale.x);
        Wait(0.8f);
        Assert.True(Find("unlockALlBtn").transform.localScale.x > 1.05f);
        Assert.Equal(1, Music.volume);

        // Replay leads to LevelSelection and not to the Menu page; Home opens the Menu.
        Get<Fail>().ReplayClick();
        Engine.Frame();
        Assert.True(Open("LevelSelection") && !Open("Menu"));
        Load("LEVEL1");
        UIManager.Instance.ShowFail();
        Get<Fail>().HomeClick();
        Engine.Frame();
        Assert.True(Open("Menu"));
    }

    [Fact]
    public void PauseButtonsSetTimeRunningAgain()
    {
        Load("LEVEL2");
        Find("Pause").SetActive(true);
        // Each pause button must set the time scale back to 1 from 0.
        Time.timeScale = 0;
        Get<Pause>().OnContinueClick();
        Assert.False(Open("Pause"));
        Assert.Equal(1, Time.timeScale);
        Time.timeScale = 0;
        GameManager game = GameManager.obj;
        // Replay reloads the same level, which creates a new GameManager.
        Get<Pause>().OnReplayClick();
        Engine.Frame();
        Assert.Equal("LEVEL2", Application.loadedLevelName);
        Assert.NotSame(game, GameManager.obj);
        Assert.Equal(1, Time.timeScale);
        Time.timeScale = 0;
        Get<Pause>().OnHomeClick();
        Engine.Frame();
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void FinishedTruckStopsAndStaysPaused()
    {
        Load("LEVEL1");
        Input.axes["Vertical"] = 1;
        Wait(1);
        float fuel = Gauge.fillAmount;
        // Finishing zeroes the velocity at once, and it stays under 0.5 for a second although the
        // throttle is still held.
        Player.FinishRace();
        Assert.Equal(0, Body(Player).velocity.magnitude);
        Wait(1);
        Assert.True(Body(Player).velocity.magnitude < 0.5f);
        // No fuel is spent after the finish.
        Assert.Equal(fuel, Gauge.fillAmount);
    }

    [Fact]
    public void PathArrowBobsAndPathStartHidesItsRenderer()
    {
        Load("LEVEL1");
        // The path start's mesh is hidden as soon as the level loads.
        Assert.False(Find("PathStart").GetComponent<MeshRenderer>().enabled);
        Wait(1);
        // The arrow's local y is near 5 at 1 s and near 4 at 1.5 s, to one decimal.
        Assert.Equal(5, Find("PathArrow").transform.localPosition.y, 1);
        Wait(0.5f);
        Assert.Equal(4, Find("PathArrow").transform.localPosition.y, 1);
    }
}
