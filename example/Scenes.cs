// The host's part: builds each scene's objects as the game's Unity scenes hold them, and hands
// them to the engine stand-in, so that Application.LoadLevel loads them. Fields that no job
// reads are filled generically.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LorvoNia;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Install()
    {
        LayerMask.layers[8] = "Player";
        LayerMask.layers[9] = "OpponentPath";
        Engine.BuildScene = Build;
    }

    static void Build(string scene)
    {
        if (scene == "Menu") BuildMenu();
        else if (scene.StartsWith("LEVEL")) BuildLevel(int.Parse(scene.Substring(5)));
        else throw new ArgumentException("no scene " + scene);
    }

    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        GameObject g = new GameObject(name, types);
        g.transform.parent = parent;
        return g;
    }

    static GameObject Label(string name, Transform parent, string text)
    {
        GameObject g = Obj(name, parent, typeof(Text));
        g.GetComponent<Text>().text = text;
        return g;
    }

    static T Page<T>(string name, Transform canvas) where T : Component
    {
        GameObject page = Obj(name, canvas, typeof(T));
        page.SetActive(false);
        return page.GetComponent<T>();
    }

    // Gives each public field of script that is still empty a child of that name: a button for
    // an object, else a text or button.
    static GameObject Fill(Component script)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(script) != null) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(script, Obj(f.Name, script.transform, typeof(Image), typeof(Button)));
            else if (f.FieldType == typeof(Text) || f.FieldType == typeof(Button)) f.SetValue(script, Obj(f.Name, script.transform, f.FieldType).GetComponent(f.FieldType));
        }
        return script.gameObject;
    }

    static void Sound()
    {
        SoundManager sound = Obj("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        sound.PlayMusicLoop = new AudioClip { name = "MenuMusic" };
        sound.source2clips = new[] { new AudioClip { name = "EngineIdle" }, new AudioClip { name = "EngineAccelerate" } };
    }

    static void BuildMenu()
    {
        Sound();
        ELMEVEX_CameraMovement cam = Obj("Main Camera", null, typeof(ELMEVEX_CameraMovement)).GetComponent<ELMEVEX_CameraMovement>();
        cam.transform.position = new Vector3(0, 0, -10);
        typeof(ELMEVEX_CameraMovement).GetField("targePosition", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cam, new Vector3(8, 2, -10));
        Transform canvas = Obj("Canvas", null).transform;
        UIManager ui = Obj("UIManager", null, typeof(UIManager)).GetComponent<UIManager>();

        Menu menu = Page<Menu>("Menu", canvas);
        menu.bg = Obj("bg", menu.transform, typeof(Image));
        menu.bg.GetComponent<Image>().color = new Color(0.2f, 0.5f, 0.9f);
        ObjectTweener cloud = Obj("cloud", menu.transform, typeof(ObjectTweener)).GetComponent<ObjectTweener>();
        cloud._Directionn = ObjectTweener.direction.y;
        cloud.pos = 20;
        cloud._time = 2;
        ui.Menu = Fill(menu);

        UnlockLevelsPopUP levels = Page<UnlockLevelsPopUP>("LevelSelection", canvas);
        levels.gameObject.AddComponent<SelectLevel>();
        ScaleUI popIn = levels.gameObject.AddComponent<ScaleUI>();
        popIn.buttons = new GameObject[Upgrade.totallevels];
        for (int i = 0; i < popIn.buttons.Length; i++) popIn.buttons[i] = Obj("Level" + (i + 1), levels.transform, typeof(Image), typeof(Button));
        ui.LevelSelection = Fill(levels);

        ui.Settings = Fill(Page<Setting>("Settings", canvas));

        Shop shop = Page<Shop>("Shop", canvas);
        string[] offers = { "NoAds", "UnlockAllVehicles", "UnlockAllLevels", "UnlockAll" };
        shop.priceTexts = new Text[offers.Length];
        for (int i = 0; i < offers.Length; i++)
            shop.priceTexts[i] = Label(offers[i] + "Price", Obj(offers[i], shop.transform, typeof(Image), typeof(Button)).transform, "$" + (i + 1) + ".99").GetComponent<Text>();
        ui.Shop = shop.gameObject;

        Upgrade garage = Page<Upgrade>("Garage", canvas);
        garage.Set3D = Obj("Vehicles", garage.transform);
        garage.vehicles = new GameObject[Upgrade.totalVehicles];
        garage.vehicleCost = new int[Upgrade.totalVehicles];
        for (int i = 0; i < garage.vehicles.Length; i++)
        {
            garage.vehicles[i] = Obj("Vehicle" + (i + 1), garage.Set3D.transform);
            garage.vehicleCost[i] = i == 1 ? 0 : 500 * i;
        }
        garage.shareVehicles = new List<int> { 5, 10 };
        Fill(garage.gameObject.AddComponent<UnlockVehiclesPopUp>());
        ui.Garage = Fill(garage);

        ui.Loading = Label("Loading", canvas, "LOADING...");
        ui.Loading.SetActive(false);
    }

    static void BuildLevel(int level)
    {
        Sound();
        // Flat ground with hills that grow with the level; the opponent's path lies on it.
        Ground<BoxCollider2D>("Ground", new Vector3(900, -5), box => box.size = new Vector2(2000, 10));
        for (int i = 1; i <= 3; i++) Ground<CircleCollider2D>("Hill" + i, new Vector3(150 * i, 2 + level - 30), hill => hill.radius = 30);
        Obj("PathStart", null, typeof(MeshRenderer), typeof(pathStartCollider));
        Obj("PathArrow", null, typeof(movePathAnim)).transform.position = new Vector3(4, 4);
        for (int i = 0; i < 10; i++)
        {
            GameObject coin = Obj("Coin" + (i + 1), null, typeof(CircleCollider2D), typeof(CoinCollector));
            coin.transform.position = new Vector3(10 + 10 * i, 1);
            coin.GetComponent<CircleCollider2D>().isTrigger = true;
        }

        GameObject explosion = Obj("Explosion", null, typeof(ParticleSystem));
        Engine.Prefab(explosion);
        GameManager game = Obj("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
        game.vehicles = new GameObject[Upgrade.totalVehicles];
        for (int i = 0; i < game.vehicles.Length; i++)
        {
            game.vehicles[i] = Truck("Truck" + (i + 1), CONTROLS.touch, 8, explosion);
            game.vehicles[i].GetComponent<TruckController>().Acceleration = 150 + 10 * i;
            Engine.Prefab(game.vehicles[i]);
        }
        game.startPoint = Obj("StartPoint", null).transform;
        game.startPoint.position = new Vector3(4, 1);
        game.opponent = Truck("Opponent", CONTROLS.auto, 0, explosion).GetComponent<TruckController>();
        game.opponent.MinSpeed = 3;
        game.opponent.transform.position = new Vector3(0, 1);
        game.opponent.gameObject.AddComponent<OppController>();
        Obj("Main Camera", null, typeof(CamFollower)).GetComponent<CamFollower>().offset = new Vector3(5, 2, -10);

        Transform canvas = Obj("Canvas", null).transform;
        UIManager ui = Obj("UIManager", null, typeof(UIManager)).GetComponent<UIManager>();
        MobileControls controls = Obj("Controls", canvas, typeof(MobileControls)).GetComponent<MobileControls>();
        GameObject fuel = Obj("FuelBar", controls.transform, typeof(Image));
        fuel.GetComponent<Image>().color = new Color(0, 1, 0);
        Label("OutOfFuel", fuel.transform, "OUT OF FUEL!");
        controls.brke = Obj("brke", controls.transform, typeof(Image), typeof(Button));
        Obj("label", controls.brke.transform, typeof(Text));
        Fill(controls);
        Fill(Obj("Header", canvas, typeof(Header)).GetComponent<Header>());
        ui.Crash = Fill(Page<Crash>("Crash", canvas));
        Fail fail = Page<Fail>("Fail", canvas);
        fail.lvno = Obj("lvno", fail.transform, typeof(Text));
        ui.Fail = Fill(fail);
        ui.Pause = Fill(Page<Pause>("Pause", canvas));
        ui.LevelComplete = Label("LevelComplete", canvas, "LEVEL COMPLETE!");
        ui.LevelComplete.SetActive(false);
    }

    // A solid piece of track, and its twin on the opponent path layer, which only rays meet.
    static void Ground<T>(string name, Vector3 position, Action<T> shape) where T : Collider2D
    {
        for (int path = 0; path < 2; path++)
        {
            GameObject g = Obj(path == 0 ? name : name + "Path", null, typeof(T));
            g.transform.position = position;
            g.layer = path * 9;
            g.GetComponent<T>().isTrigger = path == 1;
            shape(g.GetComponent<T>());
        }
    }

    // A truck: a body on two wheels; the back wheel turns on its own body, as the wheel joint
    // holds it. The wheels' meshes are named "wheel".
    static GameObject Truck(string name, CONTROLS controls, int layer, GameObject explosion)
    {
        GameObject truck = Obj(name, null, typeof(Rigidbody2D), typeof(WheelJoint2D));
        truck.GetComponent<Rigidbody2D>().mass = 10;
        truck.GetComponent<Rigidbody2D>().inertia = 20;
        foreach (string wheel in new[] { "BackWheel", "FrontWheel" })
        {
            GameObject w = Obj(wheel, truck.transform, typeof(CircleCollider2D));
            w.transform.localPosition = new Vector3(wheel == "BackWheel" ? -1.5f : 1.5f, -0.5f);
            if (wheel == "BackWheel") w.AddComponent<Rigidbody2D>();
            Obj("wheel", w.transform, typeof(MeshRenderer));
        }
        TruckController tc = truck.AddComponent<TruckController>();
        tc.controlss = controls;
        tc.exp = explosion;
        tc.fireEff1 = Obj("Fire1", truck.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        tc.fireEff2 = Obj("Fire2", truck.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        tc.DustEff = Obj("Dust", truck.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        foreach (Transform t in Engine.Walk(truck, true).OfType<Transform>()) t.gameObject.layer = layer;
        return truck;
    }
}
