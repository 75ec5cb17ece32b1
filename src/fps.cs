/*
 * Shows a frames-per-second counter at the screen centre, refreshed by a coroutine about every 0.6
 * seconds, or the word Pause when the time scale is not 1.
 */
using UnityEngine;
using System.Collections;

public class fps : MonoBehaviour
{
    float count;
    string label = string.Empty;
    GUIStyle guiStyle = new GUIStyle();

    IEnumerator Start()
    {
        GUI.depth = 2;
        while (true)
        {
            if (Time.timeScale == 1)
            {
                yield return new WaitForSeconds(0.1f);
                // One over the latest frame's duration, e.g. 0.02 s gives 50.
                count = (1 / Time.deltaTime);
                label = "FPS :" + (Mathf.Round(count));
            }
            else
            {
                label = "Pause";
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    void OnGUI()
    {
        guiStyle.fontSize = 50;
        GUI.Label(new Rect(Screen.width / 2, Screen.height / 2, 400, 400), label, guiStyle);
    }
}
