/*
 * Runs the screen flow of one level. Awake resets the per-run preferences, activates the chosen
 * opponent car and starts the first-time tutorial in level1, and Start then opens the play screen.
 * The Show methods switch between the play, pause, complete and failed groups, keeping the bool
 * flags, IS_PAUSED and the time scale in step. Update handles Escape, hides TruckUI during effects
 * or the tutorial, and reports async load progress. Completing a level writes unlock flags and
 * awards one pickup of each kind.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class Game_Manager : MonoBehaviour
{
    public int currentLevel;
    public GameObject Car1;
    public GameObject Car2;
    public GameObject Car3;
    public GameObject Car4;
    public GameObject Car5;
    public GameObject PlayScreenObjects;
    public GameObject PauseScreenObjects;
    public GameObject LevelCompleteObjects;
    public GameObject LevelFailedObjects;
    /// <summary>
    /// Track which group is showing. Each Show method sets one of these true, except
    /// ShowInAppObjects, which clears all four.
    /// </summary>
    public bool Play_Screen;
    public bool Pause_Screen;
    public bool Level_Complete_Screen;
    public bool Level_Failed_Screen;
    /// <summary>
    /// Set by LoadLevelAsyn and polled in Update, which clears it once the load is done.
    /// </summary>
    private AsyncOperation loading_obj;
    public Text LoadingText;
    public GameObject LoadingObjects;
    public AudioListener MainCameraaListner;
    public AudioListener CrashCameraaListner;
    public GameObject AllSkidSounds;
    public GameObject TutorialUI;
    public GameObject SpeedEffect;
    public GameObject SlowEffect;
    public GameObject TruckUI;
    public Game_Manager()
    {
    }
    public virtual void Start()
    {
        // Keeps the screen on during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ShowPlayScreenObjects();
    }
    public virtual void Awake()
    {
        // Reset on every scene load, so an earlier crash or failure reason does not carry over.
        PlayerPrefs.SetInt("CAR_CRASHED", 0);
        PlayerPrefs.SetString("LEVEL_FAILED_REASON", "No Reason");
        // Integer Random.Range excludes its maximum, so the pattern is 1 to 10.
        PlayerPrefs.SetInt("CARS_PATTERN", UnityEngine.Random.Range(1, 11));
        // OPPONENT_CAR values 1 to 4 activate exactly one of Car1 to Car4. Any other value,
        // including the default 0, leaves them as placed in the scene.
        if (PlayerPrefs.GetInt("OPPONENT_CAR", 0) == 1)
        {
            Car1.active = true;
            Car2.active = false;
            Car3.active = false;
            Car4.active = false;
        }
        else if (PlayerPrefs.GetInt("OPPONENT_CAR", 0) == 2)
        {
            Car1.active = false;
            Car2.active = true;
            Car3.active = false;
            Car4.active = false;
        }
        else if (PlayerPrefs.GetInt("OPPONENT_CAR", 0) == 3)
        {
            Car1.active = false;
            Car2.active = false;
            Car3.active = true;
            Car4.active = false;
        }
        else if (PlayerPrefs.GetInt("OPPONENT_CAR", 0) == 4)
        {
            Car1.active = false;
            Car2.active = false;
            Car3.active = false;
            Car4.active = true;
        }
        // SHOW_TUTORAIL 1 means the tutorial was already given, so Showing_TUTORAIL, which Update
        // checks before pausing, is cleared. On the first level1 run the tutorial is marked as
        // given, two boost and two slow pickups are granted and the tutorial UI opens.
        if (PlayerPrefs.GetInt("SHOW_TUTORAIL", 0) == 1) PlayerPrefs.SetInt("Showing_TUTORAIL", 0);
        if (PlayerPrefs.GetInt("SHOW_TUTORAIL", 0) == 0 && Application.loadedLevelName == "level1")
        {
            PlayerPrefs.SetInt("SHOW_TUTORAIL", 1);
            PlayerPrefs.SetInt("BOOST_PICKUP_NUMBERS", PlayerPrefs.GetInt("BOOST_PICKUP_NUMBERS", 0) + 2);
            PlayerPrefs.SetInt("SLOW_PICKUP_NUMBERS", PlayerPrefs.GetInt("SLOW_PICKUP_NUMBERS", 0) + 2);
            TutorialUI.active = true;
        }
        // With both cleared, the ShowPlayScreenObjects call in Start sets time scale to 1.
        PlayerPrefs.SetInt("MOTION_BLUR", 0);
        PlayerPrefs.SetInt("SLOW_EFFECT", 0);
    }
    /// <summary>
    /// Disabling only silences skid sounds, while EnableListener also re-enables both camera
    /// listeners.
    /// </summary>
    public virtual void DisableListener() => AllSkidSounds.active = false;
    public virtual void EnableListener()
    {
        MainCameraaListner.enabled = true;
        CrashCameraaListner.enabled = true;
        AllSkidSounds.active = true;
    }
    public virtual void Update()
    {
        if (SpeedEffect.activeInHierarchy || SlowEffect.active || TutorialUI.activeInHierarchy) TruckUI.active = false; else TruckUI.active = true;
        // The else pairs with the inner if, so Escape resumes from pause whenever the play-screen
        // test fails. Opening the pause screen also requires that neither the tutorial nor the
        // revive screen is showing.
        if (Input.GetKeyDown(KeyCode.Escape)) if (Play_Screen && PlayerPrefs.GetInt("Showing_TUTORAIL", 0) == 0 && PlayerPrefs.GetInt("ShowingReviveScreen", 0) == 0) ShowPauseScreenObjects(); else if (Pause_Screen) ShowPlayScreenObjects();
        if (loading_obj != null) if (!loading_obj.isDone)
            {
                // A progress of 0.45 shows as 45%, and the cast truncates, so 0.999 shows 99%.
                int progress = (int)(loading_obj.progress * 100);
                print("Loading : " + progress);
                LoadingText.text = progress + "%";
            }
            else loading_obj = null;
    }
    public virtual void SetTimeScaleZero() => Time.timeScale = 0;
    public virtual void Restart() => Application.LoadLevel(Application.loadedLevel);
    /// <summary>
    /// Loads the scene one build index after the current one.
    /// </summary>
    public virtual void next() => Application.LoadLevel(Application.loadedLevel + 1);
    public virtual void ShowPlayScreenObjects()
    {
        EnableListener();
        // Resuming picks 2 for MOTION_BLUR, else 0.5 for SLOW_EFFECT, else 1, replacing the 0 set
        // by pause.
        if (PlayerPrefs.GetInt("MOTION_BLUR", 0) == 1) Time.timeScale = 2f; else if (PlayerPrefs.GetInt("SLOW_EFFECT", 0) == 1) Time.timeScale = 0.5f; else Time.timeScale = 1f;
        PlayerPrefs.SetInt("IS_PAUSED", 0);
        Play_Screen = true;
        Pause_Screen = false;
        Level_Complete_Screen = false;
        Level_Failed_Screen = false;
        PlayScreenObjects.active = true;
        PauseScreenObjects.active = false;
        LevelCompleteObjects.active = false;
        LevelFailedObjects.active = false;
    }
    public virtual void ShowPauseScreenObjects()
    {
        DisableListener();
        Time.timeScale = 0;
        PlayerPrefs.SetInt("IS_PAUSED", 1);
        Play_Screen = false;
        Pause_Screen = true;
        Level_Complete_Screen = false;
        Level_Failed_Screen = false;
        PlayScreenObjects.active = false;
        PauseScreenObjects.active = true;
        LevelCompleteObjects.active = false;
        LevelFailedObjects.active = false;
        // Requests a pause ad only while CAN_SHOW_ADS is 0.
        if (PlayerPrefs.GetInt("CAN_SHOW_ADS", 0) == 0) PlayerPrefs.SetInt("SHOW_PAUSE_ADS", 1);
    }
    public virtual void ShowLevelCompleteObjects()
    {
        DisableListener();
        // Time stops two seconds later, so the scene keeps running behind the complete screen;
        // failure waits only 0.25 seconds.
        Invoke("SetTimeScaleZero", 2f);
        PlayerPrefs.SetInt("IS_PAUSED", 1);
        Play_Screen = false;
        Pause_Screen = false;
        Level_Complete_Screen = true;
        Level_Failed_Screen = false;
        PlayScreenObjects.active = false;
        PauseScreenObjects.active = false;
        LevelCompleteObjects.active = true;
        LevelFailedObjects.active = false;
        PlayerPrefs.SetInt("ObjectiveMode", 1);
        PlayerPrefs.SetInt("SurvivalMode", 1);
        // Completing levelN writes IS_LEVEL(N+1)_LOCKED as 1, for level1 to level9. Survival names
        // sit four above their index, so level6Survival writes IS_SURVIVAL2_LOCKED.
        if (Application.loadedLevelName == "level1") PlayerPrefs.SetInt("IS_LEVEL2_LOCKED", 1); else if (Application.loadedLevelName == "level2") PlayerPrefs.SetInt("IS_LEVEL3_LOCKED", 1); else if (Application.loadedLevelName == "level3") PlayerPrefs.SetInt("IS_LEVEL4_LOCKED", 1); else if (Application.loadedLevelName == "level4") PlayerPrefs.SetInt("IS_LEVEL5_LOCKED", 1); else if (Application.loadedLevelName == "level5") PlayerPrefs.SetInt("IS_LEVEL6_LOCKED", 1); else if (Application.loadedLevelName == "level6") PlayerPrefs.SetInt("IS_LEVEL7_LOCKED", 1); else if (Application.loadedLevelName == "level7") PlayerPrefs.SetInt("IS_LEVEL8_LOCKED", 1); else if (Application.loadedLevelName == "level8") PlayerPrefs.SetInt("IS_LEVEL9_LOCKED", 1); else if (Application.loadedLevelName == "level9") PlayerPrefs.SetInt("IS_LEVEL10_LOCKED", 1);
        if (Application.loadedLevelName == "level6Survival") PlayerPrefs.SetInt("IS_SURVIVAL2_LOCKED", 1); else if (Application.loadedLevelName == "level7Survival") PlayerPrefs.SetInt("IS_SURVIVAL3_LOCKED", 1); else if (Application.loadedLevelName == "level8Survival") PlayerPrefs.SetInt("IS_SURVIVAL4_LOCKED", 1); else if (Application.loadedLevelName == "level9Survival") PlayerPrefs.SetInt("IS_SURVIVAL5_LOCKED", 1); else if (Application.loadedLevelName == "level10Survival") PlayerPrefs.SetInt("IS_SURVIVAL6_LOCKED", 1); else if (Application.loadedLevelName == "level11Survival") PlayerPrefs.SetInt("IS_SURVIVAL7_LOCKED", 1); else if (Application.loadedLevelName == "level12Survival") PlayerPrefs.SetInt("IS_SURVIVAL8_LOCKED", 1); else if (Application.loadedLevelName == "level13Survival") PlayerPrefs.SetInt("IS_SURVIVAL9_LOCKED", 1); else if (Application.loadedLevelName == "level14Survival") PlayerPrefs.SetInt("IS_SURVIVAL10_LOCKED", 1);
        PlayerPrefs.SetInt("BOOST_PICKUP_NUMBERS", PlayerPrefs.GetInt("BOOST_PICKUP_NUMBERS", 0) + 1);
        PlayerPrefs.SetInt("SLOW_PICKUP_NUMBERS", PlayerPrefs.GetInt("SLOW_PICKUP_NUMBERS", 0) + 1);
    }
    public virtual void ShowLevelFailedObjects()
    {
        DisableListener();
        Invoke("SetTimeScaleZero", 0.25f);
        PlayerPrefs.SetInt("IS_PAUSED", 1);
        Play_Screen = false;
        Pause_Screen = false;
        Level_Complete_Screen = false;
        Level_Failed_Screen = true;
        PlayScreenObjects.active = false;
        PauseScreenObjects.active = false;
        LevelCompleteObjects.active = false;
        LevelFailedObjects.active = true;
    }
    public virtual void ShowInAppObjects()
    {
        DisableListener();
        Time.timeScale = 0;
        // Unlike pause, this leaves IS_PAUSED at 0 while time is stopped and every group is
        // hidden.
        PlayerPrefs.SetInt("IS_PAUSED", 0);
        Play_Screen = false;
        Pause_Screen = false;
        Level_Complete_Screen = false;
        Level_Failed_Screen = false;
        PlayScreenObjects.active = false;
        PauseScreenObjects.active = false;
        LevelCompleteObjects.active = false;
        LevelFailedObjects.active = false;
    }
    public virtual void LoadLevelAsyn(string name)
    {
        // Shows the loading group, and Update fills LoadingText until the operation is done.
        loading_obj = Application.LoadLevelAsync(name);
        LoadingObjects.active = true;
    }
    public virtual void LoadScene1() => LoadLevelAsyn("level1");
    public virtual void LoadScene2() => LoadLevelAsyn("level2");
    public virtual void LoadScene3() => LoadLevelAsyn("level3");
    public virtual void LoadScene4() => LoadLevelAsyn("level4");
    public virtual void LoadScene5() => LoadLevelAsyn("level5");
    /// <summary>
    /// Loads synchronously, without showing the loading group.
    /// </summary>
    public virtual void LoadMenu() => Application.LoadLevel("DummyMenu");
    public virtual void LoadShopScene() => LoadLevelAsyn("Shop");
    public virtual void LoadLevelSelectionScene() => LoadLevelAsyn("LevelSelectionScene");
    public virtual void LoadObjectiveMode1() => LoadLevelAsyn("Objective Mode 1");
    public virtual void LoadObjectiveMode2() => LoadLevelAsyn("Objective Mode 2");
    public virtual void Main()
    {
    }
}
