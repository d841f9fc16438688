/*
 * Plays a car crash. Start saves one of four spin patterns in CRASH_ROT_PAT, and it always differs
 * from the one saved before. Update reacts when the public Crash_Car flag is set: it records
 * CAR_CRASHED and swaps the main camera for the crash camera. In the listed survival levels it
 * only stops the parent's ObjectFollow. Elsewhere it hands the body to physics and starts a
 * per-frame ramp that adds mass and spins the car. REVIVEE undoes all of this.
 */
using System;
using UnityEngine;
[Serializable]
public class CrashCar : MonoBehaviour
{
    public GameObject CarParent;
    public bool Crash_Car;
    public SmoothFollow Cam_Follow;
    public SwipeTest Swipe1;
    public GameObject Crash_Camera;
    public GameObject Main_Camera;
    private bool IncreaseMass;
    public bool once;
    public CrashCar()
    {
    }
    public virtual void Start()
    {
        // A stored 0 becomes 1. Each other case draws from the remaining three values, because
        // integer Random.Range(1, 4) returns 1, 2 or 3, so a saved 3 with a draw of 2 becomes 2. A
        // value outside 0 to 4 is kept, and the spin in Update then does nothing.
        if (PlayerPrefs.GetInt("CRASH_ROT_PAT", 0) == 0) PlayerPrefs.SetInt("CRASH_ROT_PAT", 1); else if (PlayerPrefs.GetInt("CRASH_ROT_PAT", 0) == 1)
        {
            int choice = UnityEngine.Random.Range(1, 4);
            if (choice == 1) PlayerPrefs.SetInt("CRASH_ROT_PAT", 2); else if (choice == 2) PlayerPrefs.SetInt("CRASH_ROT_PAT", 3); else if (choice == 3) PlayerPrefs.SetInt("CRASH_ROT_PAT", 4);
        }
        else if (PlayerPrefs.GetInt("CRASH_ROT_PAT", 0) == 2)
        {
            int choice = UnityEngine.Random.Range(1, 4);
            if (choice == 1) PlayerPrefs.SetInt("CRASH_ROT_PAT", 1); else if (choice == 2) PlayerPrefs.SetInt("CRASH_ROT_PAT", 3); else if (choice == 3) PlayerPrefs.SetInt("CRASH_ROT_PAT", 4);
        }
        else if (PlayerPrefs.GetInt("CRASH_ROT_PAT", 0) == 3)
        {
            int choice = UnityEngine.Random.Range(1, 4);
            if (choice == 1) PlayerPrefs.SetInt("CRASH_ROT_PAT", 1); else if (choice == 2) PlayerPrefs.SetInt("CRASH_ROT_PAT", 2); else if (choice == 3) PlayerPrefs.SetInt("CRASH_ROT_PAT", 4);
        }
        else if (PlayerPrefs.GetInt("CRASH_ROT_PAT", 0) == 4)
        {
            int choice = UnityEngine.Random.Range(1, 4);
            if (choice == 1) PlayerPrefs.SetInt("CRASH_ROT_PAT", 1); else if (choice == 2) PlayerPrefs.SetInt("CRASH_ROT_PAT", 2); else if (choice == 3) PlayerPrefs.SetInt("CRASH_ROT_PAT", 3);
        }
    }
    /// <summary>
    /// Restores the state from before the crash: main camera on, follow enabled, body kinematic
    /// with only Y position frozen. It clears once and IncreaseMass so that a later crash runs the
    /// whole sequence again.
    /// </summary>
    public virtual void REVIVEE()
    {
        print("Here");
        PlayerPrefs.SetInt("CAR_CRASHED", 0);
        Crash_Car = false;
        CarParent.GetComponent<ObjectFollow>().enabled = true;
        Swipe1.enabled = false;
        Main_Camera.active = true;
        Crash_Camera.active = false;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().mass = 10;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
        once = false;
        GetComponent<Rigidbody>().isKinematic = true;
        IncreaseMass = false;
    }
    public virtual void Update()
    {
        if (Crash_Car)
        {
            PlayerPrefs.SetInt("CAR_CRASHED", 1);
            // Cleared at once, so this block runs in a single frame per crash, and the ramp
            // carries on through IncreaseMass.
            Crash_Car = false;
            Main_Camera.active = false;
            Crash_Camera.active = true;
            if (Application.loadedLevelName == "level6Survival" || Application.loadedLevelName == "level7Survival" || Application.loadedLevelName == "level8Survival" || Application.loadedLevelName == "level9Survival" || Application.loadedLevelName == "level10Survival")
            {
                CarParent.GetComponent<ObjectFollow>().enabled = false;
                // Applied in that one frame only, so time scale moves deltaTime*0.25 of the way to
                // 1: 0.5 with deltaTime 0.02 becomes 0.5025.
                Time.timeScale = Mathf.Lerp(Time.timeScale, 1, Time.deltaTime * 0.25f);
            }
            else
            {
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Rigidbody>().mass = 10;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
                GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationX;
                GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationZ;
                // once limits the switch to a non-kinematic body to the first crash, until REVIVEE
                // clears it.
                if (!once)
                {
                    once = true;
                    GetComponent<Rigidbody>().isKinematic = false;
                    CarParent.GetComponent<ObjectFollow>().enabled = false;
                    GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationX;
                    GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationZ;
                }
                IncreaseMass = true;
            }
        }
        if (IncreaseMass)
        {
            // Rewritten every frame, so that only Y rotation stays free for the spin.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
            GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationX;
            GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationZ;
            // Mass starts at 10 and rises 0.5 per frame while it is at most 100. That takes 181
            // frames and ends at 100.5, so pattern 2 turns the car 181 degrees and patterns 1 and
            // 4 turn it half as far.
            if (!(GetComponent<Rigidbody>().mass > 100))
            {
                GetComponent<Rigidbody>().mass = GetComponent<Rigidbody>().mass + 0.5f;
                if (PlayerPrefs.GetInt("CRASH_ROT_PAT", 0) == 1) transform.Rotate(0, 0.5f, 0); else if (PlayerPrefs.GetInt("CRASH_ROT_PAT", 0) == 2) transform.Rotate(0, 1, 0); else if (PlayerPrefs.GetInt("CRASH_ROT_PAT", 0) == 3) transform.Rotate(0, -1, 0); else if (PlayerPrefs.GetInt("CRASH_ROT_PAT", 0) == 4) transform.Rotate(0, -0.5f, 0);
            }
            else
            {
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
                GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationX;
                GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationZ;
                IncreaseMass = false;
            }
        }
    }
    public virtual void Main()
    {
    }
}
