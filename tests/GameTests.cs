using System;
using System.IO;
using System.Linq;
using BriteFen;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

// The engine stand-in keeps its scene in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game played through the scenes as the example builds them: taps through its buttons,
// frames with Engine.Tick, physics with SendMessage.
public class GameTests
{
    /// <summary>
    /// Collects everything the game prints, so tests can assert on log text and count its
    /// occurrences.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Each test gets a fresh instance, so this setup runs before every test and the static state
    /// starts the same each time.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        Chartboost.showInterstitial(CBLocation.Default); // uses up an interstitial a former test cached
        UIController.backFromGame = false;
        LoadingTimer.iterator = 0;
        Program.Register();
        // Console output is redirected last, so text printed during setup, including the
        // interstitial shown above, is not captured.
        Console.SetOut(output);
    }

    /// <summary>
    /// Takes the first live object with that name and throws if there is none, so a missing object
    /// fails the test at once.
    /// </summary>
    static GameObject Get(string name) => Engine.Objects.First(g => g.name == name);

    static T Get<T>(string name) where T : class => Get(name).GetComponent<T>();

    static bool Shown(string name) => Get(name).activeSelf;

    /// <summary>
    /// The tests read the new scene's objects directly after the single 20 ms frame this call
    /// advances.
    /// </summary>
    static void Load(int scene)
    {
        Application.LoadLevelAsync(scene);
        Engine.Tick(0.02f);
    }

    /// <summary>
    /// Simulates a trigger contact by sending the other object's Collider to the named object's
    /// OnTriggerEnter handlers.
    /// </summary>
    static void Hit(string name, string other) => Get(name).SendMessage("OnTriggerEnter", Get<Collider>(other));

    /// <summary>
    /// Splitting on the text gives one more piece than there are matches, for example "a x b x"
    /// split on "x" gives three pieces, which counts two.
    /// </summary>
    int Count(string text) => output.ToString().Split(text).Length - 1;

    [Fact]
    public void FreshMenuFadesInTheMusicAndShowsOneCachedInterstitial()
    {
        // The fade component is present at 0.9 s and gone at 1.1 s, so the music fade ends inside
        // that window.
        Load(1);
        Program.Wait(0.9f);
        Assert.NotNull(Get<TweenVolume>("BGsound"));
        Program.Wait(0.2f);
        Assert.Null(Get<TweenVolume>("BGsound"));
        Program.Wait(3f);
        Assert.Equal(1, Count("interstitial cached"));
        Assert.Equal(1, Count("showing interstitial"));
        // The ad must be cached before it is shown, so the first "cached" must come before the
        // first "showing".
        Assert.True(output.ToString().IndexOf("cached") < output.ToString().IndexOf("showing"));
    }

    [Fact]
    public void BackFromGameOpensModesWithNoIntroAndClearsTheFlag()
    {
        UIController.backFromGame = true;
        Load(1);
        // Loading the menu clears the flag right away, so a later menu load plays the full intro
        // again.
        Assert.False(UIController.backFromGame);
        Program.Wait(2.1f);
        Assert.Equal(0f, Get<TweenPosition>("Logo").tweenFactor);
        Assert.Equal(1f, Get<TweenPosition>("ModeSelection").tweenFactor);
    }

    [Fact]
    public void PlayOpensModesAndShowsLoadingForFourSeconds()
    {
        Load(1);
        Program.Tap("Play");
        Program.Wait(2.1f);
        Assert.Equal(1f, Get<TweenPosition>("ModeSelection").tweenFactor);
        // The loading panel is still up at 3.9 s after Play and gone at 4.1 s, which brackets the
        // four-second display.
        Program.Wait(1.8f);
        Assert.True(Shown("Loading"));
        Program.Wait(0.2f);
        Assert.False(Shown("Loading"));
    }

    [Fact]
    public void ModeChoiceSavesTheModeAndUnlocksItsLevels()
    {
        PlayerPrefs.SetInt("MEDIUM", 3);
        Load(1);
        // A choice from an object that is not a mode button must leave MODE unset.
        Get<MainMenu>("MainMenu").ModeSelect(new GameObject("other"));
        Assert.Equal("", PlayerPrefs.GetString("MODE"));
        Program.Tap("medium");
        Assert.Equal("MEDIUM", PlayerPrefs.GetString("MODE"));
        Program.Wait(2.1f);
        Assert.Equal(1f, Get<TweenPosition>("LevelSelection").tweenFactor);
        // With MEDIUM at 3, levels 1 to 3 are playable. Levels 4 to 9 show their lock overlay
        // instead, so level 4 has its "unlock" child active.
        for (int n = 1; n <= 9; n++)
        {
            Assert.Equal(n <= 3, Get<Button>("level" + n).interactable);
            Assert.Equal(n > 3, Get("level" + n).transform.FindChild("unlock").gameObject.activeSelf);
        }
    }

    [Fact]
    public void LevelChoiceLoadsItsSceneBehindAHint()
    {
        Load(1);
        Program.Tap("level3");
        Assert.True(Shown("Loading"));
        Assert.StartsWith("Hint : ", Get<Text>("Hint").text);
        Engine.Tick(0.02f);
        // Level 3 opens scene 4, and the new scene's GameManager reports level 3.
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal(3, Get<GameManager>("GameManager").LevelNumber);
    }

    [Fact]
    public void BackWaitsForTheTweenThenStepsFromLevelsToModesToMain()
    {
        Load(1);
        Program.Tap("Play");
        // This back arrives before the two-second tween has finished, so nothing is logged.
        Program.Tap("back");
        Assert.Equal(0, Count("Back From"));
        Program.Wait(2.1f);
        Program.Tap("easy");
        Program.Wait(2.1f);
        Program.Tap("back");
        // Only the first of two quick backs is handled. The second comes too soon after the first
        // to step back again.
        Program.Tap("back");
        Assert.Equal(1, Count("Back From selection"));
        Assert.Equal(0, Count("Back From Modes"));
        Program.Wait(1.1f);
        Program.Tap("back");
        Assert.Equal(1, Count("Back From Modes"));
        Program.Wait(1.1f);
        Assert.Equal(1f, Get<TweenPosition>("Logo").tweenFactor);
        Assert.Equal(0f, Get<TweenPosition>("back").tweenFactor);
    }

    [Fact]
    public void SoundAndMusicTogglesFlipTheirPrefsAndTheMusic()
    {
        Load(1);
        // Reloading the menu shows that the sound setting was saved and is drawn with the "off"
        // texture after a fresh load.
        Program.Tap("Sound");
        Load(1);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("off", Get<RawImage>("Sound").texture.name);
        Program.Tap("Music");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        // Each Music tap flips both the saved pref and whether the background music is playing.
        Assert.False(Get<AudioSource>("BGsound").isPlaying);
        Program.Tap("Music");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.True(Get<AudioSource>("BGsound").isPlaying);
    }

    [Fact]
    public void RateAndMoreGamesOpenTheStore()
    {
        Load(1);
        Program.Tap("Rate");
        Program.Tap("MoreGames");
        Assert.Contains("opening https://play.google.com/store/apps/details?id=", output.ToString());
        Assert.Contains("opening https://play.google.com/store/apps/dev?id=", output.ToString());
    }

    [Fact]
    public void PointerPointsAtEndPointThenAtEnemy()
    {
        // Scene 2 has both an EndPoint and an Enemy. The pointer faces the EndPoint while it
        // exists and turns to the enemy once it is destroyed.
        Load(2);
        Program.Wait(0.1f);
        Assert.Equal(new Vector3(1, 0, 0), Get("Pointer").transform.forward);
        UnityEngine.Object.Destroy(Get("EndPoint"));
        Program.Wait(0.1f);
        Assert.Equal(new Vector3(0, 0, -1), Get("Pointer").transform.forward);
    }

    [Fact]
    public void CarDamageTakesTheSpeedOncePerHitAndFailsAtZero()
    {
        Load(4);
        Hit("Car", "Wall");
        // Both wall hits land in the same instant, and the value only drops once, so a hit too
        // soon after another does not count.
        Hit("Car", "Wall");
        Assert.Equal(75f, Get<Slider>("Damage").value);
        Program.Wait(0.2f);
        // A trigger contact with the Player does not damage the car.
        Hit("Car", "Player");
        Assert.Equal(75f, Get<Slider>("Damage").value);
        for (int i = 0; i < 3; i++)
        {
            Hit("Car", "Wall");
            Program.Wait(0.2f);
        }
        // After three more spaced wall hits the car is frozen in place. The failed panel then
        // appears between 3.6 s and 3.9 s later.
        Assert.Equal(RigidbodyConstraints.FreezeAll, Get<Rigidbody>("Car").constraints);
        Program.Wait(3.6f);
        Assert.False(Shown("LevelFailed"));
        Program.Wait(0.3f);
        Assert.True(Shown("LevelFailed"));
    }

    [Fact]
    public void DanceCameraFollowsTheWomanThenShowsTheDialogue()
    {
        Load(2);
        // The cutscene camera starts with no target and locks onto the woman between 4.9 s and 5.1
        // s.
        Program.Wait(4.9f);
        Assert.Null(Get<SmoothFollow>("CutSceneCamera").target);
        Program.Wait(0.2f);
        Assert.Equal("Woman", Get<SmoothFollow>("CutSceneCamera").target.name);
        Assert.False(Shown("TextPanel"));
        Program.Wait(1f);
        Assert.True(Shown("TextPanel"));
    }

    [Fact]
    public void DialogueTypesEachLineThenStartsTheGame()
    {
        Load(2);
        // Typing starts at about 6 s and adds one letter about every 0.1 s.
        Program.Wait(6.04f);
        Assert.Equal("D", Get<Text>("Line").text);
        Program.Wait(0.1f);
        Assert.Equal("Da", Get<Text>("Line").text);
        // Next stays disabled while a line is still being typed.
        Assert.False(Get<Button>("Next").interactable);
        Program.Wait(1.3f);
        Assert.Equal("Dance with me!", Get<Text>("Line").text);
        Program.Tap("Next");
        Assert.Equal("T", Get<Text>("Line").text);
        Program.Wait(2f);
        Program.Tap("Next");
        Assert.True(Get<Animator>("Dancer").GetBool("Move"));
        Program.Wait(15.9f);
        Assert.False(Shown("Map"));
        Program.Wait(0.2f);
        // About 16 s after the dancer starts moving, the game objects are shown, the cutscene is
        // hidden and time stops for the objective.
        Assert.True(Shown("Map") && Shown("Cars") && Shown("Objective") && Shown("Fade"));
        Assert.False(Shown("CutScene"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void EndCutSceneHidesThePlayerThenHandsOverToItsCar()
    {
        Load(4);
        // Both the game UI and the player start hidden during the ending cutscene.
        Assert.False(Shown("GameUI") || Shown("PlayerParent"));
        Program.Wait(6.9f);
        Assert.False(Shown("Prisoners"));
        Program.Wait(0.2f);
        Assert.True(Shown("GameUI") && Shown("Prisoners"));
        // Gameplay starts between 6.9 s and 7.1 s, and the camera then follows the cutscene car
        // rather than the player.
        Assert.Equal("CutSceneCar", Get<SmoothFollow>("GameCamera").target.name);
    }

    [Fact]
    public void EndPointFreezesThePlayerAndUnlocksTheNextLevelInTheSavedMode()
    {
        PlayerPrefs.SetString("MODE", "HARD");
        Load(2);
        // A contact from anything but the player leaves the end point armed.
        Hit("EndPoint", "Wall");
        Assert.True(Get<Collider>("EndPoint").enabled);
        Hit("EndPoint", "Player");
        Assert.False(Shown("Model") || Get<Animator>("Player").enabled || Get<Collider>("EndPoint").enabled);
        Assert.Equal(RigidbodyConstraints.FreezeAll, Get<Rigidbody>("Player").constraints);
        Program.Wait(1.9f);
        Assert.False(Shown("LevelComplete"));
        Program.Wait(0.2f);
        Assert.True(Shown("LevelComplete"));
        // Scene 2 holds level 1 under the level-plus-one scene mapping, so completing it raises
        // the saved HARD unlock to 2. Other modes are left unchanged.
        Assert.Equal(2, PlayerPrefs.GetInt("HARD"));
        Assert.Equal(0, PlayerPrefs.GetInt("EASY"));
    }

    [Fact]
    public void EnemyTurnsAndRunsFromThePlayerAndIsGoneSevenSecondsLater()
    {
        Load(2);
        Hit("Enemy", "Wall");
        Assert.False(Get<Animator>("Enemy").GetBool("Run"));
        Hit("Enemy", "Player");
        Assert.True(Get<Animator>("Enemy").GetBool("Run"));
        // The enemy's local rotation is set to this exact quaternion literal.
        Assert.Equal(new Quaternion(0, 180, 0, 0), Get("Enemy").transform.localRotation);
        Program.Wait(6.9f);
        // The enemy still exists at 6.9 s and is removed by 7.1 s.
        Assert.NotNull(GameObject.Find("Enemy"));
        Program.Wait(0.2f);
        Assert.Null(GameObject.Find("Enemy"));
    }

    [Fact]
    public void FallPrintsMassTimesSpeed()
    {
        Load(4);
        Hit("Car", "Wall");
        // Any wall contact prints the computed force.
        Assert.Contains("force is 30000", output.ToString());
    }

    [Fact]
    public void BagSequenceEndsWithTheObjectiveAndTimeStopped()
    {
        Load(3);
        Program.Wait(10f);
        Assert.True(Shown("Cars") && Shown("PlayerParent") && Shown("Enemies") && Shown("Fade"));
        // Time keeps running at 10 s while the objects appear. It stops only when the objective
        // panel opens at 10.2 s.
        Assert.Equal(1f, Time.timeScale);
        Program.Wait(0.2f);
        Assert.False(Shown("Intro"));
        Assert.True(Shown("Objective"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void MobileShowsItsDescriptionForFourSecondsThenTheDanger()
    {
        Load(3);
        Hit("Mobile", "Player");
        Assert.True(Shown("MobileDesc"));
        // While the description panel is open, the game UI is hidden.
        Assert.False(Shown("GameUI"));
        Program.Wait(3.9f);
        Assert.False(Shown("EnemyRat"));
        Program.Wait(0.2f);
        // The danger appears between 3.9 s and 4.1 s, and the game UI returns at the same time.
        Assert.True(Shown("GameUI") && Shown("Caution") && Shown("CarCollider") && Shown("EnemyRat"));
        Assert.False(Shown("MobileDesc") || Shown("Mobile"));
    }

    [Fact]
    public void ColiderFreezesItsCarAndCompletesTheLevelWithoutLoweringTheUnlock()
    {
        PlayerPrefs.SetInt("EASY", 9);
        Load(4);
        Hit("Garage", "Wall");
        Assert.Equal(RigidbodyConstraints.None, Get<Rigidbody>("Car").constraints);
        Hit("Garage", "colider");
        // Contact with an object named "colider" sets the car's constraints to position plus
        // rotation, while a wall contact leaves them at None.
        Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, Get<Rigidbody>("Car").constraints);
        Program.Wait(3.9f);
        Assert.False(Shown("LevelComplete"));
        Program.Wait(0.2f);
        Assert.True(Shown("LevelComplete"));
        // The saved EASY unlock starts at 9 and stays at 9, so completing a level never lowers an
        // unlock.
        Assert.Equal(9, PlayerPrefs.GetInt("EASY"));
    }

    [Fact]
    public void LoadingScreenCountsItsRunAndLoadsTheMenu()
    {
        Load(0);
        // Each loading-screen run raises the static counter by one, and the menu loads within 3.1
        // s.
        Assert.Equal(1, LoadingTimer.iterator);
        Program.Wait(3.1f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void ObjectiveButtonResumesTimeAndHomeGoesBackToTheMenu()
    {
        Load(3);
        // Waiting 10.2 s lets the intro reach the objective panel, so "ok" has a panel to dismiss.
        Program.Wait(10.2f);
        Program.Tap("ok");
        Assert.False(Shown("Objective"));
        Assert.Equal(1f, Time.timeScale);
        Hit("Garage", "colider");
        // The garage hit completes the level, and LevelComplete is up 4.1 s later, so "home" can
        // be tapped.
        Program.Wait(4.1f);
        Program.Tap("home");
        Assert.True(UIController.backFromGame);
        Engine.Tick(0.02f);
        Assert.Equal(1, Application.loadedLevel);
        // Because home sets the back-from-game flag, the next frame loads the menu straight into
        // its mode view with the back button's tween running.
        Assert.True(Get<TweenPosition>("back").enabled);
    }
}
