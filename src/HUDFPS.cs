using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows the average frame rate over each updateInterval, scaled by Time.timeScale.
/// </summary>
public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;


    float accum = 0; 
    int frames = 0;
    float timeleft; 
	Text thisText;
    void Start()
    {
        timeleft = updateInterval;
		thisText = GetComponent<Text> ();
    }
    void Update()
    {
        // While time stands still (paused) no frame is counted: a zero delta would make the sum NaN.
        if (Time.deltaTime == 0) return;
        timeleft -= Time.deltaTime;
        // Sums per-frame rates rather than counting frames over time, e.g. 30 frames at 1/60 s
        // give 60.0.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

       // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            string format = string.Format("{0:F1}", fps);
			thisText.text = "FPS " + format;

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
