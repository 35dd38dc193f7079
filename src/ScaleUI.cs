/*
 * Each time this object is enabled, every entry in buttons grows from zero scale, ignoring
 * Time.timeScale. Button i starts after (i + delay) * buttonQueDelay seconds, so with the defaults
 * button 2 waits (2 + 1) * 0.2 = 0.6 s.
 */
using UnityEngine;

public class ScaleUI : MonoBehaviour
{

    public GameObject[] buttons;

    public float time = 0.5f;
    public float delay = 1f;
    public float buttonQueDelay = 0.2f;
    public iTween.EaseType easetype = iTween.EaseType.easeOutBack;



    void OnEnable()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            iTween.ScaleFrom(buttons[i].gameObject, iTween.Hash("x", 0, "y", 0, "time", time, "ignoretimescale", true, "islocal", true, "delay", (i + delay) * buttonQueDelay, "easetype", easetype));
        }
    }
}
