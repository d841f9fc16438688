/*
 * Reports at most one horizontal swipe per touch through two public flags, using SwipeDetected as
 * a small state machine: the first Moved frame classifies the "Mouse X" axis, later Moved frames
 * clear the flags, and Ended re-arms detection.
 */
using System;



using UnityEngine;

using UnityEngine.UI;

[Serializable]
public class SwipeTest : MonoBehaviour
{
    public bool SwipingRight;

    public bool SwipingLeft;

    public float SwipingSensitivity;

    /// <summary>
    /// Set on the first Moved frame of a touch and cleared only when that touch ends, so each touch
    /// is classified once.
    /// </summary>
    private bool SwipeDetected;

    public SwipeTest()
    {
        SwipingSensitivity = 3f;
    }

    public virtual void Start()
    {
        SwipeDetected = false;
    }

    public virtual void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved && !SwipeDetected)
            {
                // With the default sensitivity of 3, an axis value of 5 gives a right swipe, -5 a
                // left swipe, and 1.5 only consumes the touch.
                if (Input.GetAxis("Mouse X") > SwipingSensitivity)
                {
                    SwipingRight = true;
                    SwipingLeft = false;
                    SwipeDetected = true;
                }
                else if (Input.GetAxis("Mouse X") < -SwipingSensitivity)
                {
                    SwipingRight = false;
                    SwipingLeft = true;
                    SwipeDetected = true;
                }
                else if (Input.GetAxis("Mouse X") == 0)
                {
                    SwipingRight = false;
                    SwipingLeft = false;
                    SwipeDetected = true;
                }
                else
                {
                    SwipeDetected = true;
                }

                return;
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved && SwipeDetected)
            {
                SwipingRight = false;
                SwipingLeft = false;
                return;
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended && SwipeDetected)
            {
                SwipingRight = false;
                SwipingLeft = false;
                SwipeDetected = false;
            }
        }
    }

    public virtual void OnGUI()
    {
    }

    public virtual void Main()
    {
    }
}
