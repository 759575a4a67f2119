/*
 * Shows a smoothed frame time and frame rate in the top-left corner, with vsync turned off so the
 * frame rate is capped at 300 rather than by the display.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    void Update()
    {
        // Moving average in which each frame moves the value 10% toward the latest frame time, so
        // one 50 ms frame raises a 16 ms average only to 16 + (50 - 16) * 0.1 = 19.4 ms.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }
    void Awake()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 300;
    }
    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
