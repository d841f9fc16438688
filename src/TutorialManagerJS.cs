/*
 * Runs a timed swipe tutorial that freezes the game at each hint until the expected swipe is
 * reported. Start schedules the left/right hint, and the public ShowUpHelp, MovingUp and
 * MovingDown entry points check or advance CurrentHelp before scheduling the next hint with
 * Invoke. Each hint shows one group of help objects, enables its audio object when the SOUND
 * preference is 1, and pauses time through TimeScale0. The Showing_TUTORAIL preference stays 1
 * from Start until FT resets it and disables this object.
 */
using System;



using UnityEngine;

using UnityEngine.UI;

[Serializable]
public class TutorialManagerJS : MonoBehaviour
{
    public GameObject RightLeftHelpObjects;

    public GameObject UpHelpObjects;

    public GameObject DownHelpObjects;

    public GameObject TFtext;

    /// <summary>
    /// 1 while the left/right hint shows, 2 for the up hint, 3 for the down hint, and 0 between
    /// steps, so MovingUp and MovingDown then do nothing.
    /// </summary>
    public int CurrentHelp;

    public SwipeTest SS;

    public GameObject SwipeRightLeftAudio;

    public GameObject SwipeUpAudio;

    public GameObject SwipeDownAudio;

    public GameObject EnjoyRAceAudio;

    public TutorialManagerJS()
    {
    }

    public virtual void Start()
    {
        Invoke("ShowRLHelp", 3f);
        PlayerPrefs.SetInt("Showing_TUTORAIL", 1);
    }

    public virtual void MovingUp()
    {
        if (CurrentHelp == 2)
        {
            CurrentHelp = 0;
            RightLeftHelpObjects.active = false;
            UpHelpObjects.active = false;
            DownHelpObjects.active = false;
            // Invoke runs on scaled time, so time is restored first, as in ShowUpHelp, or the 7
            // second delay would never elapse.
            Invoke("TimeScale1", 0f);
            Invoke("ShowDownHelp", 7f);
        }
    }

    public virtual void MovingDown()
    {
        print("Moving Down");
        if (CurrentHelp == 3)
        {
            RightLeftHelpObjects.active = false;
            UpHelpObjects.active = false;
            DownHelpObjects.active = false;
            // Drops every invoke still pending on this component before time is restored and the
            // finish sequence begins.
            CancelInvoke();
            Invoke("TimeScale1", 0f);
            Invoke("FinishTutorial", 0f);
            FinishTutorial();
        }
    }

    public virtual void TimeScale0()
    {
        Time.timeScale = 0f;
    }

    public virtual void TimeScale1()
    {
        Time.timeScale = 1f;
    }

    public virtual void ShowRLHelp()
    {
        CurrentHelp = 1;
        RightLeftHelpObjects.active = true;
        UpHelpObjects.active = false;
        DownHelpObjects.active = false;
        if (PlayerPrefs.GetInt("SOUND", 0) == 1)
        {
            SwipeRightLeftAudio.active = true;
        }

        // Pausing goes through a zero-delay Invoke, so it is deferred rather than run inside this
        // call.
        Invoke("TimeScale0", 0f);
    }

    public virtual void ShowUpHelp()
    {
        CurrentHelp = 0;
        RightLeftHelpObjects.active = false;
        UpHelpObjects.active = false;
        DownHelpObjects.active = false;
        // Restores the time frozen by ShowRLHelp so the 4 second waits below can elapse.
        Invoke("TimeScale1", 0f);
        Invoke("ShowUH", 4f);
        Invoke("CanTouchNow", 4f);
    }

    public virtual void CanTouchNow()
    {
    }

    public virtual void ShowUH()
    {
        CurrentHelp = 2;
        RightLeftHelpObjects.active = false;
        UpHelpObjects.active = true;
        DownHelpObjects.active = false;
        if (PlayerPrefs.GetInt("SOUND", 0) == 1)
        {
            SwipeUpAudio.active = true;
        }

        CanTouchNow();
        Invoke("TimeScale0", 0f);
        CanTouchNow();
    }

    public virtual void ShowDownHelp()
    {
        CurrentHelp = 3;
        RightLeftHelpObjects.active = false;
        UpHelpObjects.active = false;
        DownHelpObjects.active = true;
        if (PlayerPrefs.GetInt("SOUND", 0) == 1)
        {
            SwipeDownAudio.active = true;
        }

        Invoke("TimeScale0", 0f);
    }

    public virtual void FinishTutorial()
    {
        RightLeftHelpObjects.active = false;
        UpHelpObjects.active = false;
        DownHelpObjects.active = false;
        // Staggered on scaled time: message at 4.5 seconds, audio at 5, and FT at 6 ends the
        // tutorial.
        Invoke("ShowMessage", 4.5f);
        Invoke("PlayAudio", 5f);
        Invoke("FT", 6f);
    }

    public virtual void FT()
    {
        PlayerPrefs.SetInt("Showing_TUTORAIL", 0);
        // Resets the flag set in Start so readers of Showing_TUTORAIL see the tutorial as over.
        gameObject.active = false;
    }

    public virtual void ShowMessage()
    {
        TFtext.active = true;
    }

    public virtual void PlayAudio()
    {
        if (PlayerPrefs.GetInt("SOUND", 0) == 1)
        {
            EnjoyRAceAudio.active = true;
        }
    }

    public virtual void Main()
    {
    }
}
