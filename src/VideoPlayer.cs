/*
 * Plays the frames it is handed on its renderer, 15 a second and round again, while play is true.
 * Stop goes back to the first frame.
 */
using UnityEngine;

public class VideoPlayer : MonoBehaviour {
	public bool play;
	public Texture[] frames;
	const float rate = 15f;
	int current;
	float t;
	
	void Update () {
		if(!play || frames == null || frames.Length == 0)
			return;
		Show ();
		t += Time.deltaTime;
		if(t >= 1f/rate - 0.0001f)
		{
			t -= 1f/rate;
			current = (current + 1) % frames.Length;
		}
	}
	
	public void Stop(){
		current = 0;
		t = 0;
		if(frames != null && frames.Length > 0)
			Show ();
	}
	
	void Show(){
		renderer.material.mainTexture = frames[current];
	}
}
