/*
 * Clicking this confirm mark calls reset(true) on the Save_Worm component of the object tagged
 * save when the parent is named Reset, and resetPose(true) otherwise. It then hides colliderPlane
 * and its own parent.
 */
using UnityEngine;

public class tick : MonoBehaviour {
	GameObject save;
	GameObject colliderPlane;
	// Use this for initialization
	void Start () {
		save = GameObject.FindGameObjectWithTag ("save");
		colliderPlane = GameObject.Find ("colliderPlane");
	}

	void OnMouseDown() {
		transform.localScale += new Vector3 (0.5f,0.5f,0.5f);
		if(transform.parent.name.Equals("Reset")){
			save.GetComponent<Save_Worm>().reset(true);
		} else{
			save.GetComponent<Save_Worm>().resetPose(true);
		}
		colliderPlane.SetActive (false);
		transform.localScale -= new Vector3 (0.5f,0.5f,0.5f);
		transform.parent.gameObject.SetActive(false);
	}
}
