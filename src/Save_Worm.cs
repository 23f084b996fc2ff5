/*
 * Drives a frame-by-frame posing animator for a worm, penguin or robot character, chosen in Start
 * from the sceneNo stored in PlayerPrefs. Each frame is a SaveArray1 entry in saveArray: slot 0
 * holds the starting pose and slots 1..saveNo hold the timeline. SaveToTimeline copies the live
 * rig into a slot, and load copies a slot back onto the rig. Navigation saves the current slot,
 * moves currentSlot, turns the shuttleJog dial and shows translucent onion-skin clones kept in
 * shadowObj. Play coroutines step through the slots every 0.084 s, and OnGUI draws every button
 * and writes all frames to PlayerPrefs under keys built from slot and sceneNo.
 */
using UnityEngine;
using System.Collections;
using RootMotion.FinalIK;

public class Save_Worm : MonoBehaviour 
{
	public int test_var=1;
	private bool isj1;
	/// <summary>
	/// Raised by ScaleTexture when the shrinking snapshot has finished; the next OnGUI pass
	/// destroys the snapshot texture and lowers it again.
	/// </summary>
	private bool dtFlag;
	/// <summary>
	/// True from the moment Flash starts a save until ScaleTexture ends the shrink animation. Every
	/// OnGUI button requires it to be false, and while it is set Update routes Escape into esc
	/// instead of menu, so the menu opens only after the save animation.
	/// </summary>
	private bool isSaving;
	public GameObject[] tutLabels;
	public Texture2D blur;
	public Texture2D saving;
	int isj=0;
	int tempVar;
	public bool jawFlag=false;
	/// <summary>
	/// Upper bound on frames. Start lowers it from 100 to 30 when the device reports 512 MB of
	/// system memory or less, and to 50 at 800 MB or less. NextFrame stops appending once saveNo
	/// reaches it, and LoadScene stops stamping onion skins past it.
	/// </summary>
	int maxFrame= 100;
	/// <summary>
	/// Frame count of the timeline, so saveArray slots 1..saveNo are in use. NextFrame adds one per
	/// appended frame and reset puts it back to 1. PreLoad sets it to the number of clone frames,
	/// and LoadScene and the Load button read it from PlayerPrefs.
	/// </summary>
	public int saveNo;
	/// <summary>
	/// 1-based slot currently posed on the rig and shown by the slotNo labels; save writes the live
	/// pose into this slot.
	/// </summary>
	public int currentSlot;
	Transform[] allChild;
	/// <summary>
	/// When true, moving to another frame first writes the live pose into the current slot and
	/// refreshes the neighbouring onion skin. Each navigation clears it after moving. NextFrame
	/// sets it again when it appends a frame, and reset and resetPose set it as well.
	/// </summary>
	public bool saveFlag=true;
	public bool flag;
	/// <summary>
	/// Set by NextFrame when it appends a frame. ResizeSlot then shows "+" and the slot number on
	/// slotNo1 and clears the flag after 0.58 s; while it is set, OnGUI leaves slotNo1's text
	/// alone.
	/// </summary>
	public bool plusFlag = false;
	Vector3 spineIKpos;
	public GameObject shuttleJog;
	bool menuWait=true;
	
	public GameObject shadow;
	GameObject[] spheres;
	/// <summary>
	/// Shuttle-jog dial angle in degrees: 360 minus a whole number of steps of 360/saveNo, so each
	/// frame gets an equal share of the circle. With saveNo 4 and one step, 360 - 90 = 270.
	/// </summary>
	private float d;
	
	/// <summary>
	/// Once true, the next OnGUI pass draws the loading overlay, frees the snapshot and unused
	/// assets, and loads the Menu scene.
	/// </summary>
	bool menu;
	public GameObject BG;
	public GameObject BP;
	public GameObject hborder;
	public GameObject vborder;
	public GameObject stage;
	public Transform[] allChildren;
	public Transform[] allChildrenTemp;
	public GameObject tHead;
	public GameObject tHip;
	public GameObject tSpine;
	public GameObject GOD;
	public GameObject GOD_Collider;
	GameObject laikPlane;
	public Texture white;
	public GUIStyle home;
	public bool play;
	GameObject[] lights;
	Shader shader2;
	float pixels;
	public LookAtIK laik;
	public LookAtIK laiktemp;
	GameObject[] planes;
	GameObject cl;
	public GameObject[] rots;
	
	Texture2D snapshot;
	GameObject[] objects;
	GameObject TheObject;
	GameObject TheObject1;
	GameObject slotNo;
	GameObject slotNo1;
	Vector3 slot;
	Vector3 slot1;
	GameObject price;
	GameObject maxSlot;
	public Texture tt;
	public Texture temp;
	int count = -1;
	int i=0;
	int k = 0;
	int u=0;
	public float hSliderValue = 1.0F;
	float temps;
	public BipedIK bipedIK;
	public BipedIK bipedIKtemp;
	/// <summary>
	/// Draggable IK handles in a fixed order: savePositions entry n belongs to IKobjects[n]. Entry
	/// 2 is treated as the worm's spine handle, whose SimpleIKSolver is paused during load and
	/// playback.
	/// </summary>
	public GameObject [] IKobjects;
	public GameObject [] tIKobjects;
	/// <summary>
	/// Found once in Start by the Rotatable tag. saveRotations entry n belongs to RotJoints[n], and
	/// the extra entry at RotJoints.Length holds the robot neck offset, so each saveRotations array
	/// needs RotJoints.Length + 1 elements.
	/// </summary>
	public GameObject[] RotJoints;
	int test=0;
	/// <summary>
	/// Translucent onion-skin clones indexed by slot number. The hide loops walk indices
	/// 2..saveNo+1 and skip nulls; 102 entries cover index saveNo+1 when saveNo is 100.
	/// </summary>
	GameObject[] shadowObj = new GameObject[102];
	public GameObject[] player = new GameObject[100];
	/// <summary>
	/// Frame objects taken by PreLoad from the direct children of cl; each child's name is parsed
	/// as the slot it fills.
	/// </summary>
	public GameObject[] clones = new GameObject[102];
	/// <summary>
	/// One SaveArray1 per slot, all 102 created in Start. Slot 0 holds the pose captured at the end
	/// of Start, which load(0) restores for reset and resetPose. SaveToServer and SaveClone write
	/// saveNo into slot 0's total before handing the whole array on.
	/// </summary>
	public SaveArray1[] saveArray=new SaveArray1[102];
	bool drag=false;
	
	Texture2D[] snapshotArray = new Texture2D[20];
	
	Vector3[] positions = new Vector3[50];
	Quaternion[] rotations = new Quaternion[50];
	GameObject[] timeline = new GameObject[20];
	GameObject[] childsG = new GameObject[50];
	public Vector2 scrollPosition = Vector2.zero;
	Vector3[] positionsIK = new Vector3[50];
	Quaternion[] rotationsIK = new Quaternion[50];
	public GameObject vTurn;
	public GameObject vHipIK;
	public GameObject vLFtIK;
	public GameObject vRFtIK;
	public GameObject vLhdIK;
	public GameObject vRHdIK;
	public GameObject vNckIK;
	Vector3 vHipP;
	Vector3 vLFtP;
	Vector3 vRFtP;
	Vector3 vLHdP;
	Vector3 vRHdP;
	Vector3 vNckP;
	Quaternion vHipR;
	Quaternion vLFtR;
	Quaternion vRFtR;
	Quaternion vLHdR;
	Quaternion vRHdR;
	Quaternion vNckR;
	
	public Texture skip;
	public Texture tutorial_on;
	public Texture tutorial_off;
	public Texture BPtutorial_on;
	public Texture BPtutorial_off;
	public Texture video_on;
	public Texture video_off;
	public Texture ever_on;
	public Texture ever_off;
	public Texture PIAP_desat;
	public Texture RIAP_desat;
	public Texture PIAP_on;
	public Texture PIAP_off;
	public Texture RIAP_on;
	public Texture RIAP_off;
	public Texture delete_off;
	public Texture delete_on;
	/// <summary>
	/// Pressed state of the GUI buttons, one fixed index per button: 0 save, 1 previous, 2 next, 3
	/// home, 4 tutorial, 5 video, 6 panel tutorial, 8 reset, 9 delete, 10 penguin purchase, 11
	/// robot purchase, 14 recording. While an entry is true its button draws its "on" rect and
	/// texture; wait(i) holds it for 0.1 s.
	/// </summary>
	bool[] toggle = new bool[15];
	public int sceneNo;
	public GameObject t;
	GameObject flash;
	/// <summary>
	/// Rect of the shrinking snapshot drawn in OnGUI. TakeSnapshot resets it to the full screen at
	/// the origin, and ScaleTexture shrinks it toward the home button.
	/// </summary>
	float width;
	float height;
	float tx;
	float ty;
	/// <summary>
	/// True while OnGUI draws the captured snapshot and calls ScaleTexture on each pass.
	/// </summary>
	bool scale;
	public GameObject[] BPlabels= new GameObject[12];
	
	public AudioClip cameraClick;
	public Texture next_off_retina;
	public Texture prev_off_retina;
	public Texture next_on_retina;
	public Texture prev_on_retina;
	Rect rSkip_off;
	Rect rSkip_on;
	Rect rHome_off;
	Rect rHome_on;
	Rect rSave_off;
	Rect rSave_on;
	Rect rPlay_on;
	Rect rPlay_off;
	Rect rReset_off;
	Rect rReset_on;
	Rect rNext_off;
	Rect rNext_on;
	Rect rPIAP_off;
	Rect rPIAP_on;
	Rect rTutorial_off;
	Rect rTutorial_on;
	Rect rBPTutorial_off;
	Rect rBPTutorial_on;
	Rect rVideo_off;
	Rect rVideo_on;
	Rect rEver_off;
	Rect rEver_on;
	
	Rect rRIAP_off;
	Rect rRIAP_on;
	Rect rPrev_off;
	Rect rPrev_on;
	Rect rButton_panel;
	Rect rButton_panel1;
	Rect rDelete_off;
	Rect rDelete_on;
	
	Vector3 nextWorld;
	Vector3 resetWorld;
	Vector3 prevWorld;
	Vector3 playWorld;
	Vector3 tutorialWorld;
	Vector3 nwt;
	
	public Texture reset_on_retina;
	public Texture reset_off_retina;
	public Texture play_on_retina;
	public Texture play_off_retina;
	public Texture save_on_retina;
	public Texture save_off_retina;
	public Texture home_on_retina;
	public Texture home_off_retina;
	public Texture2D bbg;
	public Texture2D loading;
	public GameObject testSound;
	public AudioClip jawTest;
	public float jawAngle;
	public bool isPenguin;
	public bool isRobo;
	public bool isWorm;
	
	public bool isSaveSlot;
	public bool isPreLoaded;
	public GameObject Reset;
	public GameObject ResetPose;
	
	/// <summary>
	/// True while the MoveHand_2 tutorial runs. OnGUI then hides the top-row buttons, ignores
	/// presses on the rest and draws a skip button over the home rect.
	/// </summary>
	bool tutorial;
	public Material glow;
	
	GameObject no;
	GameObject noSkin;
	GameObject hand;
	
	public GameObject IAP;
	GameObject PIAP;
	GameObject RIAP;
	
	float tlerp;
	
	Vector3 rescale;
	Vector3 extent;
	
	public Camera BGcam;
	public Camera GODcam;
	public Camera IAPCam;
	
	Vector3 bpStartPt;
	
	
	public GameObject spheretest;
	/// <summary>
	/// True during the TakeSnapshot capture; OnGUI leaves out the top-row buttons for that frame,
	/// so they are not in the grabbed pixels.
	/// </summary>
	bool snap = false;
	Texture2D texture;
	
	
	Transform[] childPlayer;
	Transform[] childPlayer1;
	Transform[] childShadow;
	
	
	GameObject colliderPlane;
	/// <summary>
	/// Recomputed every Update. It is true while the Reset or ResetPose sprite, the purchase panel,
	/// the video, the tutorial sprite or a gesture prompt is open. Most OnGUI buttons then close
	/// the overlays through hideSprites instead of doing their own action.
	/// </summary>
	bool spriteFlag;
	
	GameObject VP;
	bool video;
	GameObject dummy;
	GameObject VideoCamera;
	
	GameObject tutorial_bt;
	GameObject BPtutorial_bt;
	
	GameObject duplicate;
	Transform shadowHip1;
	/// <summary>
	/// While this is true, OnGUI draws nothing but the failure and not-supported notices; recPlay
	/// clears it.
	/// </summary>
	bool isRecording = false;
	/// <summary>
	/// Recording state fed by the Everyplay callbacks. Update consumes isRecordingFinished once to
	/// replay the clip.
	/// </summary>
	bool isRecord = false;	
	bool isPaused = false;	
	bool isRecordingFinished = false;
	private GameObject warn;
	GameObject PG;
	/// <summary>
	/// The four gesture prompts, each stored at the index given by its object name, so ch from
	/// genPG picks one by number.
	/// </summary>
	GameObject[] PGs = new GameObject[4];
	/// <summary>
	/// True while a gesture prompt waits; Update then tracks two-finger touches and verifyPG checks
	/// the swipe.
	/// </summary>
	bool PGflag;
	Vector3 startPosition;
	Vector3 finishPosition;
	bool isFinished = false;
	bool PGcleared=false;
	int ch;
	/// <summary>
	/// Decides what a cleared gesture prompt leads to: verifyPG starts Playrec only when this is 1.
	/// The purchase buttons set it to 4, and closePG and the recording button set it back to 0.
	/// </summary>
	public int callNo=0;
	bool penguinPurchased;
	bool roboPurchased;
	public bool failed=false;
	
