// The start: does the Unity host's part for the game's scripts. It loads "Menu", then reads typed
// lines until input ends, runs the player loop and, after each line, prints what a player would
// see that changed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static Dictionary<string, string> shown = new Dictionary<string, string>();

    public static void Main()
    {
        Scenes.Install();
        Engine.Load("Menu");
        Engine.Frame();
        Show();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("  ! " + (e.InnerException ?? e).Message);
            }
            Show();
        }
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                for (int i = (int)Math.Round(float.Parse(w[1]) / 0.02f); i > 0; i--) Engine.Frame();
                return;
            case "hold": Input.mouseButtons[0] = true; break;
            case "release": Input.mouseButtons[0] = false; break;
            case "axis": Input.axes[w[1]] = float.Parse(w[2]); break;
            case "open":
            case "close": Engine.Find(w[1]).SetActive(w[0] == "open"); break;
            // The finish line: the player has finished and its truck is stopped.
            case "finish":
                GameManager.PlayerFinished = true;
                TruckController.player.FinishRace();
                break;
            default: Tap(w); break;
        }
        Engine.Frame();
    }

    // A scene button's call, Type.Method [argument], on that script (the active one first); the
    // trucks' calls go to the player.
    static void Tap(string[] w)
    {
        string[] call = w[0].Split('.');
        Type type = typeof(GameManager).Assembly.GetType(call[0]) ?? throw new ArgumentException("no script " + call[0]);
        object target = type == typeof(TruckController) ? TruckController.player
            : Engine.FindAll<Component>(false).FirstOrDefault(type.IsInstanceOfType) ?? Engine.FindAll<Component>(true).First(type.IsInstanceOfType);
        MethodInfo method = type.GetMethod(call[1]) ?? throw new ArgumentException("no method " + w[0]);
        // A paid unlock is the store's call, and the store answers unpaid.
        if (method.Name == nameof(Upgrade.UnlockAllVehicles) || method.Name == nameof(Crash.FreeResumesSuccess)) throw new ArgumentException(w[0] + ": not bought");
        method.Invoke(target, w.Length > 1 ? new[] { Convert.ChangeType(w[1], method.GetParameters()[0].ParameterType) } : null);
    }

    static Dictionary<string, string> State()
    {
        Dictionary<string, string> s = new Dictionary<string, string> { ["scene"] = Application.loadedLevelName };
        Transform canvas = Engine.Find("Canvas").transform;
        for (int i = 0; i < canvas.childCount; i++)
        {
            List<GameObject> page = Engine.Walk(canvas.GetChild(i).gameObject, false).OfType<Transform>().Select(t => t.gameObject).ToList();
            if (page.Count == 0) continue;
            string name = page[0].name;
            s[name] = "open " + string.Join(", ", page.Where(g => g.GetComponent<Text>() && g.GetComponent<Text>().text != "").Select(g => g.name + " \"" + g.GetComponent<Text>().text + "\""));
            List<GameObject> buttons = page.Where(g => g.GetComponent<Button>()).ToList();
            Func<GameObject, bool> on = g => g.GetComponent<Button>().interactable && g.GetComponent<Button>().enabled;
            if (buttons.Count > 0)
                s[name + " buttons"] = string.Join(" ", buttons.Where(on).Select(g => g.name)) + " | not interactable: " + string.Join(" ", buttons.Where(g => !on(g)).Select(g => g.name));
        }
        if (MobileControls.instance)
        {
            Image fuel = MobileControls.instance.transform.FindChild("FuelBar").GetComponent<Image>();
            s["fuel gauge"] = $"fill {fuel.fillAmount:F2}, red {fuel.color.r:F2}";
        }
        foreach (TruckController truck in Engine.FindAll<TruckController>(false))
        {
            Rigidbody2D body = truck.GetComponent<Rigidbody2D>();
            s[truck.name] = $"at {(Vector2)truck.transform.position} tilt {(int)(Mathf.Repeat(truck.transform.eulerAngles.z + 180, 360) - 180)} speed {body.velocity.magnitude:F1}";
        }
        if (TruckController.player && TruckController.player.accelAudio)
        {
            TruckController p = TruckController.player;
            s["engine"] = (p.accelAudio.isPlaying ? $"accelerating, pitch {p.accelAudio.pitch:F1}" : "off") + (p.idleAudio.isPlaying ? ", idling" : "")
                + (p.fireEff1.gameObject.activeSelf ? ", fire" : "");
        }
        s["coins"] = GameManager.Coins.ToString();
        AudioSource music = SoundManager.obj ? SoundManager.obj.GetComponent<AudioSource>() : null;
        s["music"] = music && music.isPlaying ? music.clip.name + (music.volume < 1 ? " (fading in)" : "") : "silent";
        s["muted"] = $"music {SoundManager.ismutemusic}, sounds {SoundManager.ismutesound}";
        return s;
    }

    static void Show()
    {
        Dictionary<string, string> now = State();
        foreach (KeyValuePair<string, string> p in now)
            if (!shown.TryGetValue(p.Key, out string was) || was != p.Value) Console.WriteLine("  " + p.Key + ": " + p.Value);
        foreach (string key in shown.Keys.Where(k => !now.ContainsKey(k))) Console.WriteLine("  " + key + ": gone");
        shown = now;
    }
}
