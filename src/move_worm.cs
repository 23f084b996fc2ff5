/*
 * A draggable IK handle. Pressing it makes its drag Plane glow and marks the pose as changed;
 * dragging moves it to the pointer in x and y, keeping its own z; letting go restores the Plane.
 */
using UnityEngine;

public class move_worm : MonoBehaviour {
	public GameObject Plane;
	public Material glow;
	public Material dotted;
	private bool isTouching;
	GameObject save;
	
	void Start () {
		dotted = Plane.renderer.material;
		glow = (Material)Resources.Load ("glow");
		save = GameObject.FindGameObjectWithTag ("save");
	}
	void OnMouseDown(){
		if (Input.touchCount < 2) {
			isTouching = true;
			Plane.renderer.material = glow;
			save.GetComponent<Save_Worm> ().saveFlag = true;
		}
	}
	
	void OnMouseDrag(){
		if(Input.touchCount < 2 && isTouching)
		{
			Vector3 p = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			p.z = transform.position.z;
			transform.position = p;
		}
	}
	void OnMouseUp(){
		isTouching = false;
		Plane.renderer.material = dotted;
	}
}
