/*
 * Bobs this object one unit above its starting local y and back, forever, starting after delayTime
 * seconds. moveUp and moveDown each schedule the other timeValue seconds later, matching the
 * length of each tween.
 */
using UnityEngine;

public class movePathAnim : MonoBehaviour {
    Vector3 defaultPos;
    public float timeValue=.5f, delayTime=.5f;
	void Start () {
        defaultPos = this.gameObject.transform.localPosition;
        Debug.Log("--- mvoing path start");
        Invoke("moveUp", delayTime);
    }

    void moveUp()
    {
        Invoke("moveDown", timeValue);
        iTween.MoveTo(this.gameObject, iTween.Hash("y", defaultPos.y+1, "time", timeValue, "islocal", true));
    }

    void moveDown()
    {
        Invoke("moveUp", timeValue);
        iTween.MoveTo(this.gameObject, iTween.Hash("y", defaultPos.y, "time", timeValue, "islocal", true));
    }
}
