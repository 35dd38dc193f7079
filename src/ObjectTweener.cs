/*
 * Each time the object is enabled, starts an endless linear back-and-forth move in local space
 * along the axis chosen in _Directionn. The ignoretimescale option keeps it moving even while
 * Time.timeScale is 0.
 */
using UnityEngine;

public class ObjectTweener : MonoBehaviour {


	public float _time;
	public float pos;
	public direction _Directionn;

	public enum direction
	{
		x,y,z
	}

	void Awake () {
	}

	void OnEnable () {

		if (_Directionn == direction.x) {
			iTween.MoveBy (gameObject, iTween.Hash ("x",10,"time",_time,
		                                        "islocal",true,
		                                        "loopType",iTween.LoopType.pingPong,
		                                        "easeType", iTween.EaseType.linear,
		                                        "ignoretimescale",true));
			
		}
		if (_Directionn == direction.y) {
			// With pingPong, the object travels pos local units along the axis in _time seconds,
			// comes back the same way, and repeats.
			iTween.MoveBy (gameObject, iTween.Hash ("y",pos,"time",_time,
			                                        "islocal",true,
			                                        "loopType",iTween.LoopType.pingPong,
			                                        "easeType", iTween.EaseType.linear,
			                                        "ignoretimescale",true));
		}

		if (_Directionn == direction.z) {
			iTween.MoveBy (gameObject, iTween.Hash ("z", pos, "time", _time,
			                                        "islocal", true,
			                                        "loopType", iTween.LoopType.pingPong,
			                                        "easeType", iTween.EaseType.linear,
			                                        "ignoretimescale", true));
		}
	}

	void OnDisable()
	{

	}
}