	public Texture tf;
	bool ENSflag;
	public Texture ENS;
	/// <summary>
	/// Number of times the tutorial has started, kept in PlayerPrefs under "tc". Start runs
	/// MoveHand_2 only in scene 1 while the count is 4 or less, so the tutorial starts by itself at
	/// most five times.
	/// </summary>
	private int tc;
	/// <summary>
	/// Escape pressed during a save; ScaleTexture turns it into menu once the snapshot animation
	/// ends.
	/// </summary>
	bool esc;
	// Use this for initialization
	void Start () 
	{
		// Start caches scene objects, reads the scene number and purchases from PlayerPrefs, fits
		// sprites and GUI rects to the screen and builds the onion-skin template. It then starts
		// PreLoad or LoadScene when there are frames to restore. Objects are found by tag or name,
		// and Unity's find calls skip inactive objects, so the order of the SetActive calls here
		// matters.
		callNo = 0;
		
		// Starting positions and rotations of the six robot IK handles, put back by resetIkHandels
		// before the robot purchase preview.
		vHipP = vHipIK.transform.position;
		vNckP = vNckIK.transform.position;
		vLFtP = vLFtIK.transform.position;
		vRFtP = vRFtIK.transform.position;
		vLHdP = vLhdIK.transform.position;
		vRHdP = vRHdIK.transform.position;

		vHipR = vHipIK.transform.rotation;
		vNckR = vNckIK.transform.rotation;
		vLFtR = vLFtIK.transform.rotation;
		vRFtR = vRFtIK.transform.rotation;
		vLHdR = vLhdIK.transform.rotation;
		vRHdR = vRHdIK.transform.rotation;
		jawFlag= false;
		failed = false;
		
		PG = GameObject.FindGameObjectWithTag("PG");
		
		// PG's first four children are named "0" to "3", and parsing each name places the prompt
		// at its own index whatever its order in the hierarchy. A child without a numeric name
		// makes int.Parse throw a FormatException.
		for(int i = 0; i<4; i++)
		{
			PGs[int.Parse(PG.transform.GetChild(i).name)]= PG.transform.GetChild(i).gameObject;
		}
		
		
		
		
		// These handlers set the recording flags that Update reads. OnDestroy removes them so the
		// static events do not keep calling into a destroyed behaviour.
		Everyplay.RecordingStarted += RecordingStarted;
		Everyplay.RecordingStopped += RecordingStopped;
		
		
		
		// Sprites/Diffuse is the shader given, together with 0.17 alpha, to the materials of the
		// template and of every onion-skin clone.
		shader2 = Shader.Find("Sprites/Diffuse");
		lights = GameObject.FindGameObjectsWithTag("light");
		
		// The purchase panel's parent is switched on only long enough to find the IAP, price, PIAP
		// and RIAP objects, because tag and name lookups do not see inactive objects. It is hidden
		// again right after.
		IAP.transform.parent.gameObject.SetActive(true);
		IAP = GameObject.FindGameObjectWithTag("IAP");
		price = GameObject.Find("price");
		PIAP = GameObject.FindGameObjectWithTag("PIAP");
		RIAP = GameObject.FindGameObjectWithTag("RIAP");
		flag = false;
		saveFlag=true;
		IAP.transform.parent.gameObject.SetActive(false);
		
		
		hand = GameObject.FindGameObjectWithTag("hand");
		shuttleJog = GameObject.FindGameObjectWithTag("sj");
		no = GameObject.FindGameObjectWithTag("text");
		bipedIK = GameObject.FindWithTag("Player").GetComponent<BipedIK>();
		laik = GameObject.FindWithTag("Player").GetComponent<LookAtIK>();
		laikPlane = GameObject.Find("LookAt_IK");
		
		spheres = GameObject.FindGameObjectsWithTag("sphere");
		play = false;
		
		// The player is found and its full hierarchy cached in allChild for the layer switches
		// during playback. It is then kept inactive until the lookups and setup that follow are
		// done.
		TheObject = GameObject.FindWithTag("Player");
		allChild = TheObject.GetComponentsInChildren<Transform>();
		TheObject.SetActive(false);
		
		slotNo = GameObject.FindGameObjectWithTag("slotNo");
		slotNo1 = GameObject.FindGameObjectWithTag("slotNo1");
		maxSlot = GameObject.FindGameObjectWithTag("maxSlot");
		
		flash = GameObject.FindGameObjectWithTag("flash");
		flash.SetActive(false);
		BG = GameObject.FindGameObjectWithTag("BG");
		BP = GameObject.FindGameObjectWithTag("BP");
		
		stage = GameObject.FindGameObjectWithTag("stage");
		colliderPlane = GameObject.Find("colliderPlane");
		VP = GameObject.FindGameObjectWithTag("video");
		
		Reset = GameObject.Find("Reset");
		
		ResetPose = GameObject.Find("ResetPose");
		shadow = GameObject.Find("Shadow");
		GOD = GameObject.FindGameObjectWithTag("GOD_Control");
		GOD_Collider = GameObject.Find("GOD_Collider");
		
		dummy = GameObject.Find("dummy");
		VideoCamera = GameObject.FindGameObjectWithTag("VideoCamera");
		
		tutorial_bt = GameObject.Find("tutorial");
		BPtutorial_bt = GameObject.Find("BPtutorial");
		
		// On first run the scene number defaults to 1 and is written back, so later loads find it.
		if(!PlayerPrefs.HasKey("sceneNo"))
		{
			PlayerPrefs.SetInt("sceneNo",1);
			sceneNo = 1;
		}
		else
		{
			sceneNo = PlayerPrefs.GetInt("sceneNo");
		}
		// With 512 MB or less the "clone1" frame source is kept and "clone" destroyed, otherwise
		// the reverse; cl is the source PreLoad reads.
		if(SystemInfo.systemMemorySize<=512)
		{
			cl = GameObject.FindGameObjectWithTag("clone1");
			Destroy(GameObject.FindGameObjectWithTag("clone"));
			maxFrame = 30;
		}
		else 
		{
			cl = GameObject.FindGameObjectWithTag("clone");
			Destroy(GameObject.FindGameObjectWithTag("clone1"));
		}
		
		// Glow material that the tutorial swaps onto a plane while it drags it, then swaps back.
		glow=(Material)Resources.Load("glow");
		saveNo=1;
		currentSlot=1;
		
		count = -1;
		pixels = (float)Screen.height/(float)Screen.width;
		
		hSliderValue = 1.0F;
		scale = false;
		
		Color tempColor = slotNo1.renderer.material.color;
		tempColor.a = 0.54f;//forDragging
		slotNo1.renderer.material.color = tempColor;
		
		i=0;
		drag = false;
		u=0;
		k=0;
		test=0;
		
		//assigning given save array to sample saveArray
		for(int l=0;l<102;l++)
		{
			// Every one of the 102 slots gets its own SaveArray1 before anything is saved, so
			// SaveToTimeline(0) and every later save can index straight into the array.
			saveArray[l] = new SaveArray1();
		}
		
		
		//Do initialization
		if(sceneNo==1||sceneNo==5||sceneNo==9)
		{
			// Character choice by scene number: 1, 5 and 9 are the worm, 2, 6 and 10 the robot,
			// and 4, 8 and 12 the penguin. Scenes 3, 7 and 11 set none of these flags here. Later
			// checks treat 1, 2 and 4 as fresh scenes, 5, 6 and 8 as preloaded scenes and 9, 10
			// and 12 as saved-slot scenes.
			isPenguin=false;
			isWorm = true;
		}
		if(sceneNo==4||sceneNo==8||sceneNo==12)
		{
			isPenguin=true;
		}
		if(sceneNo==2||sceneNo==6||sceneNo==10)
		{
			isRobo=true;
		}
		
		no.GetComponent<TextMesh>().text = " ";
		
		
		// The touch spheres are drawn at 0.25 alpha.
		foreach(GameObject sphere in spheres)
		{
			Color tempColor1 = sphere.renderer.material.color;
			tempColor1.a=0.25f;
			sphere.renderer.material.color = tempColor1;
		}
		
		
		TheObject.SetActive(true);
		
		// Looked up only after the player is active again, since FindGameObjectsWithTag returns
		// active objects only. load and SaveToTimeline index saveRotations in the order of this
		// array.
		RotJoints = GameObject.FindGameObjectsWithTag("Rotatable");
		
		
		
		planes = GameObject.FindGameObjectsWithTag("plane");
		//loading planes
		
		
		TheObject1 = GameObject.Find("Hip_Joint");
		// Lights and drag planes are switched off around the Instantiate call and back on after
		// it, the same sequence manageOnionSkin uses for every onion-skin clone.
		lights[0].SetActive(false);
		lights[1].SetActive(false);
		//Duplicating penguin object
		EnablePlanes(false);
		
		// childPlayer is the hierarchy SaveToTimeline reads, and allChildren is the one load
		// writes for the worm. Both are matched by index into tsavePositions and tsaveRotations,
		// so they must list transforms in the same order.
		childPlayer = TheObject1.GetComponentsInChildren<Transform>();
		allChildren = tHip.GetComponentsInChildren<Transform>();
		
		no.GetComponent<TextMesh>().text = " ";
		
		
		
		// The frame-number label "no" is kept at 0.18 alpha. manageOnionSkin writes a number into
		// it just before cloning, so each clone carries its own label.
		tempColor = no.renderer.material.color;
		tempColor.a=0.18f;
		no.renderer.material.color = tempColor;
		
		
		
		// Template copy of the player that PreLoad and LoadScene use to stamp out onion skins. Its
		// IK components are disabled so it keeps whatever pose is copied onto it. It is destroyed
		// straight away when the scene has nothing to restore.
		duplicate = (GameObject)Instantiate(TheObject,TheObject.transform.position,TheObject.transform.rotation);
		lights[0].SetActive(true);
		lights[1].SetActive(true);
		EnablePlanes(true);
		if(isRobo)
		{
			duplicate.GetComponent<BipedIK>().enabled=false;
		}
		else if(isWorm)
		{
			duplicate.transform.FindChild("Hip_Joint").transform.FindChild("Spine_IK").gameObject.GetComponent<SimpleIKSolver>().enabled=false;
		}
		duplicate.GetComponent<LookAtIK>().enabled=false;
		// LoadScene tells the template's text label apart from the player's by this root name.
		duplicate.tag = "duplicate";
		duplicate.name = "duplicate";
		// Only direct children other than Hip_Joint get translucent materials, at 0.17 alpha with
		// the sprite shader.
		foreach(Transform child in duplicate.transform)
		{
			if(child.name!="Hip_Joint")
			{
				for(int matIndex=0;matIndex<child.renderer.materials.Length;matIndex++)
				{
					Color temp = child.renderer.materials[matIndex].color;
					temp.a=0.17f;
					child.renderer.materials[matIndex].color = temp;
					child.renderer.materials[matIndex].shader = shader2;
				}
			}
		}
		Transform[] duplicateChildren = new Transform[50];
		duplicateChildren = duplicate.GetComponentsInChildren<Transform>();
		
		// Every transform of the template goes to the Ignore Raycast layer, which physics raycasts
		// skip by default, so touches reach the live rig instead.
		foreach(Transform child in duplicateChildren)
		{
			child.gameObject.layer=LayerMask.NameToLayer("Ignore Raycast");
		}
		
		for(int c=0;c<15;c++)
		{
			toggle[c]=false;
		}
		
		// Slot 0 keeps the pose the character has after setup; load(0) brings it back for reset
		// and resetPose.
		SaveToTimeline(0);
		
		
		// Original label scales, restored by ResizeSlot after its 1.5× pulse.
		slot = slotNo.transform.localScale;
		slot1 = slotNo1.transform.localScale;
		
		
		slotNo.transform.position = new Vector3(shuttleJog.transform.position.x,shuttleJog.transform.position.y,-9.5f);
		
		
		width = Screen.width;
		height = Screen.height;
		
		tx = ty = 0;
		// With saveNo 1 the dial step is the full 360 degrees.
		d = 360f/saveNo;
		
		// The background is stretched to fill BGcam's view. extent is the world point of the
		// top-right screen corner, so 2 × extent.x is the visible width when the camera is centred
		// on x = 0. With extent.x 8.9 and a sprite 10 units wide, the x scale becomes 1.78.
		extent = BGcam.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0f));
		rescale.z = 1;
		rescale.x = 2*extent.x/BG.GetComponent<SpriteRenderer>().renderer.bounds.size.x;
		rescale.y = 2*extent.y/BG.GetComponent<SpriteRenderer>().renderer.bounds.size.y;
		BG.transform.localScale = rescale;
		// The touch-blocking collider plane is made twice the background's size on both axes.
		colliderPlane.GetComponent<BoxCollider>().size = new Vector3(BG.renderer.bounds.size.x*2, 0.2f, BG.renderer.bounds.size.y*2);
		
		rescale = Vector3.one;
		extent = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0f));
		rescale.z = 1;
		
		// The button panel sprite is scaled to 1.5 × extent.x, three quarters of the visible width
		// under the same centring, and keeps its height.
		rescale.x = 1.5f*extent.x/BP.GetComponent<SpriteRenderer>().renderer.bounds.size.x;
		rescale.y = 1;
		BP.transform.localScale = rescale;
		
		extent = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0f));
		rescale.z = 1;
		// The stage spans the full visible width and is stretched to 1.25 in y.
		rescale.x = 2* extent.x/stage.renderer.bounds.size.x;
		rescale.y = 1.25f;
		stage.transform.localScale = rescale;
		
		//tutorial button
		rescale.x = 1.4f*extent.x/tutorial_bt.renderer.bounds.size.x;
		// The tutorial sprite's width factor depends on the aspect ratio: 1.4 by default, 1.22
		// near 16:10 and 1.11 near 16:9 (tolerance 0.08). Its height follows the width, so it
		// keeps its proportions.
		if(Mathf.Abs(((float)Screen.width/(float)Screen.height)-1.6f)<0.05)//1280x800res comparison
		{
			rescale.x = 1.22f*extent.x/tutorial_bt.renderer.bounds.size.x;
		}
		else if(Mathf.Abs(((float)Screen.width/(float)Screen.height)-1.7777778f)<0.08)
		{
			rescale.x = 1.11f*extent.x/tutorial_bt.renderer.bounds.size.x;
		}
		rescale.y = rescale.x;
		rescale.z = tutorial_bt.transform.localScale.z;
		tutorial_bt.transform.localScale = rescale;
		Debug.Log(""+extent.y);
		Debug.Log(""+tutorial_bt.renderer.bounds.max.y);
		// Shrinks the sprite in steps of 0.055 until its top edge is below the top of the view.
		while(extent.y<=tutorial_bt.renderer.bounds.max.y)
		{
			Debug.Log("rescaling");
			rescale.x -= 0.055f;
			rescale.y = rescale.x;
			rescale.z = tutorial_bt.transform.localScale.z;
			tutorial_bt.transform.localScale = rescale;
		}
		
		bpStartPt = BP.GetComponent<SpriteRenderer>().renderer.bounds.min;
		// Robot scenes run without the stage.
		if(isRobo)
		{
			stage.SetActive(false);
		}
		
		rescale.z = 1;
		rescale.x = 0.8f*extent.x/IAP.GetComponent<SpriteRenderer>().renderer.bounds.size.x;
		rescale.x = 0.72f*extent.x/IAP.GetComponent<SpriteRenderer>().renderer.bounds.size.x;
		// The purchase panel is sized by aspect ratio the same way: 0.72 by default, 0.7 near
		// 16:10 and 0.57 near 16:9. It is placed at y = 0.2 × extent.y and shrunk in 0.055 steps
		// until its top fits.
		if(Mathf.Abs(((float)Screen.width/(float)Screen.height)-1.6f)<0.05)//1280x800res comparison
		{
			rescale.x = 0.7f*extent.x/IAP.GetComponent<SpriteRenderer>().renderer.bounds.size.x;
		}
		else if(Mathf.Abs(((float)Screen.width/(float)Screen.height)-1.7777778f)<0.09)
		{
			rescale.x = 0.57f*extent.x/IAP.GetComponent<SpriteRenderer>().renderer.bounds.size.x;
		}
		rescale.y = rescale.x;
		IAP.transform.localScale = rescale;
		IAP.transform.position = new Vector3(0f, 0.2f * extent.y, 0f);
		while(extent.y<=IAP.renderer.bounds.max.y)
		{
			Debug.Log("rescaling");
			rescale.x -= 0.055f;
			rescale.y = rescale.x;
			IAP.transform.localScale = rescale;
			IAP.transform.position = new Vector3(0f, 0.2f * extent.y, 0f);
		}
		// The price label shows "BUY" when no usable price is stored (empty, "0" or "0.0");
		// otherwise it shows the stored text as it is.
		string pp = PlayerPrefs.GetString("penguin_price");
		Debug.Log(pp);
		if(pp.Equals("0")||pp.Equals(string.Empty)||pp.Equals("0.0"))
		{
			price.GetComponent<TextMesh>().text = "BUY";
		}
		else
		{
			price.GetComponent<TextMesh>().text = pp; 
		}
		
		// Saved-slot scenes 9, 10 and 12 rebuild their frames from PlayerPrefs in LoadScene, and
		// preloaded scenes 5, 6 and 8 read theirs from the clone object in PreLoad. Both
		// coroutines run up to their first yield inside this call, so they use the template before
		// the check below can destroy it.
		if(sceneNo==9||sceneNo==12||sceneNo==10)
		{
			isSaveSlot =true;
		}if(sceneNo==5||sceneNo==8||sceneNo==6)
		{
			isPreLoaded=true;
			StartCoroutine(PreLoad());
		}
		if(isSaveSlot==true)
		{
			isSaveSlot=true;
			StartCoroutine(LoadScene());
		}
		
		
		
		// Fresh scenes build onion skins straight from the live player, so the template is not
		// needed.
		if(!isPreLoaded&&!isSaveSlot)
		{
			Destroy(duplicate);
		}
		
		// BPtutorial_bt becomes the parent of the first button label; this is the object the
		// panel-tutorial button shows and hides.
		BPtutorial_bt = BPlabels[0].transform.parent.gameObject;
		spriteFlag = false;
		// The overlays start hidden. Update's spriteFlag treats any of them being active as an
		// open overlay.
		VideoCamera.SetActive(false);
		dummy.SetActive(false);
		if(isRobo)
		{
			stage.SetActive(false);
		}
		Reset.SetActive(false);
		ResetPose.SetActive(false);
		colliderPlane.SetActive(false);
		tutorial_bt.SetActive(false);
		
		// GUI rects are fractions of the screen, measured from GUI's top-left origin. Each "on"
		// rect is its "off" rect grown by about 1.2 and shifted up-left by a tenth of its size, so
		// a pressed button draws larger around the same spot. For example, on 1280 × 800 tutorial
		// off is 51 × 56 at (1216, 6) and on is about 62 × 67 at (1211, 0).
		float w = Screen.width; float h = Screen.height;
		rTutorial_off = new Rect(Screen.width*0.95f, Screen.height*0.007f, w*0.04f, h*0.07f);
		rTutorial_on = new Rect(rTutorial_off.x-rTutorial_off.width*0.1f, rTutorial_off.y-rTutorial_off.height*0.1f, rTutorial_off.width*1.22f, rTutorial_off.height*1.2f);
		nwt = new Vector3(rTutorial_on.x-rTutorial_on.width*0.05f, Screen.height-rBPTutorial_on.y, 0f);
		tutorialWorld = Camera.main.ScreenToWorldPoint(nwt);
		
		// The video and recording buttons sit to the left of the tutorial button, each 1.2 widths
		// further left and the same size.
		rVideo_off = new Rect(rTutorial_off.x - rTutorial_off.width*1.2f,rTutorial_off.y,rTutorial_off.width,rTutorial_off.height);
		rVideo_on = new Rect(rVideo_off.x-rVideo_off.width*0.1f, rVideo_off.y-rVideo_off.height*0.1f, rVideo_off.width*1.22f, rVideo_off.height*1.2f);
		
		rEver_off = new Rect(rVideo_off.x - rVideo_off.width*1.2f,rVideo_off.y,rVideo_off.width,rVideo_off.height);
		rEver_on = new Rect(rEver_off.x-rEver_off.width*0.1f, rEver_off.y-rEver_off.height*0.1f, rEver_off.width*1.22f, rEver_off.height*1.2f);
		
		// The home button sits at the top-left corner, 8% of the width by 12% of the height.
		rHome_off = new Rect(Screen.width*0.01f,Screen.height*0.009f, Screen.width*0.08f, Screen.height*0.12f);
		rHome_on = new Rect(rHome_off.x-rHome_off.width*0.1f, rHome_off.y-rHome_off.height*0.1f, rHome_off.width*1.22f, rHome_off.height*1.2f);
		
		rSkip_off = new Rect(Screen.width*0.41f,Screen.height*0.009f, w*0.08f, h*0.12f);
		rSkip_on = new Rect(rSkip_off.x-rSkip_off.width*0.1f, rSkip_off.y-rSkip_off.height*0.1f, rSkip_off.width*1.22f, rSkip_off.height*1.2f);
		
		
		// The bottom panel covers the lowest fifth of the screen, starting at 13% of the width and
		// spanning 75% of it. Save, reset and play are chained left to right with gaps of 2.4% of
		// the panel width. Delete is anchored near the right edge, and the two purchase buttons
		// chain leftward from it.
		rButton_panel1 = new Rect(Screen.width*0.13f, Screen.height*0.8f, w*0.75f,h*0.2f);
		rBPTutorial_off = new Rect(rButton_panel1.xMax - 0.05f * rButton_panel1.width, rButton_panel1.y + 0.22f * rButton_panel1.height, Screen.width * 0.03f, Screen.height * 0.05f);
		rBPTutorial_on = new Rect(rBPTutorial_off.x-rBPTutorial_off.width*0.1f, rBPTutorial_off.y-rBPTutorial_off.height*0.1f, rBPTutorial_off.width*1.22f, rBPTutorial_off.height*1.2f);
		
		rSave_off = new Rect(rButton_panel1.x + rButton_panel1.width * 0.039f, rButton_panel1.y + rButton_panel1.height * 0.29f, rButton_panel1.width * 0.0925f, rButton_panel1.height * 0.75f);
		rSave_on = new Rect(rSave_off.x-rSave_off.width*0.11f, rSave_off.y-rSave_off.height*0.1f, rSave_off.width*1.2f, rSave_off.height*1.18f);
		
		// Labels 1 to 7 share a scale derived from the save button's size converted to world
		// units. They are faded to 0.55 alpha, or 0.75 for the penguin, and a label's first child
		// gets the same colour.
		extent = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2+rSave_off.width,rSave_off.height+Screen.height/2,0f));
		rescale.x = 0.8f*extent.x/BPlabels[6].renderer.bounds.size.x;
		for(int c=1;c<8;c++)
		{
			if(c!=14)
			{
				rescale.z=rescale.y=rescale.x;
				BPlabels[c].transform.localScale = rescale;
				Color temp = BPlabels[c].renderer.material.color;
				temp.a=0.55f;
				if(isPenguin)
				{
					temp.a=0.75f;
				}
				BPlabels[c].renderer.material.color = temp;
				if((BPlabels[c].transform.childCount)>0)
				{
					BPlabels[c].transform.GetChild(0).gameObject.renderer.material.color = temp;
				}
			}
		}
		// Labels 9 to 11, under the top-row buttons, use a scale taken from the recording button's
		// size.
		extent = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2+rEver_off.width,rEver_off.height+Screen.height/2,0f));
		rescale.x = 0.75f*extent.x/BPlabels[10].renderer.bounds.size.x;
		for(int c=9;c<12;c++)
		{
			if(c!=14)
			{
				rescale.z=rescale.y=rescale.x;
				BPlabels[c].transform.localScale = rescale;
				Color temp = BPlabels[c].renderer.material.color;
				temp.a=0.55f;
				if(isPenguin)
				{
					temp.a=0.75f;
				}
				BPlabels[c].renderer.material.color = temp;
			}
		}
		// Each label is placed just below or above its button. GUI y grows downward while
		// ScreenToWorldPoint expects y growing upward, hence Screen.height minus the GUI y; z 10
		// is the distance from the camera.
		nwt = new Vector3(rEver_off.x+rEver_off.width/2f,Screen.height-(rEver_off.yMax+Screen.height*0.01f), 10f);
		BPlabels[9].transform.position = Camera.main.ScreenToWorldPoint(nwt);
		nwt = new Vector3(rVideo_off.x+rVideo_off.width/2f,Screen.height-(rVideo_off.yMax+Screen.height*0.01f), 10f);
		BPlabels[10].transform.position = Camera.main.ScreenToWorldPoint(nwt);
		nwt = new Vector3(rTutorial_off.x+rTutorial_off.width/2f,Screen.height-(rTutorial_off.yMax+Screen.height*0.01f), 10f);
		BPlabels[11].transform.position = Camera.main.ScreenToWorldPoint(nwt);
		nwt = new Vector3(rSave_off.x+rSave_off.width/2f,Screen.height-(rSave_off.y-Screen.height*0.02f), 10f);
		BPlabels[1].transform.position = Camera.main.ScreenToWorldPoint(nwt);
		// Reset copies the save button's size one gap to its right, and play repeats the step.
		rReset_off = new Rect(rSave_off.xMax + rButton_panel1.width * 0.024f,rSave_off.y,rSave_off.width,rSave_off.height);
		rReset_on = new Rect(rReset_off.x - rReset_off.width*0.1f, rReset_off.y-rReset_off.height*0.1f, rReset_off.width*1.25f, rReset_off.height*1.2f);
		nwt = new Vector3(rReset_off.x+rSave_off.width/2f,Screen.height-(rSave_off.y-Screen.height*0.02f), 10f);
		BPlabels[2].transform.position = Camera.main.ScreenToWorldPoint(nwt);
		rPlay_off = new Rect(rReset_off.xMax + rButton_panel1.width * 0.024f,rReset_off.y,rReset_off.width,rReset_off.height);
		rPlay_on = new Rect(rPlay_off.x-rPlay_off.width*0.1f, rPlay_off.y-rPlay_off.height*0.1f, rPlay_off.width*1.2f, rPlay_off.height*1.18f);
		nwt = new Vector3(rPlay_off.x+rSave_off.width/2f,Screen.height-(rSave_off.y-Screen.height*0.02f), 10f);
		BPlabels[3].transform.position = Camera.main.ScreenToWorldPoint(nwt);
		
		// Delete is 5% larger than play and pinned 5.9% of the panel width in from the panel's
		// right edge.
		rDelete_off = new Rect(rButton_panel1.xMax - rButton_panel1.width * 0.059f - rPlay_off.width,rPlay_off.y*0.995f,rPlay_off.width*1.05f,rPlay_off.height*1.05f);
		rDelete_on = new Rect(rDelete_off.x - rDelete_off.width*0.1f, rDelete_off.y-rDelete_off.height*0.1f, rDelete_off.width*1.25f, rDelete_off.height*1.2f);
		nwt = new Vector3(rDelete_off.x+rSave_off.width/2f,Screen.height-(rSave_off.y-Screen.height*0.02f), 10f);
		BPlabels[7].transform.position = Camera.main.ScreenToWorldPoint(nwt);
		
		// The penguin and robot purchase buttons step leftward from delete with gaps of 3.5% of
		// the panel width.
		rPIAP_off = new Rect(rDelete_off.x - rButton_panel1.width * 0.035f - rDelete_off.width,rDelete_off.y,rDelete_off.width,rDelete_off.height);
		rPIAP_on = new Rect(rPIAP_off.x - rPIAP_off.width*0.1f, rPIAP_off.y-rPIAP_off.height*0.1f, rPIAP_off.width*1.25f, rPIAP_off.height*1.2f);
		nwt = new Vector3(rPIAP_off.x+rSave_off.width/2f,Screen.height-(rSave_off.y-Screen.height*0.02f), 10f);
		BPlabels[6].transform.position = Camera.main.ScreenToWorldPoint(nwt);
		
		rRIAP_off = new Rect(rPIAP_off.x - rButton_panel1.width * 0.035f - rDelete_off.width,rPIAP_off.y,rPIAP_off.width,rPIAP_off.height);
		rRIAP_on = new Rect(rRIAP_off.x - rRIAP_off.width*0.1f, rRIAP_off.y-rRIAP_off.height*0.1f, rRIAP_off.width*1.25f, rRIAP_off.height*1.2f);
		nwt = new Vector3(rRIAP_off.x+rSave_off.width/2f,Screen.height-(rSave_off.y-Screen.height*0.02f), 10f);
		BPlabels[5].transform.position = Camera.main.ScreenToWorldPoint(nwt);
		
		// World positions of the reset and play buttons, used as targets for the tutorial hand.
		nwt = new Vector3(rReset_on.x - reset_on_retina.width*0.05f,Screen.height-rReset_on.y*0.99f,0f);
		resetWorld = Camera.main.ScreenToWorldPoint(nwt);
		nwt = new Vector3(rPlay_on.x,Screen.height-rPlay_on.y,0f);
		playWorld = Camera.main.ScreenToWorldPoint(nwt);
		
		// Next and previous use the opposite pressed style: the "on" rect is 85% × 82% of the
		// "off" rect and inset by a tenth, so a pressed arrow shrinks.
		rNext_off = new Rect(Screen.width*0.88f,Screen.height*0.85f,Screen.width*0.11f, Screen.height*0.14f);
		rNext_on = new Rect(rNext_off.x+rNext_off.width*0.1f,rNext_off.y+rNext_off.height*0.1f,rNext_off.width*0.85f,rNext_off.height*0.82f);
		
		// Labels 0 and 8 for the arrows share one scale and 0.5 alpha, applied to each label and
		// its first child. nextWorld and prevWorld are the arrows' world positions, used by the
		// tutorial hand.
		extent = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2+rNext_off.width,rNext_off.height+Screen.height/2,0f));
		rescale.x = 0.87f*extent.x/BPlabels[0].renderer.bounds.size.x;
		rescale.z=rescale.y=rescale.x;
		BPlabels[0].transform.localScale = rescale;
		BPlabels[8].transform.localScale = rescale;
		Color tempx = BPlabels[0].renderer.material.color;
		tempx.a=0.5f;
		BPlabels[0].renderer.material.color = tempx;
		BPlabels[0].transform.GetChild(0).gameObject.renderer.material.color = tempx;
		BPlabels[8].renderer.material.color = tempx;
		BPlabels[8].transform.GetChild(0).gameObject.renderer.material.color = tempx;
		nwt = new Vector3(rNext_off.x+rNext_off.width/2f,Screen.height-(rNext_off.y-Screen.height*0.02f), 10f);
		BPlabels[0].transform.position = Camera.main.ScreenToWorldPoint(nwt);
		nwt = new Vector3(rNext_on.x,Screen.height-rNext_on.y,0f);
		nextWorld = Camera.main.ScreenToWorldPoint(nwt);
		
		rPrev_off = new Rect(Screen.width*0.01f,Screen.height*0.85f,rNext_off.width, rNext_off.height);
		rPrev_on = new Rect(rPrev_off.x+rPrev_off.width*0.1f,rPrev_off.y+rPrev_off.height*0.1f,rPrev_off.width*0.85f,rPrev_off.height*0.82f);
		nwt = new Vector3(rPrev_off.x+rNext_off.width/2f,Screen.height-(rNext_off.y-Screen.height*0.02f), 10f);
		BPlabels[8].transform.position = Camera.main.ScreenToWorldPoint(nwt);
		nwt = new Vector3(rPrev_on.x,Screen.height-rPrev_on.y+rPrev_on.height,0f);
		prevWorld = Camera.main.ScreenToWorldPoint(nwt);
		
		// Label 4 is lifted 0.45 world units.
		Vector3 temp1 = BPlabels[4].transform.position;
		temp1.y = temp1.y+0.45f;
		BPlabels[4].transform.position = temp1;
		
		// The panel tutorial starts hidden, and menuLoad lets OnGUI draw only after 0.2 s.
		BPtutorial_bt.SetActive(false);
		StartCoroutine(menuLoad());
		tc = PlayerPrefs.HasKey("tc")?PlayerPrefs.GetInt("tc"):0;
		
		
		// Started by name so stop_MoveHand can end it with StopCoroutine("MoveHand_2"), which only
		// stops coroutines that were started with a string.
		if(sceneNo==1 && tc<=4)
		{
			StartCoroutine("MoveHand_2");
		}
		// Purchases are read with PlayerPrefsX only when the key exists. A bought character or the
		// current one gets the desaturated purchase textures, and OnGUI ignores presses on that
		// button.
		if(PlayerPrefs.HasKey("penguinPurchased"))
		{
			penguinPurchased = PlayerPrefsX.GetBool("penguinPurchased");
		}
		if(PlayerPrefs.HasKey("roboPurchased"))
		{
			roboPurchased = PlayerPrefsX.GetBool("roboPurchased");
		}
		if(penguinPurchased||isPenguin)
		{
			PIAP_off = PIAP_desat;
			PIAP_on = PIAP_desat;
		}
		if(roboPurchased||isRobo)
		{
			RIAP_off = RIAP_desat;
			RIAP_on = RIAP_desat;
		}
		// Repeats the memory tiers: 30 frames at 512 MB or less, 50 at 800 MB or less, otherwise
		// the field's 100.
		if(SystemInfo.systemMemorySize<=512)
		{
			maxFrame = 30;
		}
		else if(SystemInfo.systemMemorySize<=800)
		{
			maxFrame = 50;
		}
	}
	
	
	/// <summary>
	/// Everyplay callback when recording begins: clears the paused and finished states.
	/// </summary>
	void RecordingStarted()
	{
		isRecord = true;
		isPaused = false;
		isRecordingFinished = false;
	}
	
	/// <summary>
	/// Everyplay callback when recording ends. Update sees isRecordingFinished on its next run and
	/// plays the clip back once.
	/// </summary>
	void  RecordingStopped()
	{
		isRecord = false;
		isRecordingFinished = true;
	}
	
	/// <summary>
	/// Unsubscribes the handlers added in Start.
	/// </summary>
	void OnDestroy()
	{
		Everyplay.RecordingStarted -= RecordingStarted;
		Everyplay.RecordingStopped -= RecordingStopped;
	}	public void SaveToServer()
	{
		// Hands the whole saveArray, with the frame count in slot 0's total, to the test component
		// on the object tagged "test".
		t = GameObject.FindGameObjectWithTag("test");
		saveArray[0].total = saveNo;
		t.GetComponent<test>().testArray = saveArray;
	}
	
	public void SaveClone()
	{
		// Same hand-off, this time to the PreLoad component on the frame-source object cl.
		saveArray[0].total = saveNo;
		cl.GetComponent<PreLoad>().testArray = saveArray;
		
	}
	#region Penguin & Robo
	
	/// <summary>
	/// Shows one of the four gesture prompts at random. Random.Range with int bounds excludes the
	/// upper bound, so ch is 0 to 3.
	/// </summary>
	public void genPG()
	{
		PGflag = true;
		PGcleared = false;
		ch = Random.Range(0,4);
		PGs[ch].SetActive(true);
	}
	
	/// <summary>
	/// Checks the last two-finger swipe against the active prompt. Prompt 0 needs a downward move,
	/// 1 a leftward one, 2 a rightward one and 3 an upward one, each longer than 40% of a screen
	/// dimension. On a 1280-wide screen prompt 0 needs a drop over 512 px, for example y 700 to
	/// 150.
	/// </summary>
	private void verifyPG()
	{
		switch(ch)
		{
			case 0: if(finishPosition.y <startPosition.y && Mathf.Abs(startPosition.y - finishPosition.y)>.4f*Screen.width)
				PGcleared = true;
				break;
			case 1:	if(finishPosition.x < startPosition.x && Mathf.Abs(startPosition.x - finishPosition.x)>.4f*Screen.height)
				PGcleared = true;
				break;
			case 2:	if(finishPosition.x > startPosition.x && Mathf.Abs(startPosition.x - finishPosition.x)>.4f*Screen.height)
				PGcleared = true;
				break;
			case 3:	if(finishPosition.y > startPosition.y && Mathf.Abs(startPosition.y - finishPosition.y)>.4f*Screen.width)
				PGcleared = true;
				break;
		}
		// A cleared prompt is hidden; with callNo 1 it then starts the recorded playback.
		if(PGcleared)
		{
			PGflag = false;
			PGs[ch].SetActive(false);
			if(callNo==1) 
			{StartCoroutine(Playrec());
			}
			
		}
		
	}
	#endregion
	
	
	// Update is called once per frame
	void Update () 
	{
		// Escape during a save is remembered in esc and acted on when the save animation ends;
		// otherwise it opens the menu on the next OnGUI pass. GetKey stays true for every frame
		// the key is held.
		if(Input.GetKey(KeyCode.Escape))
		{
			if(isSaving)
			{
				esc = true;
			}
			else
			{
				menu = true;
			}
			
		}
		// The finished flag is consumed here, so the last recording plays back once per recording.
		if (isRecordingFinished)
		{
			isRecord = false;	
			isPaused = false;	
			isRecordingFinished = false;
			
			Everyplay.PlayLastRecording();
		}
		if(PGflag)
		{
			// With exactly two touches, a touch that begins sets the start point and one that ends
			// sets the finish point. Both are read from Input.mousePosition, not from the touch
			// itself.
			if(Input.touchCount==2)
			{
				foreach(Touch touch in Input.touches)
				{
					if(touch.phase!=TouchPhase.Ended &&  touch.phase!=TouchPhase.Canceled)
					{
						if(touch.phase == TouchPhase.Began)
						{
							
							startPosition = Input.mousePosition;
						}
					}
					else if(touch.phase==TouchPhase.Ended)
					{
						finishPosition = Input.mousePosition;
						isFinished = true;
					}
				}
			}
			// The swipe is checked once per ended touch and the flag cleared.
			if(isFinished)
			{
				isFinished = false;
				verifyPG();
			}
		}
		
		
		
		
		// flag is raised every frame and navigation lowers it, so PrevframeDial and NextFrameDial
		// see it false only when another navigation has run since this Update.
		flag=true;
		// Any open overlay, or a waiting gesture prompt, makes spriteFlag true for this frame.
		if(Reset.activeSelf||ResetPose.activeSelf||IAP.transform.parent.gameObject.activeSelf||dummy.activeSelf||tutorial_bt.activeSelf
		   ||PGflag)
		{
			spriteFlag = true;
		}
		else
		{
			spriteFlag = false;
		}
		
		
	}
	
	/// <summary>
	/// Builds the timeline from the frame objects under cl. The player and the template are
	/// inactive, and each frame object is switched on in turn so tag searches find its handles. Its
	/// positions, rotations and joint rotations go into the slot named by the object, and an
	/// onion-skin clone of that pose is stamped from the template. Afterwards the sources are
	/// destroyed, the player is reactivated and slot 1 is loaded.
	/// </summary>
	public IEnumerator PreLoad()
	{
		TheObject.SetActive(false);
		
		noSkin = GameObject.FindGameObjectWithTag("text");
		
		
		
		Transform playerHip = TheObject1.transform;
		
		// The template's hip hierarchy receives each frame's pose before it is cloned.
		shadowHip1 = duplicate.transform.FindChild("Hip_Joint");
		childShadow = shadowHip1.GetComponentsInChildren<Transform>();
		duplicate.SetActive(false);
		
		int i = 0;
		// Collects the direct children of cl and hides them; the loop below stops at the first
		// empty entry of clones.
		foreach(Transform child in cl.transform)
		{
			if(child==null)
			{
				break;
			}
			clones[i] = child.gameObject;
			clones[i].SetActive(false);
			
			i++;
		}
		
		
		int c=0;
		int temp1 =0;
		foreach(GameObject go1 in clones)
		{
			if(go1==null)
			{
				break;
			}
			go1.SetActive(true);
			laiktemp = go1.GetComponent<LookAtIK>();
			bipedIKtemp = go1.GetComponent<BipedIK>();
			
			// The player, the template and the other frame objects are all inactive at this point,
			// so the handles found by tag belong to this frame object.
			tIKobjects = GameObject.FindGameObjectsWithTag("IK");
			
			
			// The frame object's name is its slot number; a non-numeric name makes int.Parse
			// throw.
			temp1 = int.Parse(go1.name);
			rots = GameObject.FindGameObjectsWithTag("Rotatable");
			
			tIKobjects = GameObject.FindGameObjectsWithTag("IK");
			
			if(isWorm)
			{
				foreach(GameObject go in tIKobjects)
				{
					if(go.name.Equals("Hip_Joint"))
					{
						// For the worm, the whole hip hierarchy is stored as world positions and
						// rotations.
						allChildrenTemp =go.GetComponentsInChildren<Transform>();
					}
				}
				int i1=0;
				foreach(Transform child in allChildrenTemp)
				{
					saveArray[temp1].tsavePositions[i1] = child.position;
					saveArray[temp1].tsaveRotations[i1] = child.rotation;
					i1++;
				}
				u=0;
				u=0;
				// Only the first four handles found are matched by name: the hip position goes to
				// entry 0 along with its rotation, the look-at target to 1, the spine to 2, and
				// the shadow position and scale to 3 and 4.
				while(u<4)
				{
					
					GameObject go = tIKobjects[u];
					if(u<tIKobjects.Length)
					{
						if(go.name.Equals("Hip_Joint"))
						{
							playerHip = go.transform;
							saveArray[temp1].savePositions[0] = go.transform.position;
							saveArray[temp1].saveIKRotation = go.transform.rotation;
						}
						else if(go.name.Equals("Spine_IK"))
						{
							saveArray[temp1].savePositions[2] = go.transform.position;
						}
						if(go.name.Equals("LookAt_IK"))
						{
							saveArray[temp1].savePositions[1] = laiktemp.solver.IKPosition;
						}
						
						if(go.name.Equals("Shadow"))
						{
							saveArray[temp1].savePositions[3] = go.transform.position;
							saveArray[temp1].savePositions[4] = go.transform.localScale;
						}
					}
					
					u+=1;
				}
			}
			else if(isPenguin)
			{
				u=0;
				u=0;
				while(u<4)
				{
					GameObject go = tIKobjects[u];
					if(u<tIKobjects.Length)
					{
						if(go.name.Equals("Hip_Joint"))
						{
							playerHip = go.transform;
							saveArray[temp1].savePositions[0] = go.transform.position;
							saveArray[temp1].saveIKRotation = go.transform.rotation;
						}
						else if(go.name.Equals("Spine_IK"))
						{
							saveArray[temp1].savePositions[2] = go.transform.position;
						}
						if(go.name.Equals("LookAt_IK"))
						{
							saveArray[temp1].savePositions[1] = laiktemp.solver.IKPosition;
						}
						
						if(go.name.Equals("Shadow"))
						{
							saveArray[temp1].savePositions[3] = go.transform.position;
							saveArray[temp1].savePositions[4] = go.transform.localScale;
						}
					}
					
					u+=1;
				}
			}
			else if(isRobo)
			{
				u=0;
				u=0;
				while(u<tIKobjects.Length)
				{
					GameObject go = tIKobjects[u];
					if(u<tIKobjects.Length)
					{
						// For the robot, positions come from the BipedIK solvers rather than the
						// handles: pelvis in 0, look-at target in 1, spine in 2, left foot 3, left
						// hand 4, right foot 5, right hand 6, and shadow position and scale in 7
						// and 8. The pelvis rotation is fixed at a yaw of 230 degrees.
						if(go.name.Equals("Hip_IK"))
						{
							playerHip = go1.transform.FindChild("Hip_Joint");
							saveArray[temp1].savePositions[0] = bipedIKtemp.solvers.pelvis.positionConstraint.position;
							saveArray[temp1].saveIKRotation.eulerAngles = new Vector3(0,230,0);
						}
						else if(go.name.Equals("Neck_IK"))
						{
							saveArray[temp1].savePositions[2] = bipedIKtemp.solvers.spine.IKPosition;
						}
						if(go.name.Equals("LookAt_IK"))
						{
							// The look-at target keeps the solver's z but takes a fixed x of -3
							// and y of 1.
							saveArray[temp1].savePositions[1] = new Vector3(-3f,1f,laiktemp.solver.IKPosition.z);
						}
						
						if(go.name.Equals("Shadow"))
						{
							saveArray[temp1].savePositions[7] = go.transform.position;
							saveArray[temp1].savePositions[8] = go.transform.localScale;
						}
						if(go.name.Equals("Lft_Foot_IK"))
						{saveArray[temp1].savePositions[3] = bipedIKtemp.solvers.leftFoot.IKPosition;	}
						else if(go.name.Equals("Lft_Hand_IK"))
						{
							saveArray[temp1].savePositions[4] = bipedIKtemp.solvers.leftHand.IKPosition;
						}
						else if(go.name.Equals("Rght_Foot_IK"))
						{
							saveArray[temp1].savePositions[5] = bipedIKtemp.solvers.rightFoot.IKPosition;
						}
						else if(go.name.Equals("Rght_Hand_IK"))
						{
							saveArray[temp1].savePositions[6] = bipedIKtemp.solvers.rightHand.IKPosition;
						}
					}
					u+=1;
				}
			}
			u=0;
			// Local rotations of the Rotatable joints, in the order this search returns them; load
			// applies them in RotJoints order, so the two searches must agree. Neck_Joint_1's
			// local y is packed into a quaternion in the extra entry.
			foreach(GameObject go2 in rots)
			{
				if(u<rots.Length)
				{
					saveArray[temp1].saveRotations[u] = go2.transform.localRotation;
					if(go2.name.Equals("Neck_Joint_1"))
					{
						saveArray[temp1].saveRotations[rots.Length] = new Quaternion(0,go2.transform.localPosition.y,0,0);
					}
					u+=1;
				}
			}
			
			
			
			
			// saveNo ends as the number of frame objects processed.
			c++;
			saveNo = c;
			
			
			childPlayer1 = playerHip.GetComponentsInChildren<Transform>();
			
			i = temp1;
			
			
			// For slots above 0, the frame's hip hierarchy is copied onto the template and
			// recorded as the slot's full pose, matched by index.
			if(temp1>0)
			{
				
				int j=0;
				
				while(j<childPlayer1.Length)
				{
					childShadow[j].gameObject.transform.position = childPlayer1[j].gameObject.transform.position;
					childShadow[j].gameObject.transform.rotation = childPlayer1[j].gameObject.transform.rotation;
					
					
					saveArray[temp1].tsavePositions[j] = childPlayer1[j].gameObject.transform.position;
					saveArray[temp1].tsaveRotations[j] = childPlayer1[j].gameObject.transform.rotation;
					j++;
				}
			}
			// The template's label is set to the slot number before cloning, so the clone stored
			// at slot + 1 shows that number.
			if(temp1>0)
			{
				noSkin.GetComponent<TextMesh>().text = temp1.ToString();
				shadowObj[temp1+1] = (GameObject)Instantiate(duplicate,duplicate.transform.position,duplicate.transform.rotation);
				shadowObj[temp1+1].name = "Shadow"+(temp1+1);
				shadowObj[temp1+1].tag = "Shadow";
			}
			go1.SetActive(false);
			
		}
		
		// Destroy takes effect at the end of the frame, and the short wait puts load(1) after
		// that, with the player active again.
		Destroy(duplicate);
		cl.SetActive(false);
		TheObject.SetActive(true);
		yield return new WaitForSeconds(0.01f);
		load(1);
		
		Destroy(cl);
	}
	
	/// <summary>
	/// Shows the failure notice for 0.55 s (OnGUI draws it while failed is set), re-enabling the
	/// purchase question's collider if the panel is open. It then closes the prompt and the panel.
	/// </summary>
	public IEnumerator warningWaitSave()
	{
		failed = true;
		if(IAP.transform.parent.gameObject.activeSelf)
		{
			GameObject.FindGameObjectWithTag("iapQ").GetComponent<BoxCollider2D>().enabled = true;
		}
		yield return new WaitForSeconds(0.55f);
		
		closePG();
		colliderPlane.SetActive(false);
		failed = false;
		
	}
	/// <summary>
	/// Closes the gesture prompt. If the purchase panel is open, it also destroys the panel's
	/// preview copy, resets the purchase question and hides the panel. The drag planes come back
	/// and callNo returns to 0.
	/// </summary>
	public void closePG()
	{
		PGflag = false;
		PGs[ch].SetActive(false);
		if(IAP.transform.parent.gameObject.activeSelf)
		{
			Destroy(GameObject.FindGameObjectWithTag("IAPClone"));
			GameObject.FindGameObjectWithTag("iapQ").GetComponent<IAP_Penguin>().reset();
			GameObject.FindGameObjectWithTag("iapQ").GetComponent<BoxCollider2D>().enabled = true;
			GameObject.FindGameObjectWithTag("iapQ").GetComponent<IAP_Penguin>().failed = false;
			IAP.transform.parent.gameObject.SetActive(false);
		}
		
		failed = false;
		EnablePlanes(true);
		callNo=0;
	}
	
	/// <summary>
	/// Closes every overlay at once; a running video is stopped first.
	/// </summary>
	public void hideSprites()
	{
		closePG();
		ResetPose.SetActive(false);
		EnablePlanes(true);
		Reset.SetActive(false);
		colliderPlane.SetActive(false);
		IAP.transform.parent.gameObject.SetActive(false);
		tutorial_bt.SetActive(false);
		if(dummy.activeSelf)
		{
			VP.GetComponent<VideoPlayer>().play = false;
			VP.GetComponent<VideoPlayer>().Stop();
			VP.SetActive(false);
			video = false;
			dummy.SetActive(false);
		}
	}
	
	/// <summary>
	/// Flips play. The playback loops run only while play is true, so a press during playback ends
	/// the loop at its next step. Layers, the shadow, the audio and the worm's solvers are restored
	/// for editing.
	/// </summary>
	public void StopPlay()
	{
		play=!play;
		EnablePlanes(!play);
		
		foreach(Transform child in allChild)
		{
			child.gameObject.layer=LayerMask.NameToLayer("Default");
		}
		
		shadow.SetActive(true);
		audio.Stop();
		
		//IK ON
		if(isWorm)
		{
			IKobjects[2].GetComponent<SimpleIKSolver>().IsActive=true;
			TheObject.GetComponent<LookAtIK>().enabled=true;
		}
	}
	/// <summary>
	/// Plays the shutter sound, waits 0.05 s, clears the white flash set by the save button and
	/// starts the capture. Because it yields first, the save button's handler has already changed
	/// sceneNo by the time TakeSnapshot stores the image.
	/// </summary>
	public IEnumerator Flash()
	{
		if(!play)
		{
			isSaving = true;
			AudioSource.PlayClipAtPoint(cameraClick,Camera.main.transform.position);
			yield return new WaitForSeconds(0.05f);
			toggle[0] = !toggle[0];
			StartCoroutine(TakeSnapshot(Screen.width, Screen.height, 0));
		}
		else
		{
			yield return new WaitForSeconds(0.05f);
			toggle[0] = !toggle[0];
		}
	}
	
	/// <summary>
	/// Grabs the whole screen into bbg after the frame has rendered, because ReadPixels reads the
	/// current render target.
	/// </summary>
	IEnumerator takeSnapShot()
	{
		yield return new WaitForEndOfFrame();
		bbg = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		bbg.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		bbg.Apply();
		isj1 = true;
	}
	
	/// <summary>
	/// Captures a crop of the screen around the character for the save animation and stores it as a
	/// PNG. Nothing happens while an earlier snapshot is still shrinking.
	/// </summary>
	public IEnumerator TakeSnapshot(int twidth, int theight, int savePos)
	{
		if(!scale)
		{
			Destroy(texture);
			// Mobile optimization: Using RGB24 format
			Vector3 hip_screen = Camera.main.WorldToScreenPoint(tHip.transform.position);
			// The crop is 11/20 of the width by 17/20 of the height in integer arithmetic, so 1280
			// × 800 gives 704 × 680.
			texture = new Texture2D(twidth*11/20, theight*17/20, TextureFormat.RGB24, false);
			float startPt = Screen.width*0.1f;
			snap = true;
			// The crop's left edge follows the hip's screen x in bands. On 1280 × 800 with the hip
			// at x 640, which falls in the 45–60% band, the start is 256, so columns 256 to 960
			// are read.
			if(hip_screen.x<=Screen.width*0.07f)
			{
				startPt = 0.005f;
			}
			else if(hip_screen.x<=Screen.width*0.1f)
			{
				startPt = 0.07f;			
			}
			else if(hip_screen.x<Screen.width*0.25f)
			{
				startPt = Screen.width*0.09f;
			}
			else if(hip_screen.x<Screen.width*0.35f)
			{
				startPt = Screen.width*0.15f;
			}
			else if(hip_screen.x>=Screen.width*0.45f && hip_screen.x<=Screen.width*0.6f)
			{
				startPt = Screen.width*0.2f;
			}
			else if(hip_screen.x<=Screen.width*0.7)
			{
				startPt = Screen.width*0.27f;
			}
			else if(hip_screen.x<=Screen.width*0.8)
			{
				startPt = Screen.width*0.35f;
			}
			else if(hip_screen.x<=Screen.width*0.9)
			{
				startPt = Screen.width*0.4f;
			}
			else if(hip_screen.x<=Screen.width)
			{
				startPt = Screen.width*0.445f;
			}
			// Wait for rendering to complete
			yield return new WaitForEndOfFrame();
			// Rows are read from 15% of the height up to the top of the screen and written 5
			// pixels above the texture's bottom edge.
			Rect trect = new Rect(startPt, theight * 0.15f, twidth*11/20, theight*17/20);
			texture.ReadPixels(trect, 0, 5);
			texture.Apply();
			snap = false;
			height = Screen.height;
			width = Screen.width;
			tx = ty = 0;
			// From here on, OnGUI draws the texture and ScaleTexture shrinks it.
			scale = true;
			SaveTextureToString(texture);
		}
		
		
	}
	
	
	
	/// <summary>
	/// Stores the texture as a Base64 PNG string in PlayerPrefs keyed by the scene number alone,
	/// one image per scene.
	/// </summary>
	public void SaveTextureToString(Texture2D texture)
	{
		
		
		byte[] bytes = texture.EncodeToPNG();
		
		Debug.Log(bytes.LongLength);
		
		string stringData = System.Convert.ToBase64String(bytes);
		#region setString
		PlayerPrefs.SetString(sceneNo.ToString(),stringData);
		#endregion
		
		texture = null;
		bytes = null;
		stringData = string.Empty;
	}
	
	
	
	/// <summary>
	/// Called once per OnGUI pass while scale is set. The height shrinks to 95.5% and the width to
	/// 95%, with the rect pinned inside the home button. From 800 px high it falls below 5% (40 px)
	/// after 66 passes, which ends the save state and fires any deferred Escape. OnGUI can run
	/// several times per frame, so the duration in frames varies.
	/// </summary>
	public void ScaleTexture()
	{
		height = 0.955f*height;
		width = 0.95f*width;
		tx = rHome_off.x + rHome_off.width * 0.55f;
		ty = rHome_off.y + rHome_off.height * 0.55f;
		
		if((height<0.05*Screen.height))
		{
			scale = false;
			isSaving = false;
			dtFlag = true;
			if(esc)
			{
				menu = true;
			}
		}
	}
	/// <summary>
	/// Flips one toggle for 0.1 s so the button shows its pressed look.
	/// </summary>
	public IEnumerator wait(int i)
	{
		toggle[i]=!toggle[i];
		yield return new WaitForSeconds(0.1f);
		toggle[i]=!toggle[i];
	}
	
	/// <summary>
	/// Pulses both slot labels to 1.5× for 0.58 s, first showing "+N" on slotNo1 when a frame was
	/// just appended.
	/// </summary>
	public IEnumerator ResizeSlot()
	{
		if(plusFlag)
		{
			slotNo1.GetComponent<TextMesh>().text = "+"+currentSlot;
		}
		slotNo.transform.localScale = new Vector3 (1.5f*slot.x,1.5f*slot.y,1.5f*slot.z) ;
		slotNo1.transform.localScale = new Vector3 (1.5f*slot1.x,1.5f*slot1.y,1.5f*slot1.z) ;
		yield return new WaitForSeconds(0.58f);
		plusFlag =false;
		slotNo.transform.localScale = slot;
		slotNo1.transform.localScale = slot1;
	}
	/// <summary>
	/// Rebuilds a saved-slot scene from PlayerPrefs. It reads the frame count and each slot's
	/// arrays, poses the template with each saved hierarchy and stamps an onion skin per slot. It
	/// then removes the last clone and the template, hides the rest and poses slot 1. Nothing
	/// happens without the "saveNo" key for this scene.
	/// </summary>
	public IEnumerator LoadScene()
	{
		int temp1 =0;
		// Of the two "text" labels, the one under the template is picked by its root name, so the
		// clones carry frame numbers.
		GameObject[] temp = GameObject.FindGameObjectsWithTag("text");
		if(temp[0].transform.root.name.Equals("duplicate"))
		{
			noSkin = temp[0];
		}
		else
		{
			noSkin = temp[1];
		}
		for(int i=2;i<=saveNo+1;i++)
		{
			if(shadowObj[i]!=null)
				shadowObj[i].SetActive(false);
		}
		if(PlayerPrefs.HasKey("saveNo"+sceneNo))
		{
			saveNo = PlayerPrefs.GetInt("saveNo"+sceneNo);
			currentSlot = 1;
			Transform shadowHip = duplicate.transform.FindChild("Hip_Joint");
			
			#region LoadFrames
			for(int i =1;i<=saveNo+1;i++)
			{
				// Keys join a prefix, the slot and the scene number: slot 3 of scene 9 reads
				// "p39", "ir39", "r39", "tp39" and "tr39", the same keys the save button writes.
				// Slot saveNo+1 is read too, matching what is saved.
				string frameKey = i.ToString()+sceneNo.ToString();
				saveArray[i].savePositions = PlayerPrefsX.GetVector3Array("p"+frameKey);
				saveArray[i].saveIKRotation = PlayerPrefsX.GetQuaternion("ir"+frameKey);
				saveArray[i].saveRotations = PlayerPrefsX.GetQuaternionArray("r"+frameKey);
				saveArray[i].tsavePositions = PlayerPrefsX.GetVector3Array("tp"+frameKey);
				saveArray[i].tsaveRotations = PlayerPrefsX.GetQuaternionArray("tr"+frameKey);
			}
			
			// The loop also stops when i reaches maxFrame + 1, so no clones are stamped beyond
			// this device's frame limit.
			for(int i =1;i<=saveNo+1&&i!=maxFrame+1;i++)
			{
				
				childShadow = shadowHip.GetComponentsInChildren<Transform>();
				temp1 = i;
				// From slot 2 on, the template takes the slot's saved hierarchy; for slot 1 it
				// keeps the pose it was created with. The clone made on pass i is stored at index
				// i + 1.
				if(i>1)
				{
					
					int j=0;
					while(j<childPlayer.Length)
					{
						childShadow[j].gameObject.transform.position = saveArray[i].tsavePositions[j];
						childShadow[j].gameObject.transform.rotation = saveArray[i].tsaveRotations[j];
						j++;
					}
				}
				if(i>0)
				{
					noSkin.GetComponent<TextMesh>().text = i.ToString();
					shadowObj[i+1] = (GameObject)Instantiate(duplicate,duplicate.transform.position,duplicate.transform.rotation);
					shadowObj[i+1].name = "Shadow"+(i+1);
					shadowObj[i+1].tag = "Shadow";
				}
				
			}
			#endregion
			
			// The clone from the last pass is removed again.
			Destroy(shadowObj[temp1+1]);
			Destroy(duplicate);
			for(int i=2;i<=saveNo+1;i++)
			{
				
				if(shadowObj[i]!=null)
				{
					shadowObj[i].SetActive(false);
				}
				else
				{
					break;
				}
			}
			yield return new WaitForSeconds(0.01f);
			load(currentSlot);
			
		}
	}
	
	/// <summary>
	/// During playback this only stops it. Otherwise, when flag is set, it restores slot 0 and
	/// turns GOD back to a yaw of 180.
	/// </summary>
	public void resetPose(bool flag)
	{
		if(play)
		{
			StopPlay();
		}
		else if(flag)
		{
			
			load(0);
			saveFlag=true;
			GOD.transform.eulerAngles = new Vector3(0f,180f,0f);
		}
		
		
	}
	
	/// <summary>
	/// Clears the timeline. It destroys onion skins up to the first empty index and sets every
	/// joint rotation of slots 0..saveNo to identity. It goes back to one frame on slot 1, sets the
	/// dial to 0 degrees and resets the robot's IK rotations. Finally it poses slot 0, which now
	/// holds its saved positions with unrotated joints.
	/// </summary>
	public void reset(bool flag)
	{
		if(flag)
		{
			for(int i=2;i<=saveNo+1;i++)
			{
				if(shadowObj[i]!=null)
					Destroy(shadowObj[i]);
				else
				{
					break;
				}
			}
			int j=0;
			for(int i=0;i<=saveNo;i++)
			{
				for(j=0;j<RotJoints.Length;j++)
				{
					saveArray[i].saveRotations[j] = Quaternion.identity;
				}
				
			}
			saveNo = 1;
			currentSlot=1;
			saveFlag=true;
			d = (360f/saveNo)*currentSlot;
			d = 360-d;
			shuttleJog.transform.localEulerAngles = new Vector3(shuttleJog.transform.eulerAngles.x,shuttleJog.transform.eulerAngles.y,d);
			GOD.transform.eulerAngles = new Vector3(0f,180f,0f);
			if(isRobo)
			{
				bipedIK.solvers.rightFoot.IKRotation.eulerAngles = new Vector3(0f,180f,0f);
				bipedIK.solvers.leftFoot.IKRotation.eulerAngles = new Vector3(0f,180f,0f);
				bipedIK.solvers.rightHand.IKRotation.eulerAngles = new Vector3(0.0f,0.0f,0.0f);
				bipedIK.solvers.leftHand.IKRotation.eulerAngles = new Vector3(0.0f,0.0f,0.0f);
				
				bipedIK.solvers.pelvis.rotationConstraint.rotation.eulerAngles = new Vector3(0.0f,180f,0.0f);
			}
			else
			{
				tHip.transform.rotation = Quaternion.identity;
			}
			load(0);
			
		}
	}
	
	/// <summary>
	/// Shows the recording-not-supported notice for 0.4 s.
	/// </summary>
	private IEnumerator ENS_show()
	{
		ENSflag = true;
		yield return new WaitForSeconds(0.4f);
		ENSflag = false;
	}
	/// <summary>
	/// Recorded playback. It saves the current slot, hides the onion skins and starts an Everyplay
	/// recording from slot 1. It steps once through every slot at 0.084 s per frame, about 12 per
	/// second, while play stays true. It then restores the editing state, sets metadata including
	/// character and frame count, and stops recording after 0.1 s, which leads Update to play the
	/// clip back.
	/// </summary>
	private IEnumerator Playrec()
	{
		
		Debug.Log("inside play rec");
		
		// A fresh onion skin of the current pose is stamped at currentSlot + 1 before playback
		// starts.
		manageOnionSkin(currentSlot+1);
		foreach(Transform child in allChild)
		{
			child.gameObject.layer=LayerMask.NameToLayer("Ignore Raycast");
		}
		audio.Play();
		save();
		
		
		
		
		for(int i=2;i<=saveNo+1;i++)
		{
			if(shadowObj[i]!=null)
			{
				shadowObj[i].SetActive(false);
			}
			
		}
		Everyplay.StartRecording();
		
		
		load(1);
		play=!play;
		EnablePlanes(!play);
		
		yield return new WaitForSeconds(0.35f);
		
		for(int i=1;i<=saveNo && play;i++)
		{
			
			currentSlot = i;
			
			d = (360f/saveNo)*currentSlot;
			d = 360-d;
			shuttleJog.transform.localEulerAngles = new Vector3(shuttleJog.transform.eulerAngles.x,shuttleJog.transform.eulerAngles.y,d);
			// With a single frame the rig is left as it is.
			if(saveNo!=1)
			{
				load(i);
			}
			yield return new WaitForSeconds(0.084f);
		}
		
		
		foreach(Transform child in allChild)
		{
			child.gameObject.layer=LayerMask.NameToLayer("Default");
		}
		
		shadow.SetActive(true);
		audio.Stop();
		
		if(isWorm)
		{
			IKobjects[2].GetComponent<SimpleIKSolver>().IsActive=true;
			TheObject.GetComponent<LookAtIK>().enabled=true;
		}
		
		play = false;
		EnablePlanes(true);
		string charName = string.Empty;
		if(isWorm)
		{
			charName = "worm";
		}
		else if(isPenguin)
		{
			charName = "penguin";
		}
		else if(isRobo)
		{
			charName = "robot";
		}
		Everyplay.SetMetadata("companyName", "Example Studio");
		Everyplay.SetMetadata("app", "Animate Me! 3D Animation For Kids");
		Everyplay.SetMetadata("character", charName);
		Everyplay.SetMetadata("frames", saveNo);
		yield return new WaitForSeconds(0.1f);
		Everyplay.StopRecording();
	}
	
	/// <summary>
	/// After saving, jumps to slot 1, refreshes the onion skins there, starts a recording and runs
	/// PlayOnce. With one frame it does nothing except clear isRecording.
	/// </summary>
	private void recPlay()
	{
		if(saveNo>1)
		{
			saveFlag = true;
			
			StartCoroutine(ResizeSlot());
			
			spineIKpos = saveArray[currentSlot].savePositions[2];
			if (saveFlag || currentSlot == saveNo) 
			{
				save ();
			}
			
			flag = false;
			
			
			for(int i=2;i<=saveNo+1;i++)
			{
				if(shadowObj[i]!=null)
					shadowObj[i].SetActive(false);
			}
			
			
			currentSlot = 1;
			d = (360f/saveNo)*(currentSlot-1);
			d = 360-d;
			shuttleJog.transform.localEulerAngles = new Vector3(shuttleJog.transform.eulerAngles.x,shuttleJog.transform.eulerAngles.y,d);
			if(currentSlot < saveNo)
			{
				if(shadowObj[currentSlot+2]!=null)
				{
					shadowObj[currentSlot+2].SetActive(true);
				}
			}
			if(shadowObj[currentSlot]!=null)
			{
				shadowObj[currentSlot].SetActive(true);
			}
			if(currentSlot==saveNo)
			{
				if(shadowObj[currentSlot - 1] != null)
				{
					shadowObj[currentSlot-1].SetActive(true);
				}
			}
			if(currentSlot>=2 && saveFlag || shadowObj[currentSlot+2]==null)
			{
				if(currentSlot==saveNo-1 || shadowObj[currentSlot+2]==null)
				{
					manageOnionSkin(currentSlot + 2);
				}
				else 
				{
					updateOnionSkin(currentSlot + 2);
				}
			}
			saveFlag=false;
			load(currentSlot);
			Everyplay.StartRecording();
			StartCoroutine(PlayOnce());
			
		}
		isRecording = false;
	}
	
	/// <summary>
	/// After 0.5 s, plays every slot once at 0.084 s per frame while play holds, then flips play
	/// back. It restores layers, the shadow, the audio and the worm's spine solver, and stops the
	/// recording 0.2 s later.
	/// </summary>
	private IEnumerator PlayOnce()
	{
		yield return new WaitForSeconds(0.5f);
		foreach(Transform child in allChild)
		{
			child.gameObject.layer=LayerMask.NameToLayer("Ignore Raycast");
		}
		audio.Play();
		play=!play;
		EnablePlanes(!play);
		
		save();
		for(int i=2;i<=saveNo+1;i++)
		{
			if(shadowObj[i]!=null)
			{
				shadowObj[i].SetActive(false);
			}
		}
		for(int i=1;i<=saveNo && play;i++)
		{
			currentSlot = i;
			
			d = (360f/saveNo)*currentSlot;
			d = 360-d;
			shuttleJog.transform.localEulerAngles = new Vector3(shuttleJog.transform.eulerAngles.x,shuttleJog.transform.eulerAngles.y,d);
			load(i);
			yield return new WaitForSeconds(0.084f);
			
		}
		
		play=!play;
		EnablePlanes(!play);
		
		foreach(Transform child in allChild)
		{
			child.gameObject.layer=LayerMask.NameToLayer("Default");
		}
		
		
		shadow.SetActive(true);
		audio.Stop();
		if(isWorm)
		{
			IKobjects[2].GetComponent<SimpleIKSolver>().IsActive=true;
		}
		yield return new WaitForSeconds(0.2f);
		Everyplay.StopRecording();
	}
	
	/// <summary>
	/// Puts the six robot IK handles back where Start found them.
	/// </summary>
	public void resetIkHandels()
	{
		vHipIK.transform.position =  vHipP;
		vLFtIK.transform.position = vLFtP ;
		vLhdIK.transform.position =  vLHdP;
		vRFtIK.transform.position = vRFtP ;
		vRHdIK.transform.position = vRHdP ;
		vNckIK.transform.position =  vNckP;
		vHipIK.transform.rotation = vHipR ;
		vLFtIK.transform.rotation = vLFtR ;
		vLhdIK.transform.rotation = vLHdR ;
		vRFtIK.transform.rotation= vRFtR ;
		vRHdIK.transform.rotation =vRHdR ;
		vNckIK.transform.rotation = vNckR ;
	}
	
	
	
	
	
	
	/// <summary>
	/// Draws the editor UI. Every button follows the same order: during playback a press stops it,
	/// with an overlay open a press closes the overlays, and otherwise the button's own action
	/// runs. Nothing is drawn while recording or during the first 0.2 s.
	/// </summary>
	void OnGUI ()
	{
		
		
		if(!isRecording && !menuWait)
		{
			if(toggle[0])
			{
				GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height),white,ScaleMode.ScaleToFit,true);
				GUI.DrawTexture(new Rect(Screen.width*0.5f-Screen.height*0.25f, Screen.height*0.25f, Screen.height*0.5f, Screen.height*0.5f),saving,ScaleMode.ScaleToFit,true);
			}
			
			if(!snap && !tutorial)
			{
				
				// GUI.Button is evaluated before the other conditions, so the button is still
				// drawn and still reports a click when tutorial or isSaving make the press do
				// nothing.
				if(GUI.Button(toggle[4]?rTutorial_on:rTutorial_off,toggle[4]?tutorial_on:tutorial_off,home)&&!tutorial && isSaving==false)
				{
					StartCoroutine(wait(4));
					if(play)
					{
						StopPlay();
					}
					else if(spriteFlag)
					{
						hideSprites();
					}
					else
					{
						tutorial_bt.SetActive(true);
						colliderPlane.SetActive(true);
					}
				}
				
				
			}
			
			if(!snap && !tutorial)
			{
				
				if(GUI.Button(toggle[14]?rEver_on:rEver_off,toggle[14]?ever_on:ever_off,home)&&!tutorial && isSaving==false)
				{
					StartCoroutine(wait(14));
					if(play)
					{
						StopPlay();
					}
					else if(spriteFlag)
					{
						hideSprites();
					}
					else if(PGflag)
					{
						PGs[ch].SetActive(false);
						PGflag = false;
						callNo = 0;
					}
					else if(saveNo>1)
					{
						// Recording needs more than one frame and Everyplay support; otherwise the
						// not-supported notice flashes.
						if(Everyplay.IsRecordingSupported())
						{
							StartCoroutine(Playrec());	
						}
						else
						{
							StartCoroutine(ENS_show());
							
						}
					}
				}
				
				
			}
			
			if(!snap && !tutorial)
			{
				
				// The video button toggles the video player together with dummy, whose active
				// state marks the video as open.
				if(GUI.Button(toggle[5]?rVideo_on:rVideo_off,toggle[5]?video_on:video_off,home)&&!tutorial && isSaving==false)
				{
					StartCoroutine(wait(5));
					if(play)
					{
						StopPlay();
					}
					else if(spriteFlag)
					{
						hideSprites();
					}
					else
					{
						VideoCamera.SetActive(true);
						colliderPlane.SetActive(true);
						if(!dummy.activeSelf)
						{
							
							VP.SetActive(true);
							
							VP.GetComponent<VideoPlayer>().play = true;
							video = true;
							dummy.SetActive(true);
						}
						else
						{
							colliderPlane.SetActive(true);
							VP.GetComponent<VideoPlayer>().play = false;
							VP.GetComponent<VideoPlayer>().Stop();
							VP.SetActive(false);
							video = false;
							dummy.SetActive(false);
						}
					}
				}
				
			}
			
			// The panel tutorial sprite is toggled without the overlay check.
			if(GUI.Button(toggle[6]?rBPTutorial_on:rBPTutorial_off,toggle[6]?BPtutorial_on:BPtutorial_off,home)&&!tutorial && isSaving==false)
			{
				StartCoroutine(wait(6));
				if(play)
				{
					StopPlay();
				}
				else if(BPtutorial_bt.activeSelf)
				{
					BPtutorial_bt.SetActive(false);
				}
				else
				{
					BPtutorial_bt.SetActive(true);
				}
			}
			
			//Reset
			if(GUI.Button(toggle[8]?rReset_on:rReset_off,toggle[8]?reset_on_retina:reset_off_retina,home)&&!tutorial && isSaving==false )
			{
                // Shows the ResetPose sprite with the collider plane behind it; an open overlay is
                // closed first instead.
                StartCoroutine(wait(8));
				if(play)
				{
					StopPlay();
				}
				else if(spriteFlag)
				{
					hideSprites();
				}
				else if(Reset.activeSelf)
				{
					ResetPose.SetActive(false);
					colliderPlane.SetActive(false);
				}
				else
				{
					ResetPose.SetActive(true);
					colliderPlane.SetActive(true);
				}
				
			}
			
			if(GUI.Button(toggle[9]?rDelete_on:rDelete_off,toggle[9]?delete_on:delete_off,home)&&!tutorial && isSaving==false )
			{
                // Delete shows the Reset sprite in the same way.
                StartCoroutine(wait(9));

                if (play)
				{
					StopPlay();
				}
				else if(spriteFlag)
				{
					hideSprites();
				}
				else if(Reset.activeSelf)
				{
					Reset.SetActive(false);
					colliderPlane.SetActive(false);
					
				}
				else
				{
					Reset.SetActive(true);
					colliderPlane.SetActive(true);
				}
				
			}
			
			
			//IAP PENGUIN
			if(GUI.Button((toggle[10]?rPIAP_on:rPIAP_off),(toggle[10]?PIAP_on:PIAP_off),home)&&!tutorial && isSaving==false && penguinPurchased==false && isPenguin==false)
			{
				// Penguin purchase preview: the drag planes go off, the price label is set and the
				// penguin sprite is loaded from Resources. A copy of PIAP tagged IAPClone is
				// placed under the panel and turned 180 degrees about y; closePG destroys that
				// copy.
				StartCoroutine(wait(10));
				if(play)
				{
					StopPlay();
				}
				else if(spriteFlag)
				{
					hideSprites();
				}
				else
				{
					EnablePlanes(false);
					if(PlayerPrefsX.GetBool("penguinPurchased"))
					{
						price.GetComponent<TextMesh>().text = "Back";
					}
					else
					{
						string pp = PlayerPrefs.GetString("penguin_price");
						if(pp.Equals("0")||pp.Equals(string.Empty)||pp.Equals("0.0"))
						{
							price.GetComponent<TextMesh>().text = "BUY";
						}
						else
						{
							price.GetComponent<TextMesh>().text = pp;	
						}
					}
					IAP.GetComponent<SpriteRenderer>().sprite = Resources.Load("Penguin", typeof(Sprite)) as Sprite;
					
					RIAP.SetActive(false);
					callNo = 4;
					PIAP.SetActive(true);
					
					GameObject temp=Instantiate(PIAP,PIAP.transform.position,Quaternion.identity) as GameObject;
					temp.tag = "IAPClone";
					temp.transform.parent = IAP.transform.parent;
					temp.transform.Rotate(new Vector3 (0,1,0), 180);
					PIAP.SetActive(false);
					
					IAP.transform.parent.gameObject.SetActive(true);
					colliderPlane.SetActive(true);
					if(IAP.transform.parent.gameObject.activeSelf)
					{
						GameObject.FindGameObjectWithTag("iapQ").GetComponent<BoxCollider2D>().enabled = true;
					}
				}
			}
			
			//IAP ROBO
			if(GUI.Button((toggle[11]?rRIAP_on:rRIAP_off),(toggle[11]?RIAP_on:RIAP_off),home)&&!tutorial && isSaving==false && roboPurchased==false && isRobo==false)
			{
				StartCoroutine(wait(11));
				if(play)
				{
					StopPlay();
				}
				else if(spriteFlag)
				{
					hideSprites();
				}
				else
				{
					EnablePlanes(false);
					
					if(PlayerPrefsX.GetBool("roboPurchased"))
					{
						price.GetComponent<TextMesh>().text = "Back";
					}
					else
					{
						string pp = PlayerPrefs.GetString("robo_price");
						if(pp.Equals("0")||pp.Equals(string.Empty) || pp.Equals("0.0"))
						{
							price.GetComponent<TextMesh>().text = "BUY";
						}
						else
						{
							price.GetComponent<TextMesh>().text = pp;	
						}
					}
					
					// Before the robot preview, the handles return to their start and vTurn to a
					// yaw of 180.
					vTurn.transform.eulerAngles = new Vector3 (0f,180f,0f);
					resetIkHandels();
					IAP.GetComponent<SpriteRenderer>().sprite = Resources.Load("Robot", typeof(Sprite)) as Sprite;
					PIAP.SetActive(false);
					callNo =4;
					RIAP.SetActive(true);
					
					GameObject temp=Instantiate(RIAP,RIAP.transform.position,Quaternion.identity) as GameObject;
					temp.transform.parent = IAP.transform.parent;
					temp.tag = "IAPClone";
					temp.transform.Rotate(new Vector3 (0,1,0), 180);
					RIAP.SetActive(false);
					
					
					IAP.transform.parent.gameObject.SetActive(true);
					colliderPlane.SetActive(true);
					
					if(IAP.transform.parent.gameObject.activeSelf)
					{
						GameObject.FindGameObjectWithTag("iapQ").GetComponent<BoxCollider2D>().enabled = true;
					}
				}
			}
			
			// Save: flashes white, captures the snapshot and saves the current slot. It then moves
			// the scene to its saved-slot number and writes every frame and the count to
			// PlayerPrefs.
			if(GUI.Button(toggle[0]?rSave_on:rSave_off,toggle[0]?save_on_retina:save_off_retina,home)&&!tutorial && isSaving==false)
			{
				if(play)
				{
					StopPlay();
				}
				else if(spriteFlag)
				{
					hideSprites();
				}
				else
				{
					toggle[0] = !toggle[0];
					StartCoroutine(Flash());
					save(); 

					

					// Scenes 1–4 and 5–8 map to 9–12, the saved-slot numbers Start sends to
					// LoadScene. The change is in memory only, so later saves in this session
					// reuse the same keys.
					if(sceneNo==1||sceneNo==5)
					{
						sceneNo = 9;
					}
					else if(sceneNo==2||sceneNo==6)
					{
						sceneNo = 10;
					}
					else if(sceneNo==3||sceneNo==7)
					{
						sceneNo = 11;
					}
					else if(sceneNo==4||sceneNo==8)
					{
						sceneNo = 12;
					}
					
					//save all the frames
					for(int i =1;i<=saveNo+1;i++)
					{
						// Writes slots 1 to saveNo+1 under the keys LoadScene reads. Each
						// PlayerPrefsX call returns a success flag, which is only logged.
						string frameKey =i.ToString()+sceneNo.ToString();
						if(PlayerPrefsX.SetVector3Array("p"+frameKey,saveArray[i].savePositions))
						{
							Debug.Log("true"+i);
						}
						if(PlayerPrefsX.SetQuaternion("ir"+frameKey,saveArray[i].saveIKRotation))
						{
							Debug.Log("true1"+i);
						}
						if(PlayerPrefsX.SetQuaternionArray("r"+frameKey,saveArray[i].saveRotations))
						{
							Debug.Log("true2"+i);
						}
						
						if(PlayerPrefsX.SetVector3Array("tp"+frameKey,saveArray[i].tsavePositions))
						{
							Debug.Log("true3"+i);
						}
						if(PlayerPrefsX.SetQuaternionArray("tr"+frameKey,saveArray[i].tsaveRotations))
						{
							Debug.Log("true4"+i);
						}
					}
					
					//save total number of frames
					PlayerPrefs.SetInt("saveNo"+sceneNo,saveNo);
					
				}
			}
			// While scale is set the snapshot is drawn shrinking; once ScaleTexture raises dtFlag,
			// the texture is destroyed on the next pass.
			if(scale)
			{
				GUI.DrawTexture(new Rect(tx,ty,width,height),texture,ScaleMode.ScaleToFit,true);
				ScaleTexture();
			}
			else if(dtFlag)
			{
				Destroy(texture);
				dtFlag=false;
			}
			
			// Its rect starts at x -500, left of the visible screen. It reloads each slot's
			// positions, IK rotation and joint rotations from PlayerPrefs, but not the full
			// hierarchy arrays.
			if(GUI.Button(new Rect(-500, 150,Screen.width/7, Screen.height/20),"Load")&&!tutorial && isSaving==false)
			{
				if(spriteFlag)
				{
					hideSprites();
				}
				else if(!play)
				{
					//in case of playing scene, first delete all frames and then load
					for(int i=2;i<=saveNo+1;i++)
					{
						if(shadowObj[i]!=null)
							shadowObj[i].SetActive(false);
						else
						{
							break;
						}
					}
					saveNo = PlayerPrefs.GetInt("saveNo"+sceneNo);
					currentSlot = 1;
					for(int i =1;i<=saveNo+1;i++)
					{
						string frameKey =i.ToString()+sceneNo.ToString();
						saveArray[i].savePositions = PlayerPrefsX.GetVector3Array("p"+frameKey);
						saveArray[i].saveIKRotation = PlayerPrefsX.GetQuaternion("ir"+frameKey);
						saveArray[i].saveRotations = PlayerPrefsX.GetQuaternionArray("r"+frameKey);
					}
					load (currentSlot);
				}
				else
				{
					StopPlay();
				}
				
			}
			
			#region playbutton
			// Play runs only with more than one frame. A second press starts another Play, which
			// sees play true, restores the editing state and flips play off, ending the first
			// loop.
			if(GUI.Button(play?rPlay_on:rPlay_off,play?play_on_retina:play_off_retina,home)&&!tutorial && isSaving==false)
			{
				if(spriteFlag)
				{
					hideSprites();
				}
				else if(saveNo>1)
				{
					StartCoroutine(Play());
				}
			}
			#endregion
			
			// Previous frame: saves when needed, hides the onion skins and steps back one slot,
			// never below 1. It then turns the dial, shows the neighbouring onion skins and poses
			// the slot.
			if(GUI.Button(toggle[1]?rPrev_on:rPrev_off,toggle[1]?prev_on_retina:prev_off_retina,home)&&!tutorial && isSaving==false)
			{
				StartCoroutine(wait(1));
				if(spriteFlag)
				{
					hideSprites();
				}
				else if(!play)
				{
					StartCoroutine(ResizeSlot());
					
					spineIKpos = saveArray[currentSlot].savePositions[2];
					if (saveFlag || currentSlot == saveNo) 
					{
						save ();
					}
					
					flag = false;
					
					
					for(int i=2;i<=saveNo+1;i++)
					{
						if(shadowObj[i]!=null)
							shadowObj[i].SetActive(false);
					}
					if(currentSlot!=1)
					{
						currentSlot-=1;
						// The dial uses slot - 1 steps. With saveNo 4, stepping back to slot 2
						// gives 360 - 90 = 270, the same angle NextFrame gives slot 2.
						d = (360f/saveNo)*(currentSlot-1);
						d = 360-d;
						shuttleJog.transform.localEulerAngles = new Vector3(shuttleJog.transform.eulerAngles.x,shuttleJog.transform.eulerAngles.y,d);
						if(currentSlot < saveNo)
						{
							if(shadowObj[currentSlot+2]!=null)
							{
								shadowObj[currentSlot+2].SetActive(true);
							}
						}
						if(shadowObj[currentSlot]!=null)
						{
							shadowObj[currentSlot].SetActive(true);
						}
						if(currentSlot==saveNo)
						{
							if(shadowObj[currentSlot - 1] != null)
							{
								shadowObj[currentSlot-1].SetActive(true);
							}
						}
						
						if(currentSlot>=1)
						{
							if((saveFlag || shadowObj[currentSlot+2]==null))
							{
								if(currentSlot==saveNo-1||  shadowObj[currentSlot+2]==null)
								{
									manageOnionSkin(currentSlot + 2);
								}
								else 
								{
									updateOnionSkin(currentSlot + 2);
								}
							}
						}
						saveFlag=false;
						load(currentSlot);
					}
				}
				else
				{
					StopPlay();
				}
			}
			
			// Next frame: NextFrame handles saving, appending and the frame limit.
			if(GUI.Button(toggle[2]?rNext_on:rNext_off,toggle[2]?next_on_retina:next_off_retina,home)&&!tutorial && isSaving==false)
			{
				StartCoroutine(wait(2));
				if(spriteFlag)
				{
					hideSprites();
				}
				else if(!play)
				{
					NextFrame();
				}
				else
				{
					StopPlay();
				}
			}
			
			if(!snap && !tutorial)
			{
				
				if(GUI.Button(toggle[3]?rHome_on:rHome_off,toggle[3]?home_on_retina:home_off_retina,home)&&!tutorial && isSaving==false)
				{
					StartCoroutine(wait(3));
					if(play)
					{
						StopPlay();
						
					}
					else if(spriteFlag)
					{
						hideSprites();
					}
					else
					{
						// Home opens the menu on the next pass.
						menu = true;
					}
					
				}
				
				
			}
			
			
			// Before leaving, the snapshot is freed, unused assets are unloaded and a garbage
			// collection is forced.
			if(menu)
			{
				GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height),blur,ScaleMode.ScaleToFit,true);
				GUI.DrawTexture(new Rect(Screen.width*0.5f-Screen.height*0.25f, Screen.height*0.25f, Screen.height*0.5f, Screen.height*0.5f),loading,ScaleMode.ScaleToFit,true);
				Destroy(texture);
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
				
				Application.LoadLevel("Menu");
			}
			
			
			if(tutorial)
			{
				// During the tutorial the home rect shows a skip button that ends it.
				if(GUI.Button(toggle[3]?rHome_on:rHome_off,skip,home))
				{
					StartCoroutine(wait(3));
					stop_MoveHand();
				}
			}
			
			// slotNo always shows the slot. slotNo1 shows it while editing, is blank during
			// playback and keeps "+N" while plusFlag is set.
			slotNo.GetComponent<TextMesh>().text = currentSlot.ToString();
			if(!play && !plusFlag)
			{
				slotNo1.GetComponent<TextMesh>().text = currentSlot.ToString();
			}
			else if(play)
			{
				slotNo1.GetComponent<TextMesh>().text = string.Empty;
			}
		}
		// The failure and not-supported notices are drawn even while recording.
		if(failed)
		{
			GUI.DrawTexture(new Rect(Screen.width*0.25f, Screen.height*0.25f, Screen.width*0.5f, Screen.height*0.5f), tf, ScaleMode.ScaleToFit, true);
		}
		if(ENSflag)
		{
			GUI.DrawTexture(new Rect(Screen.width*0.25f, Screen.height*0.25f, Screen.width*0.5f, Screen.height*0.5f), ENS, ScaleMode.ScaleToFit, true);
		}
	}
	
	/// <summary>
	/// Poses the rig from one slot: joint local rotations first, then handle positions by IKobjects
	/// index, then the robot's IK solver targets, and for the worm the whole hip hierarchy. The
	/// slot's arrays must hold at least as many entries as there are joints, handles and hierarchy
	/// transforms.
	/// </summary>
	public void load(int savePos)
	{
		
		int i=0;
		if(isRobo)
		{
			bipedIK.solvers.pelvis.rotationConstraint.rotation = saveArray[savePos].saveIKRotation;
		}
		
		foreach(GameObject go in RotJoints)
		{
			if(i<RotJoints.Length)
			{
				go.transform.localRotation = saveArray[savePos].saveRotations[i];
				
				
				if(go.name.Equals("Neck_Joint_1")  && isRobo)
				{
					Vector3 temp = go.transform.localPosition;
					// The robot neck's local y takes one of two fixed values, chosen by the sign
					// of the y that SaveToTimeline packed into the extra quaternion.
					if(saveArray[savePos].saveRotations[RotJoints.Length].y>0f)
					{
						temp.y = 0.05654216f;
					}
					else
					{
						temp.y = -0.1434578f;
					}
					go.transform.localPosition = temp;
				}
				i+=1;
				
				
			}
		}
		
		i=0;
		//position stuff
		for(int j=0;j<IKobjects.Length;j++)
		{
			GameObject go = IKobjects[j];
			// The Shadow handle keeps its position and takes its scale from the entry after its
			// own. SaveToTimeline writes that entry, but the next handle's position writes over
			// it, so the scale holds only while Shadow is the last handle.
			if(!go.name.Equals("Shadow"))
			{
				go.transform.position = saveArray[savePos].savePositions[i];
			}
			if(go.name.Equals("Shadow"))
			{
				go.transform.localScale = saveArray[savePos].savePositions[i+1];
			}
			
			
			// The look-at solver aims one unit below its handle.
			if(go.name.Equals("LookAt_IK"))
			{
				laik.solver.IKPosition = go.transform.position;
				laik.solver.IKPosition.y--;
			}
			
			// The hip's stored rotation is applied to GOD as well.
			if(go.name.Equals("Hip_Joint"))
			{
				go.transform.rotation = saveArray[savePos].saveIKRotation;
				
				GOD.transform.rotation = saveArray[savePos].saveIKRotation;
			}
			
			// For the robot the handles drive BipedIK directly. Each limb target takes its slot
			// position and the slot's single stored rotation, the pelvis takes the Hip_IK position
			// and the spine the Neck_IK position.
			if(isRobo)
			{
				if(go.name.Equals("Lft_Foot_IK"))
				{
					bipedIK.solvers.leftFoot.IKRotation = saveArray[savePos].saveIKRotation;
					bipedIK.solvers.leftFoot.IKPosition = saveArray[savePos].savePositions[i];
					
				}
				else if(go.name.Equals("Lft_Hand_IK"))
				{
					bipedIK.solvers.leftHand.IKPosition = saveArray[savePos].savePositions[i];
					bipedIK.solvers.leftHand.IKRotation = saveArray[savePos].saveIKRotation;
					
				}
				else if(go.name.Equals("Rght_Foot_IK"))
				{
					bipedIK.solvers.rightFoot.IKPosition = saveArray[savePos].savePositions[i];
					bipedIK.solvers.rightFoot.IKRotation = saveArray[savePos].saveIKRotation;
					
				}
				else if(go.name.Equals("Rght_Hand_IK"))
				{
					bipedIK.solvers.rightHand.IKPosition = saveArray[savePos].savePositions[i];
					bipedIK.solvers.rightHand.IKRotation = saveArray[savePos].saveIKRotation;
				}
				else if(go.name.Equals("Hip_IK"))
				{
					bipedIK.solvers.pelvis.positionConstraint.position = saveArray[savePos].savePositions[i];
					GOD.transform.rotation = saveArray[savePos].saveIKRotation;
				}
				else if(go.name.Equals("Neck_IK"))
				{
					bipedIK.solvers.spine.IKPosition = saveArray[savePos].savePositions[i];
				}
			}
			i+=1;
			
			
		}
		
		// The worm's spine solver and look-at IK are paused while the whole hip hierarchy is
		// written, so the solvers do not move the stored pose. They are switched back on only when
		// not playing.
		if(isWorm)
		{
			int k=0;
			
			IKobjects[2].GetComponent<SimpleIKSolver>().IsActive=false;
			TheObject.GetComponent<LookAtIK>().enabled=false;
			foreach(Transform child in allChildren)
			{
				child.position = saveArray[savePos].tsavePositions[k];
				child.rotation = saveArray[savePos].tsaveRotations[k];
				k++;
			}
			if(!play)
			{
				IKobjects[2].GetComponent<SimpleIKSolver>().IsActive=true;
				TheObject.GetComponent<LookAtIK>().enabled=true;
			}
		}
	}
	
	
	/// <summary>
	/// Saves the live pose into the current slot.
	/// </summary>
	public void save()
	{
		SaveToTimeline(currentSlot);
	}
	
	
	/// <summary>
	/// Copies the live rig into one slot: the hip hierarchy by index, each handle's position by
	/// IKobjects index together with the hip or pelvis rotation and the shadow scale, and every
	/// Rotatable joint's local rotation. The slot's arrays must already be large enough; nothing is
	/// resized here.
	/// </summary>
	public void SaveToTimeline(int savePos)
	{
		for(int j = 0; j < childPlayer.Length; j++)
		{
			saveArray[savePos].tsavePositions[j] = childPlayer[j].gameObject.transform.position;
			saveArray[savePos].tsaveRotations[j] = childPlayer[j].gameObject.transform.rotation;
		}
		
		int u =0;
		
		
		foreach(GameObject go in IKobjects)
		{
			if(u<IKobjects.Length)
			{
				saveArray[savePos].savePositions[u] = go.transform.position;
				if(go.name.Equals("Hip_IK"))
				{
					saveArray[savePos].saveIKRotation = bipedIK.solvers.pelvis.rotationConstraint.rotation;
				}
				if(go.name.Equals("Hip_Joint"))
				{
					saveArray[savePos].saveIKRotation = go.transform.rotation;
				}
				
				if(go.name.Equals("Shadow"))
				{
					saveArray[savePos].savePositions[u+1] = go.transform.localScale;
				}
				// Every slot's name is set to the current frame count, not to its own index.
				saveArray[savePos].name = saveNo.ToString();
				u+=1;
			}
		}
		u = 0;
		foreach(GameObject go in RotJoints)
		{
			if(u<RotJoints.Length)
			{
				saveArray[savePos].saveRotations[u] = go.transform.localRotation;
				if(go.name.Equals("Neck_Joint_1") && isRobo)
				{
					// The robot neck's local y is packed into a non-normalised quaternion (0, y,
					// 0, 0) after the last joint; load reads only its sign.
					saveArray[savePos].saveRotations[RotJoints.Length] = new Quaternion(0,go.transform.localPosition.y,0,0);
				}
				u+=1;
			}
		}
	}
	
	/// <summary>
	/// Keeps OnGUI blank for the first 0.2 s.
	/// </summary>
	public IEnumerator menuLoad()
	{
		yield return new WaitForSeconds(0.2f);
		menuWait = false;
	}
	
	/// <summary>
	/// Removes the frame-limit warning after 1.4 s.
	/// </summary>
	private IEnumerator warningWait()
	{
		yield return new WaitForSeconds(1.4f);
		Destroy(warn);
	}
	
	
	/// <summary>
	/// Advances one frame. On the last slot it appends a frame (saveNo + 1), unless saveNo has
	/// reached maxFrame; in that case it refreshes the onion skin and shows the limit warning. For
	/// example, with saveNo 3 on slot 3 it saves slot 3, sets saveNo and currentSlot to 4 and
	/// stamps an onion skin. It does not load, so the live pose becomes the new frame.
	/// </summary>
	public void NextFrame()
	{
		bool limitReached = false;
		bool lastFrameDel = false;
		// The dial turns by the slot number before it changes, which equals the new slot minus
		// one.
		d = (360f/saveNo)*currentSlot;
		d = 360-d;
		shuttleJog.transform.localEulerAngles = new Vector3(shuttleJog.transform.eulerAngles.x,shuttleJog.transform.eulerAngles.y,d);
		
		spineIKpos = saveArray[currentSlot].savePositions[2];
		if (saveFlag || currentSlot == saveNo) 
		{
			save ();
		}
		flag = false;
		
		for(int i=2;i<=saveNo+1;i++)
		{
			if(shadowObj[i]!=null)
				shadowObj[i].SetActive(false);
		}
		// Moving from the second-last slot onto the last one loads the last slot's stored pose.
		// The other way to land on a last slot is an append, which keeps the live pose.
		if(currentSlot==saveNo-1)
		{
			lastFrameDel = true;
		}
		if(currentSlot == saveNo)
		{
			if(saveNo == maxFrame)
			{
				updateOnionSkin(currentSlot+1);
				if(warn==null)
				{
					// The warning is built only once and destroyed by warningWait. Its width is
					// extent.x world units, half the view of a camera centred on x = 0.
					warn = new GameObject();
					warn.AddComponent<SpriteRenderer>();
					warn.GetComponent<SpriteRenderer>().sprite = Instantiate(Resources.Load("Frame_Limit_Reached", typeof(Sprite))) as Sprite;
					Vector3 temp1 = Vector3.one;
					extent = BGcam.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0f));
					temp1.x = extent.x/warn.renderer.bounds.size.x;
					temp1.y = temp1.x;
					
					warn.transform.localScale = temp1;
					warn.name = "warn";
					warn.transform.position = new Vector3(0f,0f,-9f);
					warn.GetComponent<SpriteRenderer>().sortingLayerID = 1;
					StartCoroutine("warningWait");
				}
				limitReached = true;
			}
			else
			{
				saveNo += 1;
				saveFlag = true;
				plusFlag = true;
				d = (360f/saveNo)*currentSlot;
				d = 360-d;
				shuttleJog.transform.localEulerAngles = new Vector3(shuttleJog.transform.eulerAngles.x,shuttleJog.transform.eulerAngles.y,d);
				limitReached = false;
			}
		}
		// At the limit the slot advances only when it is not already last; with saveNo 30 =
		// maxFrame, slot 30 stays on 30.
		if(saveNo == maxFrame)
		{
			if(currentSlot < saveNo)
			{
				currentSlot +=1;
			}
		}
		else if(currentSlot<=saveNo)
		{
			currentSlot += 1;
		}
		
		StartCoroutine(ResizeSlot());
		
		if (currentSlot == saveNo) 
		{
			if(shadowObj[currentSlot-1]!=null)
			{
				shadowObj[currentSlot-1].SetActive(true);
			}
		}
		else if(currentSlot<saveNo)
		{
			if(shadowObj[currentSlot+2]!=null)
			{
				shadowObj[currentSlot+2].SetActive(true);
			}
		}
		
		if(shadowObj[currentSlot]!=null)
		{
			shadowObj[currentSlot].SetActive(true);
		}
		// From slot 2 on, after an append or when the clone past the last frame is missing, the
		// current slot's onion skin is created or refreshed from the live pose, unless the limit
		// was hit.
		if(currentSlot>=2)
		{
			if( saveFlag || shadowObj[saveNo+1]==null)
			{
				if(!limitReached)
				{
					if(shadowObj[currentSlot]==null)
					{
						manageOnionSkin(currentSlot );
					}
					else 
					{
						updateOnionSkin(currentSlot);
					}
					EnablePlanes(false);
				}
			}
		}
		saveFlag = false;
		
		// The new slot is posed from storage, except when it is a last slot reached by appending
		// or at the limit.
		if(currentSlot<saveNo || lastFrameDel)
		{
			load(currentSlot);
			lastFrameDel = false;
		}
		EnablePlanes(true);
	}
	
	/// <summary>
	/// Refreshes an existing onion skin with the live pose, or creates one when the index is empty
	/// and below maxFrame. The parameter hides the currentSlot field.
	/// </summary>
	public void updateOnionSkin(int currentSlot)
	{
		if(shadowObj[currentSlot] == null)
		{
			if(currentSlot<maxFrame)
			{
				manageOnionSkin(currentSlot);
			}
		}
		else
		{
			bool temp1 = false;
			// GetComponentsInChildren without includeInactive skips inactive objects, so a hidden
			// clone is switched on for the copy and off again afterwards.
			if(!shadowObj[currentSlot].activeSelf)
			{
				shadowObj[currentSlot].SetActive(true);
				temp1 = true;
			}
			Transform shadowHip = shadowObj[currentSlot].transform.FindChild("Hip_Joint");
			childShadow = shadowHip.GetComponentsInChildren<Transform>();
			for(int i = 0; i < childPlayer.Length; i++)
			{
				childShadow[i].gameObject.transform.position = childPlayer[i].gameObject.transform.position;
				childShadow[i].gameObject.transform.rotation = childPlayer[i].gameObject.transform.rotation;
			}
			
			if(temp1)
				shadowObj[currentSlot].SetActive(false);
		}
	}
	
	/// <summary>
	/// Replaces the onion skin at an index with a fresh translucent copy of the live player. The
	/// copy has its IK disabled, its materials at 0.17 alpha and every transform on Ignore Raycast.
	/// The parameter hides the currentSlot field.
	/// </summary>
	public void manageOnionSkin(int currentSlot)
	{
		EnablePlanes(false);
		if(shadowObj[currentSlot]!=null)
		{
			
			Destroy(shadowObj[currentSlot]);
		}
		shader2 = Shader.Find("Sprites/Diffuse");
		
		
		
		Color tempColor = no.renderer.material.color;
		tempColor.a=0.18f;
		
		no.renderer.material.color = tempColor;
		// The shared label is set to index - 1 just before Instantiate, so the clone keeps that
		// number; the player's own label is blanked right after.
		no.GetComponent<TextMesh>().text = (currentSlot-1).ToString();
		lights[0].SetActive(false);
		lights[1].SetActive(false);
		shadowObj[currentSlot] = (GameObject)Instantiate(TheObject,TheObject.transform.position,TheObject.transform.rotation);
		lights[0].SetActive(true);
		lights[1].SetActive(true);
		no.GetComponent<TextMesh>().text = " ";
		
		
		if(isRobo)
		{
			shadowObj[currentSlot].GetComponent<BipedIK>().enabled=false;
		}
		else if(isWorm)
		{
			shadowObj[currentSlot].transform.FindChild("Hip_Joint").transform.FindChild("Spine_IK").gameObject.GetComponent<SimpleIKSolver>().enabled=false;
		}
		shadowObj[currentSlot].GetComponent<LookAtIK>().enabled=false;
		
		shadowObj[currentSlot].name = "Shadow"+currentSlot;
		shadowObj[currentSlot].tag = "Shadow";
		foreach(Transform child in shadowObj[currentSlot].transform)
		{
			if(child.name!="Hip_Joint")
			{
				for(int h=0;h<child.renderer.materials.Length;h++)
				{
					Color temp = child.renderer.materials[h].color;
					temp.a=0.17f;
					child.renderer.materials[h].color = temp;
					child.renderer.materials[h].shader = shader2;
				}
			}
			
		}
		Transform[] allChildren = new Transform[50];
		allChildren = shadowObj[currentSlot].GetComponentsInChildren<Transform>();
		
		foreach(Transform child in allChildren)
		{
			child.gameObject.layer=LayerMask.NameToLayer("Ignore Raycast");
		}
		EnablePlanes(true);
	}
	
	
	
	/// <summary>
	/// Dial jump to slot cs without stepping through the slots in between. It saves when needed and
	/// restores the spine handle when flag is false. If a save happened it refreshes the onion skin
	/// at cs + 2, then shows the neighbouring clones and poses cs. During playback it only stops.
	/// </summary>
	public void PrevframeDial(int cs)
	{
		if(!play)
		{
			spineIKpos = saveArray[currentSlot].savePositions[2];
			if (saveFlag || currentSlot == saveNo) 
			{
				save();
				saveFlag=true;
			}
			
			// spineIKpos was read from the slot before save overwrote it, so this puts the spine
			// handle and the stored value back to what the slot held.
			if(!flag && currentSlot!=saveNo)
			{
				IKobjects[2].transform.position = spineIKpos;
				saveArray[currentSlot].savePositions[2] = spineIKpos;
			}
			
			flag = false;
			
			currentSlot = cs;
			if(currentSlot>=1 || cs ==1)
			{
				if(saveFlag)
				{
					updateOnionSkin(currentSlot + 2);
					
				}
			}
			for(int i=2;i<=saveNo+1;i++)
			{
				if(shadowObj[i]!=null)
					shadowObj[i].SetActive(false);
			}
			if(currentSlot < saveNo)
			{
				if(shadowObj[currentSlot+2]!=null)
				{
					shadowObj[currentSlot+2].SetActive(true);
				}
			}
			else if(currentSlot==saveNo)
			{
				if(shadowObj[currentSlot-1]!=null)
				{
					shadowObj[currentSlot-1].SetActive(true);
				}
			}
			if(shadowObj[currentSlot]!=null)
			{
				shadowObj[currentSlot].SetActive(true);
			}
			saveFlag=false;
			load(currentSlot);
		}
		else
		{
			StopPlay();
		}
	}
	
	/// <summary>
	/// Dial jump forward to slot cs. When os is not 0, it names the onion skin to refresh instead
	/// of cs. Otherwise this follows PrevframeDial, except that spineIKpos is whatever the last
	/// navigation left.
	/// </summary>
	public void NextFrameDial(int cs,int os)
	{
		if(!play)
		{
			if (saveFlag || currentSlot == saveNo) 
			{
				save();
				saveFlag=true;
			}
			
			if(!flag && currentSlot!=saveNo)
			{
				IKobjects[2].transform.position = spineIKpos;
				saveArray[currentSlot].savePositions[2] = spineIKpos;
			}
			
			flag = false;
			
			currentSlot = cs;
			
			if(currentSlot>=2 || os!=0)
			{
				if(saveFlag)
				{
					if(os!=0)
					{
						updateOnionSkin(os);
					}
					else
					{
						updateOnionSkin(currentSlot);
					}
				}
			}
			for(int i=2;i<=saveNo+1;i++)
			{
				if(shadowObj[i]!=null)
					shadowObj[i].SetActive(false);
			}
			if(currentSlot == saveNo)
			{
				if(shadowObj[currentSlot - 1] != null)
				{
					shadowObj[currentSlot-1].SetActive(true);
				}
			}
			else if(currentSlot<saveNo)
			{
				if(shadowObj[currentSlot+2]!=null)
				{
					shadowObj[currentSlot+2].SetActive(true);
				}
			}
			if(shadowObj[currentSlot]!=null)
			{
				shadowObj[currentSlot].SetActive(true);
			}
			saveFlag=false;
			load(currentSlot);
		}
		else
		{	
			StopPlay();
			
		}
		
	}
	
	/// <summary>
	/// Toggles looping playback. Started while stopped, it stamps an onion skin of the current
	/// pose, moves the player to Ignore Raycast and starts the audio. Started while playing, it
	/// restores the editing state. It then flips play, saves the current slot and, while play
	/// holds, steps through the slots every 0.084 s.
	/// </summary>
	private IEnumerator Play()
	{
		
		if(!play)
		{
			manageOnionSkin(currentSlot+1);
			foreach(Transform child in allChild)
			{
				child.gameObject.layer=LayerMask.NameToLayer("Ignore Raycast");
			}
			audio.Play();
		}
		else
		{
			
			foreach(Transform child in allChild)
			{
				child.gameObject.layer=LayerMask.NameToLayer("Default");
			}
			
			
			shadow.SetActive(true);
			audio.Stop();
			if(isWorm)
			{
				IKobjects[2].GetComponent<SimpleIKSolver>().IsActive=true;
				TheObject.GetComponent<LookAtIK>().enabled=true;
			}
		}
		play=!play;
		EnablePlanes(!play);
		
		save();
		int count =0;
		for(int i=2;i<=saveNo+1;i++)
		{
			if(shadowObj[i]!=null)
			{
				shadowObj[i].SetActive(false);
			}
		}
		for(int i=1;i<=saveNo && play;i++)
		{
			count +=1;
			currentSlot = i;
			d = (360f/saveNo)*currentSlot;
			d = 360-d;
			shuttleJog.transform.localEulerAngles = new Vector3(shuttleJog.transform.eulerAngles.x,shuttleJog.transform.eulerAngles.y,d);
			if(saveNo!=1)
			{
				load(i);
			}
			yield return new WaitForSeconds(0.084f);
			// Reaching the last slot restarts from slot 1, so playback loops until play is
			// cleared. In the tutorial it stops once more than five frames have played: with
			// saveNo 4 the count is 8 at the second end, giving two passes, and play stays true.
			if(currentSlot == saveNo )
			{
				if(!tutorial || count<=5)
				{
					i = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Switches the drag planes, the look-at plane, GOD and its collider together. They are turned
	/// off around cloning and during playback.
	/// </summary>
	public void EnablePlanes(bool c)
	{
		if(c)
		{
			foreach(GameObject go in planes)
			{
				go.SetActive(true);
			}
			laikPlane.SetActive(true);
			GOD.SetActive(true);
			GOD_Collider.SetActive(true);
		}
		else
		{
			foreach(GameObject go in planes)
			{
				go.SetActive(false);
			}
			laikPlane.SetActive(false);
			GOD.SetActive(false);
			GOD_Collider.SetActive(false);
		}
	}
	
	/// <summary>
	/// Scripted tutorial. A hand sprite glides to a handle, and the handle's plane glows while the
	/// hand drags it. The hand then moves to the next button and NextFrame is called; this repeats
	/// over three frames before playing. Each glide raises tlerp from 0 to 1 by Time.deltaTime
	/// times a rate, so a rate of 0.9 takes about 1.1 s.
	/// </summary>
	private IEnumerator MoveHand_2()
	{
		tc+=1;
		PlayerPrefs.SetInt("tc",tc);
		BG.SetActive(false);
		
		stage.SetActive(false);
		IKobjects[3].SetActive(false);
		tutorial = true;
		colliderPlane.SetActive(true);
		tlerp = 0;
		GameObject Plane = GameObject.Find("SpinePlane");
		yield return null;
		while(tlerp <= 1)
		{
			hand.transform.position  = Vector3.Lerp(new Vector3(6,7,hand.transform.position.z), new Vector3(tSpine.transform.position.x,tSpine.transform.position.y,hand.transform.position.z), tlerp);
			tlerp += Time.deltaTime;
			yield return null;
		}
		tutLabels[0].SetActive(true);
		yield return new WaitForSeconds(0.4f);
		yield return null;
		Material current = Plane.renderer.material;
		Plane.renderer.material = glow;
		tlerp =0;
		float tlerp1 = 0;
		Vector3 tempPos = tSpine.transform.position;
		yield return null;
		// The handle is lerped from its current position with a slowly growing t, so it eases
		// toward the target without reaching it exactly. tlerp1 is only about 0.22 when tlerp hits
		// 1.
		while(tlerp <= 1)
		{
			IKobjects[2].transform.position  = Vector3.Lerp(new Vector3(IKobjects[2].transform.position.x,IKobjects[2].transform.position.y,IKobjects[2].transform.position.z), new Vector3(1.5f,-2.8f,IKobjects[2].transform.position.z), tlerp1);
			yield return null;
			hand.transform.position = new Vector3(tSpine.transform.position.x,tSpine.transform.position.y,hand.transform.position.z);
			tlerp += Time.deltaTime*0.9f;
			tlerp1 += Time.deltaTime*0.2f;
		}
		
		Plane.renderer.material = current;
		yield return new WaitForSeconds(0.4f);
		tutLabels[0].SetActive(false);
		tlerp =0;
		while(tlerp <= 1)
		{
			
			hand.transform.position  = Vector3.Lerp(new Vector3(tSpine.transform.position.x,tSpine.transform.position.y,hand.transform.position.z), new Vector3(nextWorld.x,nextWorld.y,hand.transform.position.z), tlerp);
			tlerp += Time.deltaTime*1f;
			
			yield return null;
		}
		
		// wait(2) shows the next button pressed for 0.1 s before NextFrame runs, as a tap would.
		yield return StartCoroutine(wait(2));
		NextFrame();
		
		tutLabels[4].SetActive(true);
		yield return new WaitForSeconds(0.85f);
		tutLabels[4].SetActive(false);
		tlerp =0;
		while(tlerp <= 1)
		{
			
			hand.transform.position  = Vector3.Lerp(new Vector3(nextWorld.x,nextWorld.y,hand.transform.position.z), new Vector3(tHip.transform.position.x,tHip.transform.position.y,hand.transform.position.z), tlerp);
			tlerp += Time.deltaTime*0.9f;
			
			yield return null;
		}
		tutLabels[0].SetActive(true);
		yield return new WaitForSeconds(0.4f);
		
		tlerp =0;
		
		yield return null;
		tempPos = tHip.transform.position;
		// The hip drag swaps the plane held by move_worm on tHip to the glow material and back
		// afterwards.
		current = tHip.GetComponent<move_worm>().Plane.renderer.material;
		tHip.GetComponent<move_worm>().Plane.renderer.material = glow;
		while(tlerp <= 1)
		{
			
			tHip.transform.position  = Vector3.Lerp(new Vector3(tempPos.x, tempPos.y,tHip.transform.position.z), new Vector3(1.9f,-1.1f,tHip.transform.position.z), tlerp);
			hand.transform.position = new Vector3(tHip.transform.position.x,tHip.transform.position.y,hand.transform.position.z);
			tlerp += Time.deltaTime*0.9f;
			yield return null;
		}
		
		
		
		tHip.GetComponent<move_worm>().Plane.renderer.material = current;
		yield return new WaitForSeconds(0.4f);
		tutLabels[0].SetActive(false);
		tlerp =0;
		yield return null;
		while(tlerp <= 1)
		{
			hand.transform.position  = Vector3.Lerp(new Vector3(tHip.transform.position.x,tHip.transform.position.y,hand.transform.position.z), new Vector3(nextWorld.x,nextWorld.y,hand.transform.position.z), tlerp);
			tlerp += Time.deltaTime;
			
			yield return null;
		}
		
		tutLabels[4].SetActive(true);
		yield return  StartCoroutine(wait(2));
		NextFrame();
		yield return new WaitForSeconds(0.85f);
		tutLabels[4].SetActive(false);
		tlerp =0;
		while(tlerp <= 1)
		{
			
			hand.transform.position  = Vector3.Lerp(new Vector3(nextWorld.x,nextWorld.y,hand.transform.position.z), new Vector3(tHip.transform.position.x,tHip.transform.position.y,hand.transform.position.z), tlerp);
			tlerp += Time.deltaTime*0.9f;
			yield return null;
		}
		
		
		tutLabels[0].SetActive(true);
		
		current = tHip.GetComponent<move_worm>().Plane.renderer.material;
		tHip.GetComponent<move_worm>().Plane.renderer.material = glow;
		tlerp =0;
		tempPos = tHip.transform.position;
		yield return new WaitForSeconds(0.4f);
		while(tlerp <= 1)
		{
			
			tHip.transform.position  = Vector3.Lerp(new Vector3(tempPos.x,tempPos.y,tHip.transform.position.z), new Vector3(4.7f,-4.3f,tHip.transform.position.z), tlerp);
			
			hand.transform.position = new Vector3(tHip.transform.position.x,tHip.transform.position.y,hand.transform.position.z);
			tlerp += Time.deltaTime*0.9f;
			yield return null;
		}
		
		yield return new WaitForSeconds(0.4f);
		tutLabels[0].SetActive(false);
		tHip.GetComponent<move_worm>().Plane.renderer.material = current;
		
		tlerp =0;
		
		while(tlerp <= 1)
		{
			
			hand.transform.position  = Vector3.Lerp(new Vector3(tHip.transform.position.x,tHip.transform.position.y,hand.transform.position.z), new Vector3(nextWorld.x,nextWorld.y,hand.transform.position.z), tlerp);
			tlerp += Time.deltaTime*1.2f;
			
			yield return null;
			
		}
		
		tutLabels[4].SetActive(true);
		yield return StartCoroutine(wait(2));
		NextFrame();
		tlerp = 0;
		Plane = GameObject.Find("SpinePlane");
		yield return new WaitForSeconds(0.85f);
		tutLabels[4].SetActive(false);
		while(tlerp <= 1)
		{
			
			hand.transform.position  = Vector3.Lerp(new Vector3(nextWorld.x,nextWorld.y,hand.transform.position.z), new Vector3(tSpine.transform.position.x,tSpine.transform.position.y,hand.transform.position.z), tlerp);
			tlerp += Time.deltaTime;
			
			yield return null;
		}
		
		
		
		
		tutLabels[0].SetActive(true);
		
		yield return new WaitForSeconds(0.4f);
		
		current = Plane.renderer.material;
		Plane.renderer.material = glow;
		tlerp =0;
		
		tlerp1 = 0;
		
		tempPos = tSpine.transform.position;
		while(tlerp <= 1)
		{
			
			IKobjects[2].transform.position  = Vector3.Lerp(new Vector3(IKobjects[2].transform.position.x,IKobjects[2].transform.position.y,IKobjects[2].transform.position.z), new Vector3(5f,-1.7f,IKobjects[2].transform.position.z), tlerp1);
			yield return null;
			
			hand.transform.position = new Vector3(tSpine.transform.position.x-0.22f,tSpine.transform.position.y,hand.transform.position.z);
			
			tlerp += Time.deltaTime*0.9f;
			tlerp1 += Time.deltaTime*0.25f;
			
		}
		Plane.renderer.material = current;
		yield return new WaitForSeconds(0.4f);
		tutLabels[0].SetActive(false);
		tlerp =0;
		while(tlerp <= 1)
		{
			
			hand.transform.position  = Vector3.Lerp(new Vector3(tSpine.transform.position.x,tSpine.transform.position.y,hand.transform.position.z), new Vector3(playWorld.x,playWorld.y,hand.transform.position.z), tlerp);
			tlerp += Time.deltaTime;
			
			yield return null;
			
		}
		
		tutLabels[3].SetActive(true);
		yield return new WaitForSeconds(0.32f);
		hand.SetActive(false);
		// The first Play runs two passes through the frames, since tutorial is set, and leaves
		// play true. The second Play sees play true and restores the editing state.
		yield return StartCoroutine(Play());
		yield return StartCoroutine(Play());
		yield return null;
		yield return null;
		tutLabels[3].SetActive(false);
		BG.SetActive(true);
		stage.SetActive(true);
		colliderPlane.SetActive(false);
		// The tutorial's frames are cleared with reset, and the tutorial objects are destroyed.
		reset(true);
		
		IKobjects[3].SetActive(true);
		
		tutorial = false;
		Destroy(tutLabels[3].transform.parent.gameObject);
	}
	
	/// <summary>
	/// Skips the tutorial: stops playback, ends the tutorial coroutine and hides its labels and
	/// hand. It then brings back the background and stage, clears the frames and destroys the
	/// tutorial objects.
	/// </summary>
	public void stop_MoveHand()
	{
		if(play)
		{
			StopPlay();
		}
		
		StopCoroutine("MoveHand_2");
		tutLabels[3].transform.parent.gameObject.SetActive(false);
		
		hand.SetActive(false);
		BG.SetActive(true);
		stage.SetActive(true);
		
		colliderPlane.SetActive(false);
		reset(true);
		
		IKobjects[3].SetActive(true);
		
		tutorial = false;
		Destroy(tutLabels[3].transform.parent.gameObject);
	}
	
	/// <summary>
	/// Starts the failure notice only when one is not already showing.
	/// </summary>
	public void startWarningWait()
	{
		if(!failed)
		{
			StartCoroutine(warningWaitSave());
		}
		
	}
}
