using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played through the start's scene builder, with frames and input through the engine stand-in.</summary>
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Program.Install();
    }

    static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Frames(1);
    }

    static void Frames(int count)
    {
        for (; count > 0; count--) StandIn.Frame();
    }

    static void Escape()
    {
        // A pressed key is seen only during the next frame, so one frame is run right away.
        StandIn.PressKey(KeyCode.Escape);
        Frames(1);
    }

    static void Touch(TouchPhase phase, float mouseX)
    {
        StandIn.MakeTouch(phase, mouseX);
        Frames(1);
    }

    static GameObject Find(string name) => StandIn.Objects.Find(o => o.name == name);

    static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();

    static Game_Manager Manager => Get<Game_Manager>("GameManager");

    static int Pref(string key) => PlayerPrefs.GetInt(key, 0);

    /// <summary>
    /// Returns the names from the list whose objects are active, in the order given, for comparing
    /// with expected arrays.
    /// </summary>
    static string[] On(params string[] names) => names.Where(name => Find(name).active).ToArray();

    static string[] Screens => On("PlayScreen", "PauseScreen", "LevelComplete", "LevelFailed");

    [Fact]
    public void SwipeSetsOneDirectionPerTouch()
    {
        // DummyMenu builds no objects, so the Finger made here is the only script. Because it is
        // made outside a scene build, it gets Awake and OnEnable at once.
        Application.LoadLevel("DummyMenu");
        var swipe = new GameObject("Finger").AddComponent<SwipeTest>();
        // Each Touch call lasts one frame. A first move of 5 in a touch sets right, and the next
        // move in the same touch clears it. A move of -5 after Ended sets left. A move of 2 sets
        // neither, and a move of 5 later in that same touch still does not set right.
        Touch(TouchPhase.Moved, 5);
        Assert.True(swipe.SwipingRight);
        Touch(TouchPhase.Moved, 5);
        Assert.False(swipe.SwipingRight);
        Touch(TouchPhase.Ended, 0);
        Touch(TouchPhase.Moved, -5);
        Assert.True(swipe.SwipingLeft);
        Touch(TouchPhase.Ended, 0);
        Touch(TouchPhase.Moved, 2);
        Assert.False(swipe.SwipingRight || swipe.SwipingLeft);
        Touch(TouchPhase.Moved, 5);
        Assert.False(swipe.SwipingRight);
    }

    [Fact]
    public void FirstLevel1RunShowsTheTutorialAndGrantsPickups()
    {
        // With OPPONENT_CAR at 2, Car2 is the only one of the four checked cars left on.
        PlayerPrefs.SetInt("OPPONENT_CAR", 2);
        Load("level1");
        Assert.True(Find("Tutorial").active);
        Assert.Equal(new[] { 2, 2, 1 }, new[] { Pref("BOOST_PICKUP_NUMBERS"), Pref("SLOW_PICKUP_NUMBERS"), Pref("Showing_TUTORAIL") });
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "PlayScreen" }, Screens);
        Assert.Equal(new[] { "Car2" }, On("Car1", "Car2", "Car3", "Car4"));
        // Settings persist across loads within a test. The second level1 run hides the tutorial,
        // leaves Showing_TUTORAIL at 0 and keeps the pickup counts at 2.
        Load("level1");
        Assert.False(Find("Tutorial").active);
        Assert.Equal(0, Pref("Showing_TUTORAIL"));
        Assert.Equal(2, Pref("BOOST_PICKUP_NUMBERS"));
    }

    [Fact]
    public void EscapePausesAndResumesButNotDuringTutorialOrReviveScreen()
    {
        Load("level2");
        // With either flag at 1, Escape leaves only PlayScreen on. Each flag is cleared before the
        // next check.
        foreach (var key in new[] { "Showing_TUTORAIL", "ShowingReviveScreen" })
        {
            PlayerPrefs.SetInt(key, 1);
            Escape();
            Assert.Equal(new[] { "PlayScreen" }, Screens);
            PlayerPrefs.SetInt(key, 0);
        }
        // With both flags clear, Escape pauses: the time scale goes to 0, the pause screen is the
        // only screen on, skid sounds are off, and IS_PAUSED and SHOW_PAUSE_ADS are 1. A second
        // Escape resumes.
        Escape();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "PauseScreen" }, Screens);
        Assert.False(Find("SkidSounds").active);
        Assert.Equal(new[] { 1, 1 }, new[] { Pref("IS_PAUSED"), Pref("SHOW_PAUSE_ADS") });
        Escape();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "PlayScreen" }, Screens);
        Assert.Equal(0, Pref("IS_PAUSED"));
    }

    [Fact]
    public void LevelCompleteUnlocksTheNextLevelAndStopsTimeAfterTwoSeconds()
    {
        Load("level3");
        Manager.ShowLevelCompleteObjects();
        Assert.Equal(new[] { "LevelComplete" }, Screens);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Pref("IS_LEVEL4_LOCKED"), Pref("BOOST_PICKUP_NUMBERS"), Pref("SLOW_PICKUP_NUMBERS") });
        Frames(119);
        Assert.Equal(1f, Time.timeScale);
        Frames(1);
        Assert.Equal(0f, Time.timeScale);
        // Completing level8Survival sets IS_SURVIVAL4_LOCKED to 1, and the pickup counts read 2
        // each after this second completion in the test.
        Load("level8Survival");
        Manager.ShowLevelCompleteObjects();
        Assert.Equal(new[] { 1, 2, 2 }, new[] { Pref("IS_SURVIVAL4_LOCKED"), Pref("BOOST_PICKUP_NUMBERS"), Pref("SLOW_PICKUP_NUMBERS") });
    }

    [Fact]
    public void LevelFailedStopsTimeAndInAppHidesEveryScreen()
    {
        Load("level2");
        Manager.ShowLevelFailedObjects();
        Assert.Equal(new[] { "LevelFailed" }, Screens);
        // Time stops after fifteen frames, a quarter of a second.
        Frames(14);
        Assert.Equal(1f, Time.timeScale);
        Frames(1);
        Assert.Equal(0f, Time.timeScale);
        // After ShowInAppObjects, Escape leaves all four screens hidden and time stays stopped.
        Manager.ShowInAppObjects();
        Escape();
        Assert.Empty(Screens);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void LoadingShowsARisingPercentThenLoadsAndManagerMovesBetweenScenes()
    {
        Load("level1");
        Manager.LoadScene2();
        Assert.True(Find("Loading").active);
        var text = Get<Text>("Loading");
        Frames(3);
        Assert.Equal("20%", text.text);
        Frames(6);
        Assert.Equal("80%", text.text);
        // The tenth frame brings progress to 1, and the scene loads at the end of that same frame.
        // The Loading object found now is level2's, which starts off.
        Frames(1);
        Assert.Equal("level2", Application.loadedLevelName);
        Assert.False(Find("Loading").active);
        // Called outside a frame, these loads happen at once. next goes to level3, Restart
        // rebuilds level3 with a new manager, and LoadMenu goes to DummyMenu, which has no
        // objects.
        Manager.next();
        Assert.Equal("level3", Application.loadedLevelName);
        var before = Manager;
        Manager.Restart();
        Assert.Equal("level3", Application.loadedLevelName);
        Assert.NotSame(before, Manager);
        Manager.LoadMenu();
        Assert.Equal("DummyMenu", Application.loadedLevelName);
        Assert.Empty(StandIn.Objects);
    }

    [Fact]
    public void TruckUiHidesWhileAnEffectOrTheTutorialShows()
    {
        Load("level1");
        // On the first level1 run the tutorial shows and TruckUI is off; on the second run TruckUI
        // is on. After that, each effect hides TruckUI while the effect is active, and the change
        // shows one frame later.
        Assert.False(Find("TruckUI").active);
        Load("level1");
        Assert.True(Find("TruckUI").active);
        foreach (var effect in new[] { "SpeedEffect", "SlowEffect" })
        {
            Find(effect).active = true;
            Frames(1);
            Assert.False(Find("TruckUI").active);
            Find(effect).active = false;
            Frames(1);
            Assert.True(Find("TruckUI").active);
        }
    }

    [Fact]
    public void CrashSwitchesCamerasAndSpinsTheCarExceptOnSurvivalLevels()
    {
        Load("level1");
        var crash = Get<CrashCar>("PlayerCar");
        var body = Get<Rigidbody>("PlayerCar");
        // The crash is handled on the next frame: the crash camera replaces the main one,
        // CAR_CRASHED becomes 1, following stops, and the body turns non-kinematic with Y position
        // and X and Z rotation frozen.
        crash.Crash_Car = true;
        Frames(1);
        Assert.Equal(new[] { "CrashCamera" }, On("MainCamera", "CrashCamera"));
        Assert.Equal(1, Pref("CAR_CRASHED"));
        Assert.False(Get<ObjectFollow>("PlayerCar").enabled);
        Assert.False(body.isKinematic);
        var frozen = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        Assert.Equal(frozen, body.constraints);
        // After three seconds the car has mass 100.5, the same constraints and a yaw of 90.5
        // degrees.
        Frames(180);
        Assert.Equal(100.5f, body.mass);
        Assert.Equal(frozen, body.constraints);
        Assert.Equal(90.5, crash.transform.eulerAngles.y, 0.01);
        // On a survival level the crash still stops following, but the mass stays 10 and the car
        // does not turn.
        Load("level6Survival");
        Get<CrashCar>("PlayerCar").Crash_Car = true;
        Frames(181);
        Assert.Equal(10f, Get<Rigidbody>("PlayerCar").mass);
        Assert.Equal(0f, Find("PlayerCar").transform.eulerAngles.y);
        Assert.False(Get<ObjectFollow>("PlayerCar").enabled);
    }

    [Fact]
    public void CrashPatternNeverRepeatsTheStoredOne()
    {
        Load("level1");
        // The first level1 run stores pattern 1. Each later load picks a pattern from 1 to 4 other
        // than the stored one, tried with each stored value 20 times.
        Assert.Equal(1, Pref("CRASH_ROT_PAT"));
        for (int run = 0; run < 80; run++)
        {
            int stored = run % 4 + 1;
            PlayerPrefs.SetInt("CRASH_ROT_PAT", stored);
            Load("level2");
            Assert.InRange(Pref("CRASH_ROT_PAT"), 1, 4);
            Assert.NotEqual(stored, Pref("CRASH_ROT_PAT"));
        }
    }

    [Fact]
    public void ReviveUndoesTheCrashAndASecondCrashSpinsAgain()
    {
        Load("level2");
        var crash = Get<CrashCar>("PlayerCar");
        var body = Get<Rigidbody>("PlayerCar");
        crash.Crash_Car = true;
        Frames(181);
        // Revive, called between frames, undoes the crash at once: the setting is cleared,
        // following comes back, the main camera is on, the body is kinematic at mass 10, and
        // swiping is off.
        crash.REVIVEE();
        Assert.Equal(0, Pref("CAR_CRASHED"));
        Assert.True(Get<ObjectFollow>("PlayerCar").enabled);
        Assert.Equal(new[] { "MainCamera" }, On("MainCamera", "CrashCamera"));
        Assert.True(body.isKinematic);
        Assert.Equal(10f, body.mass);
        Assert.False(Get<SwipeTest>("PlayerCar").enabled);
        // A second crash five seconds later turns the car again: after ten frames the mass is 15
        // and the yaw is 5 degrees.
        Frames(300);
        crash.Crash_Car = true;
        Frames(10);
        Assert.False(body.isKinematic);
        Assert.Equal(15f, body.mass);
        Assert.Equal(5, crash.transform.eulerAngles.y, 0.01);
    }

    [Fact]
    public void CarFollowsTrackPointAndCamerasTurnToTheCar()
    {
        Load("level2");
        var car = Find("PlayerCar").transform;
        var point = Find("TrackPoint").transform;
        // The point is held at z 12 with yaw 10 while the car faces 350. In one frame the car
        // closes 1/12 of each gap. The yaw goes the short way, up by 20/12 to about 351.67, and z
        // reaches 1, which is 12 × 5/60.
        Get<translatee>("TrackPoint").TranslationSpeedZ = 0;
        point.position = new Vector3(0, 0, 12);
        point.eulerAngles = new Vector3(0, 10, 0);
        car.eulerAngles = new Vector3(0, 350, 0);
        Frames(1);
        Assert.Equal(350 + 20 / 12.0, car.eulerAngles.y, 0.01);
        Assert.Equal(12 * 5 / 60.0, car.position.z, 0.01);
        Frames(300);
        Assert.Equal(12, car.position.z, 0.01);
        // After 300 more frames the car sits at z 12. The main camera is 5 up and 10 behind the
        // car along the 10-degree yaw, so its z is 12 − 10·cos 10°, and it is pitched down by
        // atan2(5, 10), about 26.57 degrees.
        var camera = Find("MainCamera").transform;
        Assert.Equal(5, camera.position.y, 0.01);
        Assert.Equal(12 - 10 * Math.Cos(Math.PI / 18), camera.position.z, 0.01);
        Assert.Equal(10, camera.eulerAngles.y, 0.01);
        Assert.Equal(Math.Atan2(5, 10) * 180 / Math.PI, camera.eulerAngles.x, 0.01);
        // The crash camera starts at (10, 2, 0) and turns toward the car. The expected yaw, 360 −
        // atan2(10, 12) in degrees or about 320.19, looks 10 along −x for every 12 along z.
        Get<CrashCar>("PlayerCar").Crash_Car = true;
        Frames(120);
        Assert.Equal(360 - Math.Atan2(10, 12) * 180 / Math.PI, Find("CrashCamera").transform.eulerAngles.y, 0.01);
    }

    [Fact]
    public void FadeStartsAt08AndClearsAt03ASecond()
    {
        Load("level2");
        // The fade begins at alpha 0.8 and drops 0.3 a second: 0.5 after 60 frames, and 0 after
        // 100 more, where it stays. Turning the object off and on starts it again at 0.8.
        Assert.Equal(0.8, GUI.color.a, 0.0001);
        Frames(60);
        Assert.Equal(0.5, GUI.color.a, 0.0001);
        Frames(100);
        Assert.Equal(0, GUI.color.a, 0.0001);
        Find("Fade").active = false;
        Find("Fade").active = true;
        Frames(1);
        Assert.Equal(0.8, GUI.color.a, 0.0001);
    }

    [Fact]
    public void TrackPointMovesEachFrameUnlessPaused()
    {
        Load("level2");
        var point = Find("TrackPoint").transform;
        // Counting the load's frame, three frames move the point 1.5, which is 0.5 a frame. With
        // IS_PAUSED at 1 it stays put.
        Frames(2);
        Assert.Equal(1.5f, point.position.z);
        PlayerPrefs.SetInt("IS_PAUSED", 1);
        Frames(2);
        Assert.Equal(1.5f, point.position.z);
    }

    [Fact]
    public void TutorialRunsFromHintToHintToTheEnd()
    {
        PlayerPrefs.SetInt("SOUND", 1);
        Load("level1");
        var tutorial = Get<TutorialManagerJS>("Tutorial");
        Frames(185);
        Assert.Equal(new[] { "RightLeftHelp", "SwipeRightLeftAudio" }, On("RightLeftHelp", "SwipeRightLeftAudio", "UpHelp"));
        Assert.Equal(0f, Time.timeScale);
        tutorial.ShowUpHelp();
        Frames(245);
        Assert.Equal(new[] { "UpHelp" }, On("RightLeftHelp", "UpHelp", "DownHelp"));
        Assert.Equal(2, tutorial.CurrentHelp);
        Assert.Equal(0f, Time.timeScale);
        // A swipe down leaves the up hint on, and a swipe up clears it. The down hint is still off
        // 415 frames later but on after 10 more, as help 3.
        tutorial.MovingDown();
        Frames(1);
        Assert.True(Find("UpHelp").active);
        tutorial.MovingUp();
        Frames(415);
        Assert.False(Find("DownHelp").active);
        Frames(10);
        Assert.True(Find("DownHelp").active);
        Assert.Equal(3, tutorial.CurrentHelp);
        // Swiping down ends the hints. 305 frames later the done text and closing sound show; 60
        // frames after that the tutorial closes, Showing_TUTORAIL is cleared, time runs again and
        // Escape pauses once more.
        tutorial.MovingDown();
        Frames(305);
        Assert.Equal(new[] { "Tutorial", "TutorialDoneText", "EnjoyRaceAudio" }, On("Tutorial", "TutorialDoneText", "EnjoyRaceAudio", "DownHelp"));
        Frames(60);
        Assert.False(Find("Tutorial").active);
        Assert.Equal(0, Pref("Showing_TUTORAIL"));
        Assert.Equal(1f, Time.timeScale);
        Escape();
        Assert.Equal(new[] { "PauseScreen" }, Screens);
    }

    [Fact]
    public void StartProgramRunsTypedCommandsAndReportsLinesItCannotRead()
    {
        var output = new StringWriter();
        // Of the nine lines, three fail: the unknown command fly, 'frames x', and the missing
        // component Nothing, and reading goes on after each one. The crash set between the two
        // frames commands is handled by the second, so the body is no longer kinematic. show then
        // reports level2 as index 4 and the crash camera as on.
        Program.Run(new StringReader("load level2\nframes 1\nset CrashCar.Crash_Car true\nfly\nframes x\nframes 1\nget Rigidbody.isKinematic\nget Nothing.here\nshow"), output);
        string text = output.ToString();
        Assert.Contains("error: unknown command fly", text);
        Assert.Contains("Rigidbody.isKinematic = False", text);
        Assert.Contains("error: no component Nothing in the scene", text);
        Assert.Contains("scene level2 (4), time scale 1", text);
        Assert.Contains("CrashCamera on", text);
        Assert.Equal(3, text.Split('\n').Count(line => line.StartsWith("error:")));
    }
}
