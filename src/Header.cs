using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's header; its timer counts the race time until StopTimer.
/// </summary>
public class Header : MonoBehaviour
{
    public static Header obj;
    public Text timer;
    float time;
    bool running = true;

    void Awake()
    {
        obj = this;
    }

    void Update()
    {
        if (!running)
            return;
        time += Time.deltaTime;
        timer.text = ((int)time / 60).ToString("00") + ":" + ((int)time % 60).ToString("00");
    }

    public void StopTimer()
    {
        running = false;
    }
}
