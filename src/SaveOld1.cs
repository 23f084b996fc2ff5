/*
 * Records poses of a rigged figure as numbered frames and replays them. The figure is posed
 * through the objects tagged IK. SaveToTimeline copies their world positions and rotations into
 * saveArray at a frame index, and load writes the positions back to those objects and to the
 * matching BipedIK solver targets. OnGUI drives everything: Next appends a frame or steps to one,
 * Previous steps back, and Play starts a coroutine that loads every frame in turn, while each
 * button starts wait to flash its pressed texture. Translucent clones of the figure, one per added
 * frame, sit in shadowObj and are hidden or shown while stepping. currentSlot and saveNo are
 * shared by all of these and are kept so that 1 <= currentSlot <= saveNo.
 */
using UnityEngine;
using System.Collections;
using RootMotion.FinalIK;

public class SaveOld1 : MonoBehaviour
{
	private Shader shader2;
	/// <summary>
	/// Screen height divided by width, used to scale button rects. At 1920 by 1080 it is 0.5625, so
	/// the Play button is about 222 wide (125 / 0.5625) and 70 high (125 * 0.5625), placed at x
	/// 1707 and y 1035.
	/// </summary>
	private float pixels;
	private Texture2D snapshot;
	/// <summary>
	/// Ghost clones indexed by frame number. Entries are created from index 2 upward as frames are
	/// added, so the loops that hide them stop at the first null.
	/// </summary>
	private GameObject[] shadowObj = new GameObject[100];
	/// <summary>
	/// One pose record per frame number. Frames start at 1, so the frame buttons never write index
	/// 0; Next stops at 97 frames.
	/// </summary>
	public SaveArray[] saveArray = new SaveArray[100];
	/// <summary>
	/// Filled by TakeSnapshot; it holds 20 images, so savePos must be below 20.
	/// </summary>
	Texture2D[] snapshotArray = new Texture2D[20];
	private int count;
	public Texture tt;
	public Texture temp;
	public Object obj;
	Vector3[] positions = new Vector3[50];
	Quaternion[] rotations = new Quaternion[50];
	private GameObject[] objects;
	private GameObject TheObject;
	private GameObject TheObject1;
	private int i;
	private int k;
	private int u;
	public int currentSlot;
	public float hSliderValue;
	float temps;
	
	public BipedIK bipedIK;
	/// <summary>
	/// Found by tag once in Start. A handle's index in this array is the index of its saved
	/// position and rotation, so save and load must both go through this same array.
	/// </summary>
	private GameObject[] IKobjects;
	public int saveNo;
	int test;
	
	GameObject[] timeline = new GameObject[20];
	GameObject[] childsG = new GameObject[50];
    public Vector2 scrollPosition = Vector2.zero;
	Vector3[] positionsIK = new Vector3[50];
	Quaternion[] rotationsIK = new Quaternion[50];
	bool drag;
	private GameObject slotNo;
	private GameObject maxSlot;
	public Texture next_on;
	public Texture next_off;
	public Texture prev_on;
	public Texture prev_off;
	public Texture reset_on;
	public Texture reset_off;
	public Texture play_on;
	public Texture play_off;
	
	/// <summary>
	/// Pressed-state flags for Play (0), Previous (1) and Next (2), flipped by wait.
	/// </summary>
	bool[] toggle = new bool[5];
	
	// Use this for initialization
    void Start()
    {
		count = 				-1;
		pixels = 				(float)Screen.height / (float)Screen.width;
		hSliderValue = 			1.0F;
		TheObject = 			GameObject.FindWithTag("Player");
		objects = 				GameObject.FindGameObjectsWithTag ("BodyPart");
		TheObject1 = 			GameObject.Find("Full_Body_Joint");
		slotNo =    			GameObject.Find("slotNo");
		maxSlot =    			GameObject.Find("maxSlot");
		currentSlot = 			1;
		i =						0;
		drag =					false;
		IKobjects = 			GameObject.FindGameObjectsWithTag("IK");
		u = 					0;
		Debug.Log(IKobjects.Length);
		k = 					0;
		saveNo =				1;
		
		test = 0;
		
		for (int a = 0; a < 4; a ++){
			toggle[a] = false;
		}
			
		// Must run before any save or load, since SaveToTimeline and load index into these records
		// without null checks.
		for (int i=0; i<100; i++){
			saveArray[i] = new SaveArray();
		}
    }
	
