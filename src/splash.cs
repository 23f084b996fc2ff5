/*
 * Shows the logo for two seconds, then a full-screen image for one second, then loads the Menu
 * scene.
 */
using UnityEngine;
using System.Collections;

public class splash : MonoBehaviour {
	public Texture logo;
	public Texture animate;
	bool change;
	// Use this for initialization
	void Start () {
		change = false;
		StartCoroutine (Change ());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI(){
		if (!change) {
			// A square with sides 0.6 of the screen height, centred across the screen: at 1920 by
			// 1080 it is 648 wide at x 636, y 216.
			GUI.DrawTexture (new Rect( (Screen.width * 0.5f - Screen.height * 0.3f), (Screen.height * 0.2f), Screen.height * 0.6f, Screen.height * 0.6f), logo);
		} else {
			GUI.DrawTexture (new Rect( 0, 0, Screen.width, Screen.height), animate);
		}
	}
	
	public IEnumerator Change(){
		yield return new WaitForSeconds(2);
		change = true;
		yield return new WaitForSeconds(1);
		Application.LoadLevel("Menu");
	}
}
