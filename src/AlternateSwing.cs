using UnityEngine;

public class AlternateSwing : MonoBehaviour {
	
	public Transform pos1;
	public Transform pos2;
	public Transform AnimObj;
	// Use this for initialization
	void Start () {
	
	}

public void switchOn(){
		// Target is current local x minus 60, e.g. 90 becomes 30, so repeated calls keep turning
		// further.
		iTween.RotateTo(AnimObj.gameObject, iTween.Hash("x", AnimObj.gameObject.transform.localEulerAngles.x - 60.0f, "time", 1));

}
	// Update is called once per frame
	void Update () {

	}
}
