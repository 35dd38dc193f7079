/*
 * Every test class inherits the constructor's resets and the static helpers. xUnit builds a fresh
 * instance for each test, so the resets run before every test. Parallel runs are turned off for
 * the whole assembly because the tests share static game state. Time moves only through
 * Engine.Frame, and Wait counts one frame as 0.02 s.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the game's scenes as the start does; each test begins with fresh preferences and statics.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        // A new temporary preferences file for each test, so nothing stored carries over.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        Time.timeScale = 1;
        GameManager.selectedlevel = GameManager.selectedvehicle = 1;
        SoundManager.ismutemusic = SoundManager.ismutesound = false;
        Menu.isFromMenu = false;
        UIManager._startPage = pageToShow.menu;
        Crash._crashrf = true;
        Input.mouseButtons[0] = false;
        Input.axes.Clear();
        Scenes.Install();
    }

    // A new run: preferences are read again from their file.
    protected static void Restart() { PlayerPrefs.path = PlayerPrefs.path; }

    protected static void Load(string scene)
    {
        Engine.Load(scene);
        Engine.Frame();
    }

    protected static void Wait(float seconds)
    {
        // The frame count is rounded, so Wait(0.1f) is 5 frames, Wait(0.08f) is 4 and Wait(2.9f)
        // is 145.
        for (int i = (int)System.Math.Round(seconds / 0.02f); i > 0; i--) Engine.Frame();
    }

    protected static GameObject Find(string name) { return Engine.Find(name); }
    /// <summary>
    /// Uses activeInHierarchy, so a page counts as closed when a parent is inactive.
    /// </summary>
    protected static bool Open(string name) { return Find(name).activeInHierarchy; }
    /// <summary>
    /// Includes inactive objects and takes the first match.
    /// </summary>
    protected static T Get<T>() where T : Component { return Engine.FindAll<T>(true).First(); }
    protected static string Text(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }
    protected static AudioSource Music { get { return SoundManager.obj.GetComponent<AudioSource>(); } }
}
