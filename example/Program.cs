// The start: a console program that does the engine's part for the game's scripts. It builds the
// scenes from code (0 the loading screen, 1 the main menu, 2 to 10 the nine levels), then reads
// commands from standard input, one a line:
//   wait S      runs S seconds of frames of 0.02 s
//   tap NAME    presses the button on the active object NAME, when it is interactable
//   touch A B   delivers A's collision messages with B's collider, as physics would
// and after each one prints what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BriteFen;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Registers a builder for every scene index, asks for scene 0, runs one frame so that it loads,
/// then dispatches each input line to Wait, Tap or Touch and reports after every line. The three
/// commands act only through the engine stubs: Wait runs frames, Tap invokes a Button's listeners,
/// and Touch calls methods by name on the first object's behaviours. Report builds a snapshot of
/// text keyed by object and compares it with the one kept in seen, so between loads only changed
/// lines are printed. The scene builders fill each game script's public fields with freshly made
/// objects, as a scene file would.
/// </summary>
public static class Program
{
    /// <summary>
    /// The last snapshot from Report. Its keys are a GameObject, one of its components, its
    /// Transform, a pref key or the string "time", so a changed line is found by its key.
    /// </summary>
    static Dictionary<object, string> seen = new Dictionary<object, string>();
    /// <summary>
    /// The build index at the last Report; -1 makes the first Report count as a scene load.
    /// </summary>
    static int scene = -1;

    public static void Main()
    {
        Register();
        // The load happens only at the start of the next frame, so one 0.02 s frame runs before
        // the first report.
        Application.LoadLevelAsync(0);
        Wait(0.02f);
        Report();
        // Report is the loop's step, so it runs after every line, recognised or not; the loop ends
        // when standard input closes and ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null; Report())
        {
            // RemoveEmptyEntries lets repeated spaces separate words; an empty line gives no words
            // and falls through to unknown command.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The invariant culture makes "0.5" parse whatever the machine's locale; a number that
            // does not parse is reported as unknown.
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                Wait(seconds);
            else if (words.Length == 2 && words[0] == "tap")
                Tap(words[1]);
            else if (words.Length == 3 && words[0] == "touch")
                Touch(words[1], words[2]);
            else
                Console.WriteLine("unknown command: " + line);
        }
    }

    public static void Register()
    {
        Engine.AddScene(0, () => Obj("LoadingScreen").AddComponent<LoadingTimer>());
        Engine.AddScene(1, Menu);
        for (int n = 1; n <= 9; n++)
        {
            // A fresh local for each lambda, so scene 2 builds Level(1) rather than the loop's
            // final n.
            int level = n;
            Engine.AddScene(n + 1, () => Level(level));
        }
    }

    public static void Wait(float seconds)
    {
        // The frame count is rounded: wait 1 runs 50 frames, and wait 0.005 gives 0.25, which
        // rounds to 0 frames. Each frame's time is also scaled by Time.timeScale inside Tick.
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Engine.Tick(0.02f);
    }

    public static void Tap(string name)
    {
        // Find sees only objects active in the hierarchy, so a hidden button can't be tapped; an
        // object without a Button gives null.
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (button && button.interactable) button.onClick.Invoke();
        else Console.WriteLine("no button to tap: " + name);
    }

    public static void Touch(string a, string b)
    {
        var self = GameObject.Find(a);
        var own = self?.GetComponent<Collider>();
        var other = GameObject.Find(b)?.GetComponent<Collider>();
        // Both objects must be active to be found, and both colliders must be enabled; a disabled
        // collider touches nothing.
        if (own && own.enabled && other && other.enabled)
        {
            // Both messages go to a only, so b's scripts never hear of the touch. Each message
            // reaches every behaviour on a that has a method of that name, with b's collider as
            // the argument.
            self.SendMessage("OnTriggerEnter", other);
            self.SendMessage("OnCollisionEnter", other);
        }
        else Console.WriteLine($"{a} and {b} can't touch");
    }

