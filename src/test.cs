/*
 * Pushes testArray into the SaveOld component on t: saveNo becomes testArray[0].total, the current
 * frame goes back to 1, and testArray itself replaces saveArray.
 */
using UnityEngine;

public class test : MonoBehaviour {
	public GameObject t;
	public SaveArray1[] testArray = new SaveArray1[100];
	
	
	// Use this for initialization
	void Start () {
	}
	
	public void load(){
		Debug.Log ("saveno:" + testArray[0].total);
		t.GetComponent<SaveOld>().saveNo = 						testArray[0].total;
		t.GetComponent<SaveOld>().currentSlot = 					1;
		t.GetComponent<SaveOld>().saveArray = 					testArray;
		Debug.Log (testArray[1].savePositions[1]);
		
	}
	
	void OnGUI () {
		
	}
}
