/*
 * Every frame moves this object to the x coordinate of the object named shadowPivot, keeping its
 * own y and z.
 */
using UnityEngine;

public class shadow : MonoBehaviour {
	GameObject sp;
	float t;
	// Use this for initialization
	void Start () {
		sp = GameObject.Find ("shadowPivot");
	}
	
	// Update is called once per frame
	void Update () {
		t = sp.transform.position.x;
		Vector3 pos = transform.position;
		pos.x = t;
		transform.position =  pos;
		sp = GameObject.Find ("shadowPivot");
	}
}