	void Update()
    {
		// Recomputed every frame so the OnGUI rects follow window resizes.
		pixels = (float)Screen.height / (float)Screen.width;
	}

	
	public IEnumerator TakeSnapshot(int width, int height, int savePos) {//Wait for the end of the frame, then read the screen pixels and store them
		// Waiting for the end of the frame lets ReadPixels copy the screen after everything in
		// this frame has been drawn.
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D(width,height,TextureFormat.RGB24,true);
		// Copies a width by height block offset 100 by 70 pixels from the screen's origin.
		texture.ReadPixels(new Rect(100, 70, width, height),0,0);
		texture.Apply();
		snapshotArray[savePos] = texture;
	}
	
	public IEnumerator wait(int i){
		// Flips rather than sets, so the button shows its on texture for 0.14 seconds and then
		// returns to its previous state.
		toggle[i] = !toggle[i];
		yield return new WaitForSeconds (0.14f);
		toggle[i] = !toggle[i];
	}
	
    void OnGUI()
    {
		//Save button
		if (GUI.Button (new Rect(-100, -100,Screen.width/7,Screen.height/20), "Save")) {
	        // On the last frame it writes to saveNo and refreshes both labels; on an earlier frame
	        // it overwrites that frame in place, the same branch as save.
	        if(currentSlot == saveNo){
				SaveToTimeline(saveNo);
				currentSlot = saveNo;
				slotNo.guiText.text = 			"Current Frame:" + currentSlot;
			    maxSlot.guiText.text =  		"Total Frames:"  + saveNo;
			}
			else{
				SaveToTimeline(currentSlot);
			}
			Debug.Log (saveNo);
			Debug.Log ("what the fuck");
		}
		
		//Play button
		
		if (GUI.Button (new Rect (Screen.width - 120 * (1/pixels), 
		                          Screen.height - 80 * pixels, 
		                          125 * (1/pixels), 
		                          125 * pixels), 
		                toggle[0] ? play_on : play_off, "label")) {
			StartCoroutine(wait (0));
			StartCoroutine (Play());
		}
		
		//Previous button
		if (GUI.Button (new Rect (10 * (1/pixels), Screen.height / 2 - 50 * pixels, 110 * (1/pixels), 110 * pixels),
		                toggle[1] ? prev_on : prev_off, "label")) {
			StartCoroutine(wait (1));
			// Hides ghosts 2 to saveNo. They exist consecutively from 2, so the first null marks
			// the end.
			for (int c = 2; c <= saveNo; c++){
				if (shadowObj[c] != null){
					shadowObj[c].SetActive(false);
				}
				else {
					break;
				}
			}
			// Frame 1 is the floor; pressing Previous there only hides the ghosts.
			if (currentSlot != 1) {
				currentSlot--;
				load(currentSlot);
				// After stepping back, ghosts currentSlot+2 and currentSlot are shown if they
				// exist. For example, going from frame 4 to 3 with saveNo 6 shows Shadow5 and
				// Shadow3.
				if (currentSlot < saveNo) {
					if( shadowObj[currentSlot + 2] != null ){
						shadowObj[currentSlot+2].SetActive(true);
					}
					
				}
				if (shadowObj[currentSlot] != null){
					shadowObj[currentSlot].SetActive(true);
				}

			}
		}
		

		//Next button
		if (GUI.Button( new Rect(Screen.width - 65 * pixels, Screen.height/ 2 - 50 * pixels, 110 * (1/pixels), 110 * pixels),
		                toggle[2] ? next_on : next_off, "label")) {
			// The ghosts are looked up up to shadowObj[saveNo + 2], so frames stop at 97 and Next on
			// the 97th does nothing.
			if(currentSlot == saveNo && saveNo == 97){
				return;
			}
			StartCoroutine(wait (2));
			for (int c = 2; c <= saveNo; c++){
				if (shadowObj[c] != null){
					shadowObj[c].SetActive(false);
				}
				else {
					break;
				}
			}
			// On the last frame Next appends one: with both values at 3, saveNo and currentSlot
			// become 4 and save stores the current pose as frame 4. From frame 2 or 3 of 4, only
			// currentSlot moves, and the next frame is loaded.
			bool added = currentSlot == saveNo;
			if(currentSlot == saveNo){
				saveNo++;
			}
			if(currentSlot <= saveNo){
				currentSlot++;
			}
			if(added){
				save();
			}
			else{
				load (currentSlot);
				if (shadowObj[currentSlot + 2] != null){
					shadowObj[currentSlot+2].SetActive(true);
				}
				
			}
			if (shadowObj[currentSlot] != null){
				shadowObj[currentSlot].SetActive(true);
			}

			// A ghost is cloned only the first time a frame number is reached, so Shadow n copies
			// the figure as it was posed when frame n was added; frame 1 never gets one.
			if (saveNo >= 2 && shadowObj[saveNo] == null){
				
				shadowObj[saveNo] = (GameObject)Instantiate(TheObject, TheObject.transform.position, TheObject.transform.rotation);
				shadowObj[saveNo].name = "Shadow" + saveNo;
				shader2 = Shader.Find("Sprites/Diffuse");
				foreach(Transform child in shadowObj[saveNo].transform){
					// Full_Body_Joint keeps its look. The other direct children get alpha 0.2 and
					// the alpha-blended Sprites/Diffuse shader, so the ghost draws translucent,
					// and reading renderer.material gives the clone its own material copy.
					if(child.name != "Full_Body_Joint"){
						Color c = child.renderer.material.color;
						c.a = 0.2f;
						child.renderer.material.color = c;
						child.renderer.material.shader = shader2;
					
					}
				}
				Transform[] ts = new Transform[50];
				ts = shadowObj[saveNo].GetComponentsInChildren<Transform>();
				// Every transform of the clone goes to the Ignore Raycast layer, so the ghost does
				// not catch raycasts or mouse clicks.
				foreach (Transform t in ts){
					t.gameObject.layer = LayerMask.NameToLayer ("Ignore Raycast");
				}
	        }
		}
		
		// Rewritten on every OnGUI call, so the labels also follow currentSlot while Play runs.
		slotNo.guiText.text = 		"Current Frame:" + currentSlot;
		maxSlot.guiText.text =		"Total Frames:"  + saveNo;
    }
	
	
	public void load(int savePos){
		Debug.Log ("Inside load:" + savePos);
		int i = 0;
		// Positions are matched to handles by index, so the IKobjects order must be the one used
		// at save time. Only positions are restored, and the records hold eight of them, so at
		// most eight handles fit.
		for (int j = 0 ; j < IKobjects.Length ; j ++) {
			GameObject g = IKobjects[j];
			Debug.Log (g.name);
			g.transform.position =  	saveArray[savePos].savePositions[i];
			
			//=============
			// Bipedal IK
			//=============
			if (g.name.Equals ("Lft_Foot_IK")) {
				bipedIK.solvers.leftFoot.IKPosition = 	saveArray[savePos].savePositions[i];
				Debug.Log ("lft foot ik:" + saveArray[savePos].savePositions[i]);
			} else if (g.name.Equals ("Lft_Hand_IK")) {
				bipedIK.solvers.leftHand.IKPosition =  	saveArray[savePos].savePositions[i];
			} else if (g.name.Equals ("Rght_Foot_IK")) {
				bipedIK.solvers.rightFoot.IKPosition =	saveArray[savePos].savePositions[i];
			} else if (g.name.Equals ("Rght_Hand_IK")) {
				bipedIK.solvers.rightHand.IKPosition =	saveArray[savePos].savePositions[i];
			} else if (g.name.Equals ("Hip_IK")) {
				bipedIK.solvers.pelvis.positionConstraint.position = 	saveArray[savePos].savePositions[i];
			} else if (g.name.Equals ("Neck_IK")) {
				bipedIK.solvers.spine.IKPosition =		saveArray[savePos].savePositions[i];
			}
			i++;
		}
	}
	