    // Prints what changed on screen since the last report; after a scene load, what it shows.
    static void Report()
    {
        // The time scale and each pref get keys of their own, so they are compared like any other
        // line.
        var now = new Dictionary<object, string> { ["time"] = "time scale " + Time.timeScale };
        foreach (var pref in PlayerPrefs.Saved) now[pref.Key] = $"pref {pref.Key} = {pref.Value}";
        foreach (var g in Engine.Objects)
        {
            // The GameObject itself keys its shown or hidden line, and the destroyed check below
            // relies on that key.
            now[g] = (g.activeSelf ? "shown " : "hidden ") + g.name;
            if (g.GetComponent<Text>() is Text t) now[t] = $"{g.name} reads \"{t.text}\"";
            if (g.GetComponent<Button>() is Button b) now[b] = g.name + (b.interactable ? " can be tapped" : " can't be tapped");
            if (g.GetComponent<Slider>() is Slider s) now[s] = $"{g.name} at {s.value}";
            if (g.GetComponent<AudioSource>() is AudioSource a) now[a] = g.name + (a.isPlaying ? " playing" : " silent");
            // A factor of 1 means the tween ran to its end, and 0 means it is at its start or
            // never played.
            if (g.GetComponent<TweenPosition>() is TweenPosition p) now[p] = g.name + (p.tweenFactor == 1 ? " in view" : p.tweenFactor == 0 ? " out of view" : " sliding");
            if (g.GetComponent<SmoothFollow>() is SmoothFollow f) now[f] = $"{g.name} follows {(f.target ? f.target.name : "nothing")}";
            if (g.GetComponent<LHLookAt>()) now[g.transform] = $"{g.name} points {g.transform.forward}";
        }
        // Only a changed build index counts as a load. Reloading the same index is diffed instead:
        // its new objects are new keys and print, and the old ones print as destroyed.
        bool loaded = scene != Application.loadedLevel;
        scene = Application.loadedLevel;
        if (loaded)
            Console.WriteLine("on screen: " + string.Join(", ", Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.name)));
        foreach (var (key, text) in now)
            if (loaded ? key is Text or Slider or SmoothFollow or Transform && ((Component)key).gameObject.activeInHierarchy
                    : !seen.TryGetValue(key, out var was) || was != text)
                Console.WriteLine(text);
        // A GameObject in the old snapshot but missing from the new one has left Engine.Objects.
        // This is skipped after a load, when every old object is gone.
        foreach (var g in seen.Keys.OfType<GameObject>().Where(g => !loaded && !now.ContainsKey(g)))
            Console.WriteLine("destroyed " + g.name);
        seen = now;
    }

    /// <summary>
    /// A child counts as hidden whenever its parent is, because activeInHierarchy walks up the
    /// parents.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    // A button wired to its handler, as the scene's inspector does; the handler gets the button.
    static GameObject Btn(string name, GameObject parent, Action<GameObject> onClick)
    {
        var g = Obj(name, parent);
        // The listener closes over g, so ModeSelect, for example, receives the easy, medium or
        // hard object that was tapped.
        g.AddComponent<Button>().onClick.AddListener(() => onClick(g));
        return g;
    }

    static GameObject Slide(GameObject g, bool shown)
    {
        // A tween added disabled stays at factor 0, and Report calls it out of view until
        // something plays it. An enabled tween slides from 0 to 1 over its one-second duration.
        g.AddComponent<TweenPosition>().enabled = shown;
        return g;
    }

    static void Menu()
    {
        Obj("BtnTap").AddComponent<AudioSource>();
        var music = Obj("BGsound");
        music.AddComponent<AudioSource>().Play();
        Obj("Main Camera");
        // MainMenu's Start runs only after this builder returns, by which time every field below
        // is filled.
        var menu = Obj("MainMenu").AddComponent<MainMenu>();
        menu.logo = Slide(Obj("Logo"), true);
        menu.logo.AddComponent<TweenRotation>();
        menu.SoundBtn = Btn("Sound", null, _ => menu.SoundBtnPressed());
        menu.MusicBtn = Btn("Music", null, _ => menu.MusicBtnPressed());
        menu.SoundBtn.AddComponent<RawImage>();
        menu.MusicBtn.AddComponent<RawImage>();
        menu.SoundText = new[] { new Texture { name = "off" }, new Texture { name = "on" } };
        var back = Btn("back", null, menu.BackBtnPressed);
        menu.buttons = new[] { Btn("Play", null, _ => menu.PlayBtnPressed()), Btn("Rate", null, _ => menu.RateBtnPressed()),
            Btn("MoreGames", null, _ => menu.MoreGameBtnPressed()), menu.SoundBtn, back, menu.MusicBtn };
        // Every menu button gets a tween; only back's starts disabled, so back reads out of view
        // while the other five slide in.
        foreach (var b in menu.buttons) Slide(b, b != back);
        // Loading starts hidden, and Hint under it is hidden with it.
        menu.Loading = Obj("Loading", null, false);
        menu.LoadingText = Obj("Hint", menu.Loading).AddComponent<Text>();
        menu.ModeSelection = Slide(Obj("ModeSelection"), false);
        foreach (var mode in new[] { "easy", "medium", "hard" }) Btn(mode, menu.ModeSelection, menu.ModeSelect);
        menu.LevelSelection = Slide(Obj("LevelSelection"), false);
        menu.LevelBtnParent = Obj("Levels", menu.LevelSelection);
        for (int n = 1; n <= 9; n++)
        {
            int level = n;
            // Level button n selects scene n + 1, matching Register, which builds level n at index
            // n + 1; each button has an unlock child.
            Obj("unlock", Btn("level" + n, menu.LevelBtnParent, _ => menu.LevelSelected(level + 1)));
        }
        menu.CrosspromoImage = Obj("Crosspromo");
        menu.PrivacyBtn = Obj("Privacy");
        menu.BlackImage = Obj("Black").AddComponent<Image>();
        menu.BGSound = music;
    }

    // Levels 1, 4 and 7 open with the dance cut scene, 2, 5 and 8 with the bag handed over, 3, 6
    // and 9 with the end cut scene. Each has the car, its damage bar and the garage that ends it.
    static void Level(int number)
    {
        var manager = Obj("GameManager");
        var gm = manager.AddComponent<GameManager>();
        var ui = manager.AddComponent<UIController>();
        manager.AddComponent<GeneratePrisoners>();
        gm.LevelNumber = number;
        gm.LevelCompletePanel = Obj("LevelComplete", null, false);
        gm.LevelFailedPanel = Obj("LevelFailed", null, false);
        // Both panels start hidden, so their home buttons can be found only after a panel shows.
        foreach (var panel in new[] { gm.LevelCompletePanel, gm.LevelFailedPanel }) Btn("home", panel, _ => ui.HomeBtnPressed());

        // The player starts hidden when number % 3 == 2, that is in levels 2, 5 and 8.
        ui.PlayerParent = Obj("PlayerParent", null, number % 3 != 2);
        var player = Obj("Player", ui.PlayerParent);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>();
        player.AddComponent<Collider>();
        Obj("Model", player);
        ui.GameCamera = Obj("GameCamera");
        // The camera follows the player until CarEnterBtnPressed points it at the car.
        ui.GameCamera.AddComponent<SmoothFollow>().target = player.transform;
        var gameUI = Obj("GameUI");
        var objective = Obj("Objective", null, false);
        Btn("ok", objective, _ => ui.ObjectiveBtnPressed(objective));
        var fade = Obj("Fade", null, false);

        // Cars is shown from the start only when number % 3 == 0; otherwise the car under it is
        // hidden along with it.
        var cars = Obj("Cars", null, number % 3 == 0);
        var car = Obj("Car", cars);
        var body = car.AddComponent<Rigidbody>();
        body.mass = 1200;
        body.velocity = new Vector3(0, 0, 25);
        car.AddComponent<Collider>();
        car.AddComponent<FallFromHeight>();
        var damage = car.AddComponent<CarDamageBar>();
        damage.Car = body;
        damage.DamageSlider = Obj("Damage", gameUI).AddComponent<Slider>();
        // The damage bar starts full, at 100.
        damage.DamageSlider.value = 100;
        Obj("colider", Obj("Body", car)).AddComponent<Collider>();
        Btn("EnterCar", gameUI, _ => ui.CarEnterBtnPressed(car));
        var garage = Obj("Garage");
        garage.AddComponent<Collider>();
        garage.AddComponent<ShowLevelComplete>().mgr = gm;
        Obj("Wall").AddComponent<Collider>();

        if (number % 3 == 1)
        {
            var end = Obj("EndPoint");
            end.transform.position = new Vector3(100, 0, 0);
            end.AddComponent<Collider>();
            end.AddComponent<EndPoint>();
            var enemy = Obj("Enemy");
            enemy.transform.position = new Vector3(0, 0, -20);
            enemy.AddComponent<Collider>();
            enemy.AddComponent<Animator>();
            enemy.AddComponent<EnemyRun>();
            Obj("Pointer", gameUI).AddComponent<LHLookAt>();

            var cutScene = Obj("CutScene");
            var camera = Obj("CutSceneCamera", cutScene);
            camera.AddComponent<SmoothFollow>();
            var cam = camera.AddComponent<DancingCamScript>();
            // The same Woman object is also handed to the dialogue below.
            cam.NewTarget = Obj("Woman", cutScene).transform;
            cam.TextPanel = Obj("TextPanel", cutScene, false);
            cam.TextPanel.AddComponent<Image>();
            var dialogue = cam.TextPanel.AddComponent<DancingTextPanel>();
            Btn("Next", cam.TextPanel, _ => dialogue.NextBtnEvent());
            dialogue.ConversationTextField = Obj("Line", cam.TextPanel).AddComponent<Text>();
            dialogue.conversationTexts = new[] { "Dance with me!", "Then take the car." };
            dialogue.CutSceneCamera = camera;
            dialogue.CamLastTarget = Obj("Stage", cutScene);
            dialogue.Woman = cam.NewTarget.gameObject;
            dialogue.CutScene = cutScene;
            dialogue.PlayerForAnims = Obj("Dancer", cutScene);
            dialogue.PlayerForAnims.AddComponent<Animator>();
            dialogue.CarParent = cars;
            dialogue.MyMap = Obj("Map", null, false);
            dialogue.FadeObj = fade;
            dialogue.ObjectivePanel = objective;
        }
        else if (number % 3 == 2)
        {
            var intro = Obj("Intro");
            var bag = Obj("BagGiver", intro).AddComponent<GivingBag>();
            bag.Cars = cars;
            bag.TempObj = Obj("Bag", intro);
            bag.TempObj.transform.position = new Vector3(1, 0, 0);
            bag.ObjectivePanel = objective;
            bag.FadeObj = fade;
            bag.PlayerParent = ui.PlayerParent;
            bag.EnemiesParent = Obj("Enemies", null, false);

            var mobile = Obj("Mobile");
            mobile.AddComponent<Collider>();
            var pickup = mobile.AddComponent<MobileScript>();
            pickup.MobileDescImage = Obj("MobileDesc", null, false);
            pickup.CarCollider = Obj("CarCollider", null, false);
            pickup.EnemyRat = Obj("EnemyRat", null, false);
            pickup.GameUI = gameUI;
            pickup.CautionText = Obj("Caution", null, false);
        }
        else
        {
            var ending = Obj("CutSceneCar").AddComponent<EndCutScene>();
            ending.PlaceOfGenerate = Obj("Spawn").transform;
            ending.ToGenerate = Obj("Prisoners", null, false);
            ending.GameUI = gameUI;
        }
    }
}
