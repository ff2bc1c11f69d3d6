/*
 * Shows a smoothed frame time and frame rate as a dark blue label in the bottom-left corner, with
 * the text and strip sized to 4% of the screen height.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // Moves the average 10% toward the latest unscaled frame time, so time scaling never
        // affects it; e.g. 0.020 + (0.010 - 0.020) * 0.1 = 0.019 s.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int width = Screen.width, height = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, height - height * 4 / 100, width, height * 4 / 100);

        style.alignment = TextAnchor.LowerLeft;
        style.fontSize = height * 4 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);

        float msec = deltaTime * 1000f;
        float fps = 1.0f / deltaTime;

        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

        GUI.Label(rect, text, style);
    }
}