	public void save(){
		// Called by Next right after a new frame is appended.
		if (currentSlot == saveNo) {
			SaveToTimeline(saveNo);
			currentSlot = saveNo;
			slotNo.guiText.text = 	"Current Frame:" + currentSlot;
			maxSlot.guiText.text =  "Total Frames:"  + saveNo;
		} else {
			SaveToTimeline(currentSlot);
		}
	}
	
	/// <summary>
	/// Copies each handle's world position and rotation into saveArray[savePos] at the handle's
	/// index in IKobjects. The rotation arrays hold six entries, so at most six handles can be
	/// stored. The record's name is set to the current saveNo, not to savePos.
	/// </summary>
	public void SaveToTimeline(int savePos){ //SAVES POSITIONS AND ROTATIONS OF IK TO ARRAY  (save function) 
		int i = 0;
		Debug.Log ("******************");

		// NEW SAVE METHOD TO ACCOMODATE WITH BIPED IK -----------------------------------
		int m = 0;
		foreach (GameObject g in IKobjects) {

			if (m < IKobjects.Length) {
				Debug.Log (g.name);
				saveArray[savePos].savePositions[m] = 		g.transform.position;
				
				if (g.name.Equals ("Lft_Foot_IK")) {
					Debug.Log ("lft foot ik::" + saveArray[savePos].savePositions[m]);
				}
				
				saveArray[savePos].saveRotations[m] = 		g.transform.rotation;
				saveArray[savePos].name = 					saveNo+"";
				m++;
			}
			
		}
	}

