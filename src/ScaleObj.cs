/*
 * Gives its object a looping scale pulse from Start: iTween scales it from _xx and _yy back to its
 * own scale, ping-ponging by default, and keeps running while timeScale is zero.
 */
using UnityEngine;

public class ScaleObj : MonoBehaviour {
    public float _delay;
    public float _xx = 0.9f, _yy = 0.9f, _time=1;
    public iTween.EaseType _easetype = iTween.EaseType.linear;
    public iTween.LoopType _looptype = iTween.LoopType.pingPong;

    // Use this for initialization
    void Start () {
        iTween.ScaleFrom(gameObject, iTween.Hash("x", _xx, "y", _yy, "time", _time, "delay", _delay,"easetype", _easetype, "looptype", _looptype,"ignoretimescale",true));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
