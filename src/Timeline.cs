/*
 * Draws a row of buttons inside a scroll view at (10, 330), 1000 by 91 pixels, over 2000 by 90
 * pixels of content. Only the first button reacts to a click, and it logs a message.
 */
using UnityEngine;

public class Timeline : MonoBehaviour {
	public Texture temp;
	GameObject[] timeline = new GameObject[20];
    public Vector2 scrollPosition = Vector2.zero;
	// Use this for initialization
	void Start () {
		
	}
	
	void OnGUI () {
		scrollPosition = GUI.BeginScrollView(new Rect(10, 330, 1000, 91),scrollPosition, new Rect(0,0, 2000, 90));
		
		if (GUI.Button(new Rect(0,0,100,100),temp)){
			Debug.Log("BP");
		}
		
		GUI.Button(new Rect(120,0,100,20),temp);
		GUI.Button(new Rect(220,0,100,20),"Top-right1");
		GUI.Button(new Rect(320,0,100,20),"Top-right2");
		
		
		
		GUI.EndScrollView();
	}
}
