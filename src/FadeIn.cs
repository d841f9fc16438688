/*
 * Draws a full-screen texture over the GUI. Its alpha, capped at 0.8, fades toward 0 after each
 * Start or enable, and fadeOut raises it back up.
 */
using System;
using UnityEngine;
[Serializable]
public class FadeIn : MonoBehaviour
{
    public Texture2D fadeOutTexture;
    public float fadeSpeed;
    private int drawDepth;
    private float alpha;
    private int fadeDir;
    public FadeIn()
    {
        fadeSpeed = 0.3f;
        drawDepth = -1;
        alpha = 1f;
        fadeDir = 1;
    }
    public virtual void OnGUI()
    {
        GUI.depth = drawDepth;
        // Alpha moves fadeSpeed per second in the direction fadeDir. The reset value of 1 is cut
        // to 0.8 in the first frame, so at a speed of 0.3 the overlay clears in about 2.7 seconds.
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);
        if (!(alpha <= 0.8f)) alpha = 0.8f;
        Color guiColor = GUI.color;
        guiColor.a = alpha;
        GUI.color = guiColor;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }
    public virtual void fadeIn() => fadeDir = -1;
    public virtual void fadeOut() => fadeDir = 1;
    public virtual void Start()
    {
        alpha = 1;
        fadeIn();
    }
    public virtual void OnEnable()
    {
        alpha = 1;
        fadeIn();
    }
    public virtual void Main()
    {
    }
}
