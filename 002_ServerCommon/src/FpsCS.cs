using UnityEngine;

public class FpsCS : MonoBehaviour
{
    public float updateInterval = 1.0F;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private UILabel fpsLabel;

    void Start()
    {
        // Overrides any inspector value, so the readout always refreshes every half second.
        updateInterval = 0.5f;

        timeleft = updateInterval;
        fpsLabel = transform.GetComponent<UILabel>();
        fpsLabel.text = " ";
    }


    void LateUpdate()
    {
        if (fpsLabel == null) return;

        timeleft -= Time.deltaTime;
        // Sums per-frame FPS scaled by timeScale; a paused game (timeScale 0) shows 0 fps.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // Average of per-frame FPS over the interval, e.g. 30 frames summing to 1800 gives 60.
            int fps = (int)(accum / frames);
            fpsLabel.text = fps + "fps|" + ManagerCS.instance.GetDPSRank();

            // Red below 10 fps, yellow from 10 to 29, green at 30 or more.
            if (fps < 10)
                fpsLabel.color = Color.red;
            else if (fps < 30)
                fpsLabel.color = Color.yellow;
            else
                fpsLabel.color = Color.green;

            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0; 
        }
    }
}
