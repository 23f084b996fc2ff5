/*
 * Spins the plane around its vertical axis under a one-finger or mouse drag and copies that yaw to
 * the hip. While pressed, the plane glows, the halo is shown and a save flag is set.
 */
using UnityEngine;

public class GOD : MonoBehaviour {
	public GameObject hip;
	public float v;
	public Material glow;
	public Material dotted;
	public GameObject Plane;
	public GameObject halo;
	private bool isTouching;
	GameObject save;
	
	void Start () {
		v=0;
		// Keeps the plane's starting material so that release can restore it.
		dotted = Plane.renderer.material;
		glow = (Material)Resources.Load ("glow");
		halo = GameObject.FindGameObjectWithTag ("GOD_Control");
		save = GameObject.FindGameObjectWithTag ("save");
	}
	void Update () {
	}
	void OnMouseDown(){
		if (Input.touchCount < 2) {
			isTouching = true;
			(halo.GetComponent ("Halo") as Behaviour).enabled = true;
			Plane.renderer.material = glow;
			save.GetComponent<Save_Worm> ().saveFlag = true;
		}
	}
	
	void OnMouseDrag(){
		// isTouching blocks drags that did not begin with a single-touch press.
		if(Input.touchCount < 2 && isTouching)
		{
			float speed = 0.9f;
			float rotX = speed * Input.GetAxis ("Mouse X");
			Plane.transform.Rotate (0, -rotX, 0);
			Vector3 v = Plane.transform.eulerAngles;
			// Zeroing x and z leaves only the yaw, so the hip turns only about Y.
			v.x=0;v.z=0;
			hip.transform.eulerAngles = v;
		}
	}
	void OnMouseUp(){
		isTouching = false;
		Plane.renderer.material = dotted;
		(halo.GetComponent ("Halo") as Behaviour).enabled = false;
	}
}
