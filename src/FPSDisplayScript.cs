using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts Update calls in windows of about one second and shows the count from the last finished
/// window.
/// </summary>
public class FPSDisplayScript : MonoBehaviour
{

    float timeA;

    // FPS information
    public int fps;
    public int lastFPS;

    // GUIStyle for our <s>ugly</s> "beautiful" text
    public GUIStyle textStyle;

    public Text fpsCounter;

    // Use this for initialization
    void Start()
    {

        // seconds since the game started, which a level load does not reset
        timeA = Time.time;

        // dunno if this is important
        DontDestroyOnLoad(this);

    }

    // Update is called once per frame
    void Update()
    {

        // Add update-calls to fps-count
        if (Time.time - timeA <= 1)
        {
            fps = fps + 1;
        }
        else
        {
            // when a second has passed
            lastFPS = fps + 1;
            // The frame that closes the window is counted in lastFPS (e.g. 59 + 1 shows 60), and
            // the count restarts at 0.
            timeA = Time.time;
            fps = 0;
        }

        fpsCounter.text = lastFPS.ToString();
    }

}
