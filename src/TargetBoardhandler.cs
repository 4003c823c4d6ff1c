using UnityEngine;

public class TargetBoardhandler : MonoBehaviour {

	public GameObject DestroyObject;
	// Use this for initialization
	void Start () {
	
		if(DestroyObject){
			// Only boards with DestroyObject set count toward the level.
			GameManager.BoardCount ++;
			GameManager.ObjectDestroyLevel = true;
		}
	
	}

	public void checkCondition(GameObject arrow){

		if(DestroyObject){
			Debug.Log("**** destroyed ");
			// Detached so the arrow outlives DestroyObject's delayed destroy.
			arrow.transform.parent = null;
			Destroy(DestroyObject, 0.5f);
			GameManager.BoardCount --;
			GameManager.mee.CheckWinningCondtion(false);
		}

	}
	// Update is called once per frame
	void Update () {
		


	}
}
