/*
 * Spins and moves its object by fixed amounts each frame, skipping frames while the IS_PAUSED
 * preference is nonzero.
 */
using System;



using UnityEngine;

using UnityEngine.UI;

[Serializable]
public class translatee : MonoBehaviour
{
    public float RotationSpeedX;

    public float RotationSpeedY;

    public float RotationSpeedZ;

    public float TranslationSpeedX;

    public float TranslationSpeedY;

    public float TranslationSpeedZ;

    public translatee()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void LateUpdate()
    {
        if (PlayerPrefs.GetInt("IS_PAUSED", 0) == 0)
        {
            // Both calls use local space, and the amounts are not scaled by deltaTime.
            transform.Rotate(RotationSpeedX, RotationSpeedY, RotationSpeedZ);
            transform.Translate(TranslationSpeedX, TranslationSpeedY, TranslationSpeedZ);
        }
    }

    public virtual void Main()
    {
    }
}