	/// <summary>
	/// Writes the same fields as SaveToTimeline, savePositions and saveRotations, and leaves clone1
	/// and clone2 untouched.
	/// </summary>
	public void SaveCloneToTimeline(int savePos){ //SAVES POSITIONS AND ROTATIONS OF IK TO ARRAY  (save function) 
		int i = 0;
		Debug.Log ("******************");
		
		// NEW SAVE METHOD TO ACCOMODATE WITH BIPED IK -----------------------------------
		int m = 0;
		foreach (GameObject g in IKobjects) {
			
			if (m < IKobjects.Length) {
				Debug.Log (g.name);
				saveArray[savePos].savePositions[m] = 		g.transform.position;
				
				if (g.name.Equals ("Lft_Foot_IK")) {
					Debug.Log ("lft foot ik::" + saveArray[savePos].savePositions[m]);
				}
				
				saveArray[savePos].saveRotations[m] = 		g.transform.rotation;
				saveArray[savePos].name = 					saveNo+"";
				m++;
			}
		}
	}

	
	IEnumerator Play(){// Iterate through array to set position (play animation)
		//make all shadow objects inactive 
		for (int j = 2; j <= saveNo; j++){
			if (shadowObj[j] != null){
				shadowObj[j].SetActive(false);
			}
			else {
				break;
			}
		}
		
		// Loads frames 1 to saveNo with 0.074 seconds between them, about 13.5 frames a second,
		// and ends on the last frame. A frame that was never saved holds zero positions and moves
		// every handle to the world origin.
		for (int i = 1; i <= saveNo; i++) {
			currentSlot = i;
			
			load (i);
			
			yield return new WaitForSeconds(.074f);
		}
	}

	/// <summary>
	/// Pose record for one frame, indexed by the handles' order in IKobjects.
	/// </summary>
	public class SaveArray {
		public string name;
		public Vector3[] savePositions = new Vector3[10]; //determines how many IK objects 
		public Vector3[] clone1 = new Vector3[10];
		public Vector3[] clone2 = new Vector3[10];
		public Quaternion[] saveRotations = new Quaternion[10];
		/// <summary>
		/// Fills only index 0 of the ten-entry arrays from the field initializers.
		/// </summary>
		public SaveArray(string n, Vector3 p ,Quaternion r){
			name = n;
			savePositions[0] = p;
			saveRotations[0] = r;
		}
		
		/// <summary>
		/// Replaces the field arrays with zero-filled ones: eight positions, six rotations, and
		/// eight entries each in clone1 and clone2. The rotations are all-zero quaternions, not the
		/// identity.
		/// </summary>
		public SaveArray (){
			name = string.Empty;
			savePositions = new Vector3[]{
									   new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),
									   new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0)
									 
								   };
		saveRotations = new Quaternion[]{  
			               		    new Quaternion(0,0,0,0),new Quaternion(0,0,0,0),new Quaternion(0,0,0,0),new Quaternion(0,0,0,0),
			                        new Quaternion(0,0,0,0),new Quaternion(0,0,0,0)
		                            };
		
		
		clone1 = new Vector3[]{  
			new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),
			new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0)
		};
		
		clone2 = new Vector3[]{  
			new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),
			new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0)
		};
		}
	}
}
