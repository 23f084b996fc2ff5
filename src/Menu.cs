/*
 * Runs a menu screen drawn with Unity's immediate-mode GUI. Start records the starting pose of
 * several IK handles, fits the purchase panel and the background sprite to the camera view,
 * restores saved thumbnails from PlayerPrefs and picks button textures from the purchase flags.
 * Update rebuilds every button rectangle each frame from the screen size and, while a swipe panel
 * is shown, watches two-finger touches and checks the swipe in verifyPG. OnGUI draws a
 * three-by-three grid of scene buttons and a column of side buttons: a scene click stores a scene
 * number and loads a level, or opens a purchase panel when that character is not bought. Shared
 * flags (PGflag, isIapPurchase, completed, menuWait, callNo and the IAP component's failed) decide
 * what OnGUI draws and which clicks it accepts; warningWaitMenu later closes the purchase panel
 * and restores input.
 */
using UnityEngine;
using System.Collections;
using System;


public class Menu : MonoBehaviour{
	
	/// <summary>
	/// Set true while menuLoad waits and after takeSnapShot captures the screen; menuLoad sets it
	/// back to false.
	/// </summary>
	private bool isj;
	/// <summary>
	/// Purchase flags start false in Start and are then read from PlayerPrefs through PlayerPrefsX
	/// when their keys exist.
	/// </summary>
	public bool penguinPurchased ;
	public bool roboPurchased ;

	public Texture  video_on, video_off;
	/// <summary>
	/// Start captures the pose of each IK handle and resetIkHandels restores it; vTurn is turned to
	/// 180 degrees around Y before a robot purchase panel is shown.
	/// </summary>
	public GameObject vTurn , vHipIK , vLFtIK , vRFtIK , vLhdIK , vRHdIK , vNckIK ;
	private Vector3 vHipP, vLFtP, vRFtP, vLHdP, vRHdP, vNckP;
	private Quaternion vHipR, vLFtR, vRFtR, vLHdR, vRHdR, vNckR;
	public Texture border, shadow, background, play;
	/// <summary>
	/// Thumbnails that become GUIStyle backgrounds in Start; scene9, scene12 and scene10 are
	/// replaced when a saved image exists under keys "9", "12" and "10".
	/// </summary>
	public Texture2D loading, loadingN , blur , scene1 , scene4 , scene5 , scene8 , penSwitchNew , penSwitchPre  , roboSwitchNew , roboSwitchPre , scene9 , scene12 , everOn , everOff , scene2  , scene6  , scene10   ;
	public Sprite sppr;
	public Texture2D bbg;
	/// <summary>
	/// Start moves sppr169 into sppr and bg169 into sppr1 and nulls the originals; sppr is the BG
	/// sprite while a purchase panel or the opening delay is shown, and sppr1 is the normal
	/// background.
	/// </summary>
	public Sprite sppr1 , sppr169 , bg169;
	public Texture tf, rate_off, rate_on, mail_off, mail_on, help_off, help_on;
	private GameObject dummy;
	
	/// <summary>
	/// One style per scene button; the style's normal background is the picture the button shows.
	/// </summary>
	public GUIStyle bt1, bt4, bt5, bt8, bt9, bt12, bt2, bt6, bt10;
	/// <summary>
	/// Zero means no level chosen; any other value makes the end of OnGUI draw the loading overlay
	/// and load a scene.
	/// </summary>
	private int lvl = 0;
	/// <summary>
	/// Copied from the IAP component on the main camera at the start of every OnGUI call; while
	/// true, scene clicks do nothing.
	/// </summary>
	private bool failed;
	/// <summary>
	/// Rebuilt in every Update. Each _off rect is the resting button, _on the enlarged pressed
	/// version, rs rects are shadows offset down and right, and the a rects are inset click areas
	/// for scenes 9, 12 and 10.
	/// </summary>
	private Rect  ever_off, ever_on, rScene1_off , rScene1_on, rScene4_off , rScene4_on, rScene5_off , rScene5_on, rScene8_off , rScene8_on , rScene9_off , rScene9_on , rScene12_off , rScene12_on, rScene2_off , rScene2_on, rScene6_off , rScene6_on, rScene10_off , rScene10_on, rsScene1_off , rsScene1_on, rsScene4_off , rsScene4_on, rsScene5_off , rsScene5_on, rsScene8_off , rsScene8_on , rsScene9_off , rsScene9_on , rsScene12_off , rScene9a_off , rScene9a_on , rScene12a_off , rsScene12_on, rsScene2_off , rsScene2_on, rsScene6_off , rsScene6_on, rsScene10_off , rsScene10_on , rScene12a_on , rScene10a_off , rScene10a_on , rVideo_off , rVideo_on , rHelp_off , rHelp_on , rMail_off , rMail_on , rRate_off , rRate_on, rWindow;
	private float currentWidth = 0f, newWidth = 0f, diag = 0f, dpi = 0f;
	private GameObject[] text;
	private GameObject VP;
	private bool video = false;
	/// <summary>
	/// Width left in rWindow after three button columns; it is split into the left margin and the
	/// two column gaps.
	/// </summary>
	private float wd;
	
	/// <summary>
	/// Stays true until menuLoad finishes; the scene grid is neither drawn nor clickable before
	/// then.
	/// </summary>
	private bool menuWait = true ;
	
	private GameObject PG;
	/// <summary>
	/// True while a swipe panel is shown; it hides the scene grid and lets Update track touches.
	/// </summary>
	private bool PGflag;
	/// <summary>
	/// Screen-pixel positions recorded at touch start and touch end, compared in verifyPG.
	/// </summary>
	private Vector3 startPosition, finishPosition;
	private bool isFinished = false, PGcleared = false;
	/// <summary>
	/// Index 0 to 3 of the swipe panel chosen by genPG, also used to hide it again.
	/// </summary>
	private int ch;
	/// <summary>
	/// Indexed by each child's name parsed as an integer, not by child order.
	/// </summary>
	private GameObject[] PGs = new GameObject[4];
	/// <summary>
	/// 0 means idle. Values 1, 2, 3 and 5 choose the action verifyPG runs after a good swipe and
	/// which single side button stays visible; 4 is set when a purchase panel opens, which hides
	/// all four side buttons.
	/// </summary>
	public int callNo = 0;
	public GameObject BG;
	public Camera BGcam;
	public GameObject IAP, price, PIAP, RIAP , IAPCam ;
	/// <summary>
	/// Replaced in Start by every object tagged "level", so the 20-slot array is discarded.
	/// </summary>
	private GameObject[] level = new GameObject[20];
	/// <summary>
	/// False while a purchase panel is open, blocking scene clicks; warningWaitMenu sets it back to
	/// true.
	/// </summary>
	public bool completed = true ;
	/// <summary>
	/// Pressed-state flags flipped for 0.11 s by wait: indices 0 to 8 belong to scene buttons, 9 to
	/// 12 to the side buttons.
	/// </summary>
	private bool [] toggle = new bool [15];
	
	public bool isIapPurchase = false;
	
	
	void Start() {
		
		// Defaults used when PlayerPrefs has no saved purchase state.
		penguinPurchased = false ;
		roboPurchased = false ;
		
		// Record world positions and rotations so resetIkHandels can return the handles to this
		// pose.
		vHipP = vHipIK.transform.position ; 
		vNckP = vNckIK.transform.position ; 
		vLFtP = vLFtIK.transform.position ; 
		vRFtP = vRFtIK.transform.position ; 
		vLHdP = vLhdIK.transform.position ;
		vRHdP = vRHdIK.transform.position ; 
		vHipR = vHipIK.transform.rotation ; 
		vNckR = vNckIK.transform.rotation ; 
		vLFtR = vLFtIK.transform.rotation ; 
		vRFtR = vRFtIK.transform.rotation ; 
		vLHdR = vLhdIK.transform.rotation ;
		vRHdR = vRHdIK.transform.rotation ; 
		
		
		lvl = 0;
		BG = GameObject.FindGameObjectWithTag("BG") ;  
		level = GameObject.FindGameObjectsWithTag("level");
		
		text = 	GameObject.FindGameObjectsWithTag("text");
		VP = GameObject.FindGameObjectWithTag("video");
		
		// The purchase panel's parent stays hidden until a locked scene button is pressed.
		IAP.transform.parent.gameObject.SetActive(false);
		
		Vector3 rescale = Vector3.one;
		// The world point at the top-right screen corner; its x and y serve as the visible half
		// width and half height, which holds when the camera is centred on the origin.
		Vector3 extent = BGcam.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		// Uniform scale making the sprite 0.8 of extent.x wide, e.g. extent.x 5 and a sprite 2
		// units wide gives 0.8 * 5 / 2 = 2.0.
		rescale.x = 0.8f * extent.x / IAP.GetComponent<SpriteRenderer>().renderer.bounds.size.x ;
		rescale.y = rescale.x;
		IAP.transform.localScale = rescale ;
		// If the scaled sprite still reaches above the screen top, shrink it in steps of 0.055
		// until its top is below extent.y; bounds are read again each pass because the scale
		// changed.
		while(extent.y <= IAP.renderer.bounds.max.y)
		{
			Debug.Log("rescaling");
			rescale.x -= 0.055f ;
			rescale.y = rescale.x ;
			IAP.transform.localScale = rescale;
		}
		
		
		
		
		// Each of the first four children must be named "0" to "3": another name makes Parse throw
		// or the index fall outside the array, and a duplicate name overwrites a slot and leaves
		// another null.
		PG = GameObject.FindGameObjectWithTag("PG") ; 
		for(int c = 0 ; c < 4 ; c++)
			PGs[System.Int32.Parse(PG.transform.GetChild(c).name)] = PG.transform.GetChild(c).gameObject ;
		
		// Saved thumbnails are Base64-encoded image bytes; a missing key returns an empty string,
		// so the texture set in the inspector is kept.
		String s9 = PlayerPrefs.GetString("9" );
		String s12 = PlayerPrefs.GetString("12");
		String s10 = PlayerPrefs.GetString("10");
		
		
		
		
		byte[] data ;
		
		int sw = Screen.width;
		int sh = Screen.height;
		
		
		if(s9 != string.Empty)
		{
			data = System.Convert.FromBase64String(s9);
			// The starting size is only provisional, because LoadImage resizes the texture to the
			// decoded image; Compress(false) then compresses it at normal quality.
			scene9 = new Texture2D (sw * 2 /5, sh * 3 /5 , TextureFormat.RGB24 , false);
			scene9.LoadImage(data);
			scene9.Compress(false);
		}
		
		if(s12 != string.Empty)
		{
			data = System.Convert.FromBase64String(s12);
			scene12 = new Texture2D (sw * 2 /5, sh * 3 /5 , TextureFormat.RGB24 , false);
			scene12.LoadImage(data);
			scene12.Compress(false);
		}
		
		if(s10 != string.Empty)
		{
			data = System.Convert.FromBase64String(s10);
			scene10 = new Texture2D (sw * 2 /5, sh * 3 /5 , TextureFormat.RGB24 , false);
			scene10.LoadImage(data);
			scene10.Compress(false);
		}
		// Drop references to the decoded bytes and strings once the textures are built.
		data = null;
		s9 = string.Empty;
		s10 = string.Empty;
		s12 = string.Empty;
		
		
		
		// Found here while still active, because GameObject.Find does not return inactive objects
		// and it is deactivated further down.
		dummy = GameObject.Find("dummy");
		
		
		
		// Must run after the decoding above so restored thumbnails, not the inspector ones, become
		// the button pictures.
		bt1.normal.background = scene1 ;
		bt4.normal.background = scene4 ;
		bt5.normal.background = scene5 ;
		bt8.normal.background = scene8 ;
		bt9.normal.background = scene9 ;
		bt12.normal.background = scene12 ;
		bt2.normal.background = scene2 ;
		bt6.normal.background = scene6 ;
		bt10.normal.background  = scene10 ;
		
		
		for( int i = 0 ; i < 15 ; i++)
			toggle[i] = false ;
		
		if( PlayerPrefs.HasKey("penguinPurchased") )
		{
			penguinPurchased = PlayerPrefsX.GetBool("penguinPurchased");
		}
		
		if( PlayerPrefs.HasKey("roboPurchased") )
			roboPurchased = PlayerPrefsX.GetBool("roboPurchased");
		
		
		// A bought character switches two of its three buttons to other textures; bt12 and bt10
		// keep their thumbnails.
		if(penguinPurchased)
		{
			bt4.normal.background = penSwitchNew ;
			bt8.normal.background = penSwitchPre ;
		}
		
		if(roboPurchased)
		{
			bt2.normal.background = roboSwitchNew ;
			bt6.normal.background = roboSwitchPre ;
		}
		
		
		
		
		
		// sppr becomes the overlay background and sppr1 the normal one; the source fields are
		// cleared afterwards.
		sppr = sppr169;
		sppr169 = null;
		sppr1 = bg169;
		bg169 = null;
		
		
		BG.GetComponent<SpriteRenderer>().sprite = sppr1 ; 
		
		dummy.SetActive(false);
		
		
		// Stretch BG to slightly more than twice the half extents so it covers the view, e.g.
		// extent (5, 3) and a sprite 4 by 3 units gives scale (2.03 * 5 / 4, 2.04 * 3 / 3) =
		// (2.5375, 2.04).
		rescale = Vector3.one;
		rescale.z = 1.0f;
		rescale.x = 2.03f * extent.x / BG.GetComponent("SpriteRenderer").renderer.bounds.size.x ;
		rescale.y = 2.04f * extent.y / BG.GetComponent("SpriteRenderer").renderer.bounds.size.y ;
		BG.transform.localScale = rescale ;
		
		// Until this coroutine clears menuWait, OnGUI draws no scene buttons.
		StartCoroutine(menuLoad());                            
	}
	
	
	/// <summary>
	/// Shows one of the four swipe panels at random (Random.Range with ints excludes 4, so 0 to 3)
	/// and sets PGflag so Update tracks touches and OnGUI hides the scene grid.
	/// </summary>
	public void genPG()
	{
		PGflag = true;
		PGcleared = false;
		ch = UnityEngine.Random.Range(0,4) ; 
		PGs[ch].SetActive(true) ;  
	}
	
	/// <summary>
	/// Each panel requires a swipe in its own direction longer than 40% of a screen size: 0 needs y
	/// to fall, 1 needs x to fall, 2 needs x to rise, 3 needs y to rise. Vertical swipes are
	/// measured against Screen.width and horizontal ones against Screen.height, so at 1920x1080
	/// case 1 needs more than 432 pixels to the left.
	/// </summary>
	private void verifyPG()
	{
		switch(ch)
		{
		case 0: 
			if( (finishPosition.y < startPosition.y) && (Mathf.Abs(startPosition.y - finishPosition.y) > 0.4f * Screen.width) )
				PGcleared = true ;
			
			break;
			
		case 1: 
			if( (finishPosition.x < startPosition.x) && (Mathf.Abs(startPosition.x - finishPosition.x) > 0.4f * Screen.height) )
				PGcleared = true ;
			
			break;
			
		case 2: 
			if( (finishPosition.x > startPosition.x) && (Mathf.Abs(startPosition.x - finishPosition.x) > 0.4f * Screen.height) )
				PGcleared = true ;
			
			break;
			
		case 3: 
			if( (finishPosition.y > startPosition.y) && (Mathf.Abs(startPosition.y - finishPosition.y) > 0.4f * Screen.width) )
				PGcleared = true ;
			
			break;
		}
		
		// A good swipe hides the panel, restores the background, runs the action chosen by callNo
		// and resets callNo to 0; callNo 4 or any other value runs no action.
		if(PGcleared)
		{
			PGflag = false;
			PGs[ch].SetActive(false) ;
			// Reads sppr1 from the Menu on the main camera rather than from this instance.
			BG.GetComponent<SpriteRenderer>().sprite = Camera.main.GetComponent<Menu>().sppr1 ; 
			
			
			if(callNo == 1)   // rate us 
				Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software");
			if(callNo == 2)   // contact us 
				Application.OpenURL("http://www.telrerio.example/contact");
			
			if(callNo == 3)  // Everyplay 
				Everyplay.Show();
			
			if(callNo == 5)  // video tutorials 
				Application.OpenURL("http://www.telrerio.example/products/animate-me-tutorials");
			
			callNo = 0;
		}
	}
	
	
	void Update(){
		
		
		
		// GetKey is polled every frame, so the app quits in any frame in which Escape is held.
		if(Input.GetKey(KeyCode.Escape))
		{
			Application.Quit(); 
			
		}
		
		
		if(PGflag)
		{		
			
			
			// Touches are sampled only when exactly two fingers are down, and positions come from
			// Input.mousePosition rather than from the touch itself.
			if(Input.touchCount == 2)
			{
				
				
				foreach(Touch touch in Input.touches)
				{
					// An ending touch records the finish point and raises isFinished; a beginning
					// touch records the start point.
					if(touch.phase == TouchPhase.Ended)
					{
						finishPosition = Input.mousePosition;
						isFinished = true;
					}
					
					
					
					else
					{
						if(touch.phase == TouchPhase.Began)
						{
							startPosition = Input.mousePosition;
						}
						
						
						
						
					}
					
				}
				
				
			}
			
			// verifyPG runs once for each finish; a swipe that fails leaves the panel up for
			// another try.
			if( isFinished )
			{
				isFinished = false ;
				verifyPG();
			}
		}
		
		
		// The grid area is the screen minus a right-hand strip 0.1 * height wide holding the side
		// column. Squares are 0.28 * height; at 1920x1080 the width is 1812, a square 302.4, wd
		// 904.8, so the first column starts at x 217.2 and the second at about 791.0.
		rWindow  = new Rect(0,0,Screen.width - 0.1f * Screen.height   ,Screen.height);
		
		wd = rWindow.width - 3 * (rWindow.height * 0.28f);
		rScene1_off = new Rect(wd * 0.24f , rWindow.height * 0.017f , rWindow.height * 0.28f , rWindow.height * 0.28f);
		// The pressed rect is 20% wider and 10% taller, shifted left by 10% and up by 5% of the
		// size, so it keeps the same centre as the resting rect.
		rScene1_on = new Rect( rScene1_off.x - 0.1f * rScene1_off.width, rScene1_off.y - 0.05f * rScene1_off.height , rScene1_off.width * 1.2f , rScene1_off.height* 1.1f);
		// Shadow rect at the same size, shifted right and down by 10% of the button's size.
		rsScene1_off = new Rect(rScene1_off.x + 0.1f * rScene1_off.width, rScene1_off.y + 0.1f * rScene1_off.height , rScene1_off.width, rScene1_off.height );
		rsScene1_on = new Rect(rsScene1_off.x - 0.1f * rsScene1_off.width, rsScene1_off.y - 0.05f * rsScene1_off.height , rsScene1_off.width * 1.2f , rsScene1_off.height* 1.1f);
		
		rScene5_off = new Rect( rScene1_off.xMax + wd * 0.30f , rScene1_off.y , rScene1_off.width, rScene1_off.height);
		rScene5_on = new Rect( rScene5_off.x - 0.1f * rScene5_off.width, rScene5_off.y - 0.05f * rScene5_off.height , rScene5_off.width * 1.2f , rScene5_off.height* 1.1f);
		rsScene5_off = new Rect(rScene5_off.x + 0.1f * rScene5_off.width, rScene5_off.y + 0.1f * rScene5_off.height , rScene5_off.width, rScene5_off.height );
		rsScene5_on = new Rect(rsScene5_off.x - 0.1f * rsScene5_off.width, rsScene5_off.y - 0.05f * rsScene5_off.height , rsScene5_off.width * 1.2f , rsScene5_off.height* 1.1f);
		
		rScene9_off = new Rect(rScene5_off.xMax + wd * 0.30f , rScene1_off.y , rScene1_off.width, rScene1_off.height);
		rScene9_on = new Rect( rScene9_off.x - 0.1f * rScene9_off.width, rScene9_off.y - 0.05f * rScene9_off.height , rScene9_off.width * 1.2f , rScene9_off.height* 1.1f);
		rsScene9_off = new Rect(rScene9_off.x + 0.1f * rScene9_off.width, rScene9_off.y + 0.1f * rScene9_off.height , rScene9_off.width, rScene9_off.height );
		rsScene9_on = new Rect(rsScene9_off.x - 0.1f * rsScene9_off.width, rsScene9_off.y - 0.05f * rsScene9_off.height , rsScene9_off.width * 1.2f , rsScene9_off.height* 1.1f);
		
		// Inset click area at 90% size, offset 5% right and 6.2% down; the full rect is used only
		// for the border and play overlays.
		rScene9a_off = new Rect( rScene9_off.x + 0.05f * rScene9_off.width, rScene9_off.y + 0.062f *rScene9_off.height , 0.9f * rScene9_off.width, 0.9f * rScene9_off.height);
		rScene9a_on = new Rect(rScene9a_off.x - 0.1f * rScene9a_off.width, rScene9a_off.y - 0.05f * rScene9a_off.height , rScene9a_off.width * 1.2f , rScene9a_off.height* 1.1f);
		
		// Rows sit 0.06 * height apart, e.g. at height 1080 the second row starts at 18.36 + 302.4
		// + 64.8 = 385.56.
		rScene4_off = new Rect(rScene1_off.x , rScene1_off.yMax +  rWindow.height * 0.06f , rScene1_off.width, rScene1_off.height);
		rScene4_on = new Rect ( rScene4_off.x - 0.1f * rScene4_off.width, rScene4_off.y - 0.05f * rScene4_off.height , rScene4_off.width * 1.2f , rScene4_off.height* 1.1f);
		rsScene4_off = new Rect(rScene4_off.x + 0.1f * rScene4_off.width, rScene4_off.y + 0.1f * rScene4_off.height , rScene4_off.width, rScene4_off.height );
		rsScene4_on = new Rect(rsScene4_off.x - 0.1f * rsScene4_off.width, rsScene4_off.y - 0.05f * rsScene4_off.height , rsScene4_off.width * 1.2f , rsScene4_off.height* 1.1f);
		
		rScene8_off = new Rect( rScene5_off.x , rScene4_off.y , rScene1_off.width, rScene1_off.height);
		rScene8_on = new Rect( rScene8_off.x - 0.1f * rScene8_off.width, rScene8_off.y - 0.05f * rScene8_off.height , rScene8_off.width * 1.2f , rScene8_off.height* 1.1f);
		rsScene8_off = new Rect(rScene8_off.x + 0.1f * rScene8_off.width, rScene8_off.y + 0.1f * rScene8_off.height , rScene8_off.width, rScene8_off.height );
		rsScene8_on = new Rect(rsScene8_off.x - 0.1f * rsScene8_off.width, rsScene8_off.y - 0.05f * rsScene8_off.height , rsScene8_off.width * 1.2f , rsScene8_off.height* 1.1f);
		
		rScene12_off = new Rect(rScene9_off.x , rScene4_off.y , rScene1_off.width, rScene1_off.height);
		rScene12_on = new Rect( rScene12_off.x - 0.1f * rScene12_off.width, rScene12_off.y - 0.05f * rScene12_off.height , rScene12_off.width * 1.2f , rScene12_off.height* 1.1f);
		rsScene12_off = new Rect(rScene12_off.x + 0.1f * rScene12_off.width, rScene12_off.y + 0.1f * rScene12_off.height , rScene12_off.width, rScene12_off.height );
		rsScene12_on = new Rect(rsScene12_off.x - 0.1f * rsScene12_off.width, rsScene12_off.y - 0.05f * rsScene12_off.height , rsScene12_off.width * 1.2f , rsScene12_off.height* 1.1f);
		
		rScene12a_off = new Rect( rScene12_off.x + 0.05f * rScene12_off.width, rScene12_off.y + 0.062f *rScene12_off.height  , 0.9f * rScene12_off.width, 0.9f * rScene12_off.height);
		rScene12a_on = new Rect(rScene12a_off.x - 0.1f * rScene12a_off.width, rScene12a_off.y - 0.05f * rScene12a_off.height , rScene12a_off.width * 1.2f , rScene12a_off.height* 1.1f);
		
		rScene2_off = new Rect(rScene1_off.x , rScene4_off.yMax +  rWindow.height * 0.06f , rScene1_off.width, rScene1_off.height);
		rScene2_on = new Rect ( rScene2_off.x - 0.1f * rScene2_off.width, rScene2_off.y - 0.05f * rScene2_off.height , rScene2_off.width * 1.2f , rScene2_off.height* 1.1f);
		rsScene2_off = new Rect(rScene2_off.x + 0.1f * rScene2_off.width, rScene2_off.y + 0.1f * rScene2_off.height , rScene2_off.width, rScene2_off.height );
		rsScene2_on = new Rect(rsScene2_off.x - 0.1f * rsScene2_off.width, rsScene2_off.y - 0.05f * rsScene2_off.height , rsScene2_off.width * 1.2f , rsScene2_off.height* 1.1f);
		
		rScene6_off = new Rect( rScene5_off.x , rScene2_off.y , rScene1_off.width, rScene1_off.height);
		rScene6_on = new Rect ( rScene6_off.x - 0.1f * rScene6_off.width, rScene6_off.y - 0.05f * rScene6_off.height , rScene6_off.width * 1.2f , rScene6_off.height* 1.1f);
		rsScene6_off = new Rect(rScene6_off.x + 0.1f * rScene6_off.width, rScene6_off.y + 0.1f * rScene6_off.height , rScene6_off.width, rScene6_off.height );
		rsScene6_on = new Rect(rsScene6_off.x - 0.1f * rsScene6_off.width, rsScene6_off.y - 0.05f * rsScene6_off.height , rsScene6_off.width * 1.2f , rsScene6_off.height* 1.1f);
		
		rScene10_off = new Rect( rScene9_off.x , rScene2_off.y , rScene1_off.width, rScene1_off.height);
		rScene10_on = new Rect ( rScene10_off.x - 0.1f * rScene10_off.width, rScene10_off.y - 0.05f * rScene10_off.height , rScene10_off.width * 1.2f , rScene10_off.height* 1.1f);
		rsScene10_off = new Rect(rScene10_off.x + 0.1f * rScene10_off.width, rScene10_off.y + 0.1f * rScene10_off.height , rScene10_off.width, rScene10_off.height );
		rsScene10_on = new Rect(rsScene10_off.x - 0.1f * rsScene10_off.width, rsScene10_off.y - 0.05f * rsScene10_off.height , rsScene10_off.width * 1.2f , rsScene10_off.height* 1.1f);
		
		rScene10a_off = new Rect( rScene10_off.x + 0.05f * rScene10_off.width, rScene10_off.y + 0.062f *rScene10_off.height , 0.9f * rScene10_off.width, 0.9f * rScene10_off.height);
		rScene10a_on = new Rect(rScene10a_off.x - 0.1f * rScene10a_off.width, rScene10a_off.y - 0.05f * rScene10a_off.height , rScene10a_off.width * 1.2f , rScene10a_off.height* 1.1f);
		
		
		
		// Side buttons are squares of 0.99 * len stacked down from tp with gaps of 0.025 * height;
		// at height 1080, len is 108 and tp is 540 - 444.96 = 95.04.
		float len = 0.1f * Screen.height ;
		float tp = rWindow.height * 0.5f - len * 4.12f;
		float width = 0.99f * len , height = 0.99f * len ; 
		
		// The side column starts just right of rWindow, inside the strip kept free above.
		rRate_off = new Rect(rWindow.xMax + 0.014f * len , tp , width , height);
		rRate_on = new Rect(rRate_off.x - 0.1f * rRate_off.width , rRate_off.y - 0.05f * rRate_off.height , rRate_off.width * 1.2f , rRate_off.height * 1.1f);
		
		rMail_off = new Rect(rRate_off.x , rRate_off.yMax + rWindow.height * 0.025f , width , height);
		rMail_on = new Rect(rMail_off.x - 0.1f * rMail_off.width , rMail_off.y - 0.05f * rMail_off.height , rMail_off.width * 1.2f , rMail_off.height * 1.1f);
		
		rHelp_off = new Rect(rRate_off.x , rMail_off.yMax + rWindow.height * 0.025f , width , height);
		rHelp_on = new Rect(rHelp_off.x - 0.1f * rHelp_off.width , rHelp_off.y - 0.05f * rHelp_off.height , rHelp_off.width * 1.2f , rHelp_off.height * 1.1f);
		
		rVideo_off = new Rect(rRate_off.x , rHelp_off.yMax + rWindow.height * 0.025f , width , height);
		// The video button's pressed rect uses its own factors: 22% wider, 20% taller and shifted
		// up by 10% of the height.
		rVideo_on = new Rect(rVideo_off.x - rVideo_off.width * 0.1f , rVideo_off.y - rVideo_off.height * 0.1f , rVideo_off.width * 1.22f , rVideo_off.height * 1.2f);
	}
	
	/// <summary>
	/// Flips one pressed flag and flips it back after 0.11 s; two quick presses start two
	/// coroutines, and each flips twice, so the flag ends where it began.
	/// </summary>
	public IEnumerator wait(int i)
	{
		toggle[i] = !toggle[i] ;
		yield return new WaitForSeconds(0.11f);
		toggle[i] = !toggle[i] ;
	}
	
	/// <summary>
	/// Restores the pose captured in Start, positions first and then rotations; called before a
	/// robot purchase panel is shown.
	/// </summary>
	public void resetIkHandels()
	{
		vHipIK.transform.position = vHipP ; 
		vLFtIK.transform.position = vLFtP ; 
		vLhdIK.transform.position = vLHdP ; 
		vRFtIK.transform.position = vRFtP ; 
		vRHdIK.transform.position = vRHdP ; 
		vNckIK.transform.position  = vNckP ;
		
		vHipIK.transform.rotation = vHipR ; 
		vLFtIK.transform.rotation = vLFtR ; 
		vLhdIK.transform.rotation = vLHdR ; 
		vRFtIK.transform.rotation = vRFtR ; 
		vRHdIK.transform.rotation = vRHdR ; 
		vNckIK.transform.rotation  = vNckR ;
		
		
		
	}
	
	
	
	
	
	
	private void OnGUI() {
		
		
		// Read on every GUI event, so a failure set by warningWaitMenu blocks clicks at once.
		failed = Camera.main.GetComponent<IAP>().failed ;
		
		// The scene grid is shown only when no video, swipe panel or purchase panel is up and
		// menuLoad has finished.
		if(!video && !PGflag && ! isIapPurchase && !menuWait)
		{
			
			// The shadow is drawn first so the button covers it. GUI.Button is evaluated before
			// the other conditions, so the button is drawn even when failed or !completed makes
			// the click do nothing.
			GUI.DrawTexture(toggle[0]? rsScene1_on : rsScene1_off , shadow , ScaleMode.StretchToFill , true); 
			if(GUI.Button(toggle[0] ? rScene1_on : rScene1_off ,string.Empty , bt1) && !failed && completed){
				StartCoroutine(wait(0));
				// The scene number is saved for the loaded scene to read, and lvl makes the
				// loading block at the end of this same OnGUI call run.
				PlayerPrefs.SetInt("sceneNo" , 1) ; 
				lvl = 1;
			}
			
			GUI.DrawTexture(toggle[1]? rsScene4_on : rsScene4_off , shadow , ScaleMode.StretchToFill , true); 
			if(GUI.Button(toggle[1] ? rScene4_on : rScene4_off ,string.Empty ,bt4)  && !failed && completed){
				// Scenes 4, 8 and 12 need the penguin purchase and 2, 6 and 10 the robot one; 1, 5
				// and 9 open without a purchase.
				if(penguinPurchased)
				{
					StartCoroutine(wait(1));
					PlayerPrefs.SetInt("sceneNo" , 4) ; 
					lvl = 4;
				}
				
				else if(!penguinPurchased)
				{
					// Opening a purchase panel: callNo 4 hides every side button, completed false
					// blocks further scene clicks, isIapPurchase hides the grid, and BG switches
					// to the overlay sprite.
					callNo = 4;
					completed = false ;
					isIapPurchase = true;
					BG.GetComponent<SpriteRenderer>().sprite = sppr ; 
					// A missing price or "0" or "0.0" shows BUY; any other saved string is shown
					// as it is.
					string price_penguin = PlayerPrefs.GetString("penguin_price" , string.Empty);
					if(price_penguin.Equals("0") || price_penguin.Equals(string.Empty) || price_penguin.Equals("0.0"))
						price.GetComponent<TextMesh>().text = "BUY" ;
					else
						price.GetComponent<TextMesh>().text = price_penguin ;
					
					// Resources.Load returns null when no sprite has that name, so the panel then
					// shows no picture.
					IAP.GetComponent<SpriteRenderer>().sprite =  Resources.Load("Penguin" , typeof(Sprite)) as Sprite;
					RIAP.SetActive(false);
					// The template is activated so the clone starts active, cloned at its own
					// position, tagged so warningWaitMenu can find and destroy it, parented under
					// the panel and turned 180 degrees around Y; the template is then hidden
					// again.
					PIAP.SetActive(true);
					
					
					GameObject iapScreen = (GameObject) Instantiate(PIAP, PIAP.transform.position - 0 * Vector3.right , Quaternion.identity);
					iapScreen.tag = "IAPClone";
					iapScreen.transform.parent = IAP.transform.parent ;
					iapScreen.transform.Rotate(new Vector3(0, 1 ,0), 180.0f);
					PIAP.SetActive(false);
					
					// The panel's parent is shown last, after its contents are in place.
					IAP.transform.parent.gameObject.SetActive(true);
					
				}
				
			} 
			
			
			GUI.DrawTexture(toggle[6]? rsScene2_on : rsScene2_off , shadow , ScaleMode.StretchToFill , true); 
			if(GUI.Button(toggle[6] ? rScene2_on : rScene2_off ,string.Empty , bt2) && !failed && completed){
				if(roboPurchased)
				{
					StartCoroutine(wait(6));
					PlayerPrefs.SetInt("sceneNo" , 2) ; 
					lvl = 2;
				}
				
				
				else if(!roboPurchased)
				{
					callNo = 4;
					completed = false ;
					isIapPurchase = true;
					BG.GetComponent<SpriteRenderer>().sprite = sppr ; 
					
					string price_robo = PlayerPrefs.GetString("robo_price" , string.Empty);
					if(price_robo.Equals("0") || price_robo.Equals(string.Empty) || price_robo.Equals("0.0"))
						price.GetComponent<TextMesh>().text = "BUY" ;
					else
						price.GetComponent<TextMesh>().text = price_robo ;
					// The robot path also turns vTurn and resets the IK handles before cloning the
					// robot template.
					vTurn.transform.eulerAngles = new Vector3(0f , 180f , 0f);
					resetIkHandels();
					IAP.GetComponent<SpriteRenderer>().sprite = Resources.Load("Robot" , typeof(Sprite)) as Sprite; ;
					PIAP.SetActive(false);
					RIAP.SetActive(true);
					GameObject iapScreen = (GameObject) Instantiate(RIAP, RIAP.transform.position - 0 * Vector3.right , Quaternion.identity);
					iapScreen.tag = "IAPClone";
					iapScreen.transform.parent = IAP.transform.parent ;
					iapScreen.transform.Rotate(new Vector3(0, 1 ,0), 180.0f);
					RIAP.SetActive(false);
					IAP.transform.parent.gameObject.SetActive(true);
				}
			} 
			
			GUI.DrawTexture(toggle[2]? rsScene5_on : rsScene5_off , shadow , ScaleMode.StretchToFill , true); 
			if(GUI.Button(toggle[2] ? rScene5_on : rScene5_off ,string.Empty ,bt5) && !failed && completed){
				StartCoroutine(wait(2));
				PlayerPrefs.SetInt("sceneNo" , 5) ; 
				lvl = 5;
			} 
			
			GUI.DrawTexture(toggle[3]? rsScene8_on : rsScene8_off , shadow , ScaleMode.StretchToFill , true);  
			if(GUI.Button(toggle[3] ? rScene8_on : rScene8_off ,string.Empty ,bt8)  && !failed && completed){
				
				if(penguinPurchased)
				{
					StartCoroutine(wait(3));
					PlayerPrefs.SetInt("sceneNo" , 8) ; 
					lvl = 8;
				}
				
				
				else if(!penguinPurchased)
				{
					callNo = 4;
					completed = false ;
					isIapPurchase = true;
					BG.GetComponent<SpriteRenderer>().sprite = sppr ; 
					
					
					string price_penguin = PlayerPrefs.GetString("penguin_price" , string.Empty);
					if(price_penguin.Equals("0") || price_penguin.Equals(string.Empty) || price_penguin.Equals("0.0"))
						price.GetComponent<TextMesh>().text = "BUY" ;
					else
						price.GetComponent<TextMesh>().text = price_penguin ;
					IAP.GetComponent<SpriteRenderer>().sprite = Resources.Load("Penguin" , typeof(Sprite)) as Sprite; ;
					RIAP.SetActive(false);
					PIAP.SetActive(true);
					GameObject iapScreen = (GameObject) Instantiate(PIAP, PIAP.transform.position - 0 * Vector3.right , Quaternion.identity);
					iapScreen.tag = "IAPClone";
					iapScreen.transform.parent = IAP.transform.parent ;
					iapScreen.transform.Rotate(new Vector3(0, 1 ,0), 180.0f);
					PIAP.SetActive(false);
					IAP.transform.parent.gameObject.SetActive(true);
				}
				
			} 
			
			GUI.DrawTexture(toggle[7]? rsScene6_on : rsScene6_off , shadow , ScaleMode.StretchToFill , true); 
			if(GUI.Button(toggle[7] ? rScene6_on : rScene6_off ,string.Empty ,bt6) && !failed && completed){
				if(roboPurchased)
				{
					StartCoroutine(wait(7));
					PlayerPrefs.SetInt("sceneNo" , 6) ; 
					lvl = 6;
				}
				
				else if(!roboPurchased)
				{
					callNo = 4;
					completed = false ;
					isIapPurchase = true;
					BG.GetComponent<SpriteRenderer>().sprite = sppr ; 
					
					string price_robo = PlayerPrefs.GetString("robo_price" , string.Empty);
					if(price_robo.Equals("0") || price_robo.Equals(string.Empty) || price_robo.Equals("0.0"))
						price.GetComponent<TextMesh>().text = "BUY" ;
					else
						price.GetComponent<TextMesh>().text = price_robo ;
					vTurn.transform.eulerAngles = new Vector3(0f , 180f , 0f);
					resetIkHandels();
					IAP.GetComponent<SpriteRenderer>().sprite =  Resources.Load("Robot" , typeof(Sprite)) as Sprite;; 
					PIAP.SetActive(false);
					
					RIAP.SetActive(true);
					GameObject iapScreen = (GameObject) Instantiate(RIAP, RIAP.transform.position - 0 * Vector3.right , Quaternion.identity);
					iapScreen.tag = "IAPClone";
					iapScreen.transform.parent = IAP.transform.parent ;
					iapScreen.transform.Rotate(new Vector3(0, 1 ,0), 180.0f);
					RIAP.SetActive(false);
					IAP.transform.parent.gameObject.SetActive(true);
				}
				
				
				
			} 
			
			// For scenes 9, 12 and 10, shadow, click area and play overlay appear only when the
			// current texture's name differs from "Plain_Thumbnail_003"; the border is drawn
			// either way. Drawing order puts border and play over the button.
			if(scene9.name != "Plain_Thumbnail_003")
			{
				GUI.DrawTexture(toggle[4]? rsScene9_on : rsScene9_off , shadow , ScaleMode.StretchToFill , true);
				if(GUI.Button(toggle[4] ? rScene9a_on : rScene9a_off ,string.Empty, bt9)  && !failed && completed){
					StartCoroutine(wait(4));
					PlayerPrefs.SetInt("sceneNo" , 9) ; 
					lvl = 9;
				} 
			}
			GUI.DrawTexture(toggle[4] ? rScene9_on : rScene9_off , border , ScaleMode.StretchToFill , true);          
			if(scene9.name != "Plain_Thumbnail_003"){
				GUI.DrawTexture(toggle[4] ? rScene9_on : rScene9_off , play , ScaleMode.StretchToFill , true);       
			}  
			
			if(scene12.name != "Plain_Thumbnail_003")
			{
				GUI.DrawTexture(toggle[5]? rsScene12_on : rsScene12_off , shadow , ScaleMode.StretchToFill , true);
				if(GUI.Button(toggle[5] ? rScene12a_on : rScene12a_off ,string.Empty, bt12)  && !failed && completed){
					
					if(penguinPurchased)
					{
						StartCoroutine(wait(5));
						PlayerPrefs.SetInt("sceneNo" , 12) ; 
						lvl = 12;
					}
					
					
					else if(!penguinPurchased)
					{
						callNo = 4;
						completed = false ;
						isIapPurchase = true;
						BG.GetComponent<SpriteRenderer>().sprite = sppr ; 
						string price_penguin = PlayerPrefs.GetString("penguin_price" , string.Empty);
						if(price_penguin.Equals("0") || price_penguin.Equals(string.Empty) || price_penguin.Equals("0.0"))
							price.GetComponent<TextMesh>().text = "BUY" ;
						else
							price.GetComponent<TextMesh>().text = price_penguin ;
						IAP.GetComponent<SpriteRenderer>().sprite = Resources.Load("Penguin" , typeof(Sprite)) as Sprite;
						RIAP.SetActive(false);
						PIAP.SetActive(true);
						GameObject iapScreen = (GameObject) Instantiate(PIAP, PIAP.transform.position - 0 * Vector3.right , Quaternion.identity);
						iapScreen.tag = "IAPClone";
						iapScreen.transform.parent = IAP.transform.parent ;
						iapScreen.transform.Rotate(new Vector3(0, 1 ,0), 180.0f);
						
						PIAP.SetActive(false);
						IAP.transform.parent.gameObject.SetActive(true);
					}
					
					
					
				} 
			}
			GUI.DrawTexture(toggle[5]? rScene12_on : rScene12_off , border , ScaleMode.StretchToFill , true);          
			if(scene12.name != "Plain_Thumbnail_003"){
				GUI.DrawTexture(toggle[5] ? rScene12_on : rScene12_off , play , ScaleMode.StretchToFill , true);       
			}  
			
			if(scene10.name != "Plain_Thumbnail_003")
			{
				GUI.DrawTexture(toggle[8]? rsScene10_on : rsScene10_off , shadow , ScaleMode.StretchToFill , true);
				if(GUI.Button(toggle[8] ? rScene10a_on : rScene10a_off ,string.Empty, bt10)  && !failed && completed){
					if(roboPurchased)
					{
						StartCoroutine(wait(8));
						PlayerPrefs.SetInt("sceneNo" , 10) ; 
						lvl = 10;
					}
					
					
					else if(!roboPurchased)
					{
						callNo = 4;
						completed = false ;
						isIapPurchase = true;
						BG.GetComponent<SpriteRenderer>().sprite = sppr ; 
						
						string price_robo = PlayerPrefs.GetString("robo_price" , string.Empty);
						if(price_robo.Equals("0") || price_robo.Equals(string.Empty) || price_robo.Equals("0.0"))
							price.GetComponent<TextMesh>().text = "BUY" ;
						else
							price.GetComponent<TextMesh>().text = price_robo ;
						vTurn.transform.eulerAngles = new Vector3(0f , 180f , 0f);
						resetIkHandels();
						IAP.GetComponent<SpriteRenderer>().sprite= Resources.Load("Robot" , typeof(Sprite)) as Sprite; 
						PIAP.SetActive(false);
						RIAP.SetActive(true);
						GameObject iapScreen = (GameObject) Instantiate(RIAP, RIAP.transform.position - 0 * Vector3.right , Quaternion.identity);
						iapScreen.tag = "IAPClone";
						iapScreen.transform.parent = IAP.transform.parent ;
						iapScreen.transform.Rotate(new Vector3(0, 1 ,0), 180.0f);
						
						RIAP.SetActive(false);
						IAP.transform.parent.gameObject.SetActive(true);
					}
					
					
					
				} 
			}
			
			GUI.DrawTexture(toggle[8] ? rScene10_on : rScene10_off , border , ScaleMode.StretchToFill , true);          
			if(scene10.name != "Plain_Thumbnail_003"){
				GUI.DrawTexture(toggle[8] ? rScene10_on : rScene10_off , play , ScaleMode.StretchToFill , true);       
			}  
		}
		
		// Each side button shows when callNo is 0 or its own number, so during a swipe panel only
		// the button for the pending action stays. Clicking it while PGflag is set dismisses the
		// panel with the same steps as closePG; otherwise it acts at once.
		if(callNo == 0 || callNo == 1)
		{
			// The "label" style draws only the texture, with no button frame.
			if(GUI.Button(toggle[10] ? rRate_on : rRate_off , toggle[10] ? rate_on : rate_off , "label"))
			{
				StartCoroutine(wait(10));
				if(PGflag)
				{
					BG.GetComponent<SpriteRenderer>().sprite = Camera.main.GetComponent<Menu>().sppr1 ; 
					PGs[ch].SetActive(false);
					PGflag = false ;
					callNo = 0;
				}
				
				
				else  
					Application.OpenURL("market://details?id=YOUR_PACKAGE_ID");
			}
		}
		
		
		if(callNo == 0 || callNo == 2)
		{
			if(GUI.Button(toggle[11] ? rMail_on : rMail_off , toggle[11] ? mail_on : mail_off , "label"))
			{
				StartCoroutine(wait(11));
				if(PGflag)
				{
					BG.GetComponent<SpriteRenderer>().sprite = Camera.main.GetComponent<Menu>().sppr1 ; 
					PGs[ch].SetActive(false);
					PGflag = false ;
					callNo = 0;
				}
				else  
					Application.OpenURL("http://www.telrerio.example/contact");
			}
		}
		
		
		if(callNo == 0 || callNo == 3)
		{
			if(GUI.Button(toggle[12] ? rHelp_on : rHelp_off , toggle[12] ? everOn : everOff , "label"))
			{
				StartCoroutine(wait(12));
				if(PGflag)
				{
					BG.GetComponent<SpriteRenderer>().sprite = Camera.main.GetComponent<Menu>().sppr1 ; 
					PGs[ch].SetActive(false);
					PGflag = false ;
					callNo = 0;
				}
				
				
				else 
					Everyplay.Show();
			}
		}
		
		if(callNo == 0 || callNo == 5)
		{
			if(GUI.Button(toggle[9] ? rVideo_on : rVideo_off , toggle[9] ? video_on : video_off , "label"))
			{
				StartCoroutine(wait(9));
				if(PGflag)
				{
					BG.GetComponent<SpriteRenderer>().sprite = Camera.main.GetComponent<Menu>().sppr1 ; 
					PGs[ch].SetActive(false);
					PGflag = false ;
					callNo = 0;
					
				}
				else 
					Application.OpenURL("http://www.telrerio.example/products/animate-me-tutorials");
			}
		}
		
		// Scenes 1, 2 and 4 swap in the loadingN picture. The blur covers the screen and the
		// loading square, half the screen height on a side, is centred horizontally at a quarter
		// of the height.
		if(lvl != 0){
			if(lvl == 1 ||lvl == 2 || lvl == 4 ) // new game req 
				loading = loadingN ;
			GUI.DrawTexture(new Rect(0,0,Screen.width , Screen.height),(Texture2D) blur, ScaleMode.StretchToFill , true);
			GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.height * 0.25f , Screen.height * 0.25f ,Screen.height * 0.5f , Screen.height * 0.5f), loading, ScaleMode.StretchToFill , true);
			
			// Unused assets are released and a garbage collection is forced before the level
			// loads.
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			// Nine scene numbers map to three levels: 1, 5 and 9 load "worm3"; 4, 8 and 12 load
			// "penguin8"; 2, 6 and 10 load "robo8". The loaded level tells them apart by the saved
			// "sceneNo".
			if(lvl == 1) Application.LoadLevel("worm3");
			if(lvl == 4) Application.LoadLevel("penguin8");
			if(lvl == 2) Application.LoadLevel("robo8");
			if(lvl == 5) Application.LoadLevel("worm3");
			if(lvl == 8) Application.LoadLevel("penguin8");
			if(lvl == 6) Application.LoadLevel("robo8"); 
			if(lvl == 9) Application.LoadLevel("worm3");
			if(lvl == 12) Application.LoadLevel("penguin8");
			if(lvl == 10) Application.LoadLevel("robo8");
		}
		
		
		
	}
	
	/// <summary>
	/// Asks Unity to release assets that nothing references; the returned operation is not awaited.
	/// </summary>
	void unloadMemory()
	{
		Resources.UnloadUnusedAssets();
		
	}
	
	/// <summary>
	/// Waits for the end of the frame so rendering is finished before ReadPixels copies the whole
	/// screen into bbg; Apply then uploads the pixels and mipmaps to the texture.
	/// </summary>
	private IEnumerator takeSnapShot()
	{
		yield return new WaitForEndOfFrame();
		
		bbg = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,true);
		bbg.ReadPixels( new Rect(0,0,Screen.width,Screen.height),0,0);
		bbg.Apply();
		isj = true;
	}
	
	/// <summary>
	/// Shows the overlay sprite for 0.11 s, then the normal background, and clears menuWait so the
	/// grid appears.
	/// </summary>
	public IEnumerator menuLoad() // only for title screen 
	{
		BG.GetComponent<SpriteRenderer>().sprite = sppr ;
		isj = true;
		yield return new WaitForSeconds(0.11f);
		
		
		menuWait = false ;
		isj = false;
		BG.GetComponent<SpriteRenderer>().sprite = sppr1 ;
		
	}
	
	
	/// <summary>
	/// Dismisses the shown swipe panel without running an action; ch must still index that panel.
	/// </summary>
	public void closePG()
	{
		BG.GetComponent<SpriteRenderer>().sprite = Camera.main.GetComponent<Menu>().sppr1 ; 
		PGs[ch].SetActive(false);
		PGflag = false ;
		callNo = 0;
	}
	
	/// <summary>
	/// Screen diagonal in inches from pixel size and dpi; Screen.dpi is 0 when unknown, so 220 is
	/// used. At 1920x1080 and 220 dpi: 8.727 by 4.909 inches, diagonal about 10.01.
	/// </summary>
	void getDiag(){
		if(Screen.dpi == 0f)dpi = 220f;
		else dpi = Screen.dpi;
		float dwidth = Screen.width / dpi;
		float dheight = Screen.height / dpi;
		diag = Mathf.Sqrt(Mathf.Pow(dwidth, 2) + Mathf.Pow(dheight, 2));
	}
	
	/// <summary>
	/// Sets failed at once so clicks stop, clears callNo, re-enables the collider on the "iapQ"
	/// object, hides the panel's parent and destroys the first object tagged "IAPClone". After 0.55
	/// s it clears failed, restores the background and reopens the grid.
	/// </summary>
	public IEnumerator warningWaitMenu() {
		Camera.main.GetComponent<IAP>().failed = true ; 
		GameObject iapc = GameObject.FindGameObjectWithTag("IAPClone");
		GameObject iapScreen = GameObject.FindGameObjectWithTag("IAP");
		GameObject iapq = GameObject.FindGameObjectWithTag("iapQ");
		callNo = 0;
		if(iapq != null)
			iapq.GetComponent<BoxCollider2D>().enabled = true ; 
		if(iapScreen != null)
		{
			iapScreen.transform.parent.gameObject.SetActive(false);
		}
		
		if(iapc != null)
			Destroy(iapc);
		
		// This local BG hides the field of the same name and is looked up again by tag.
		GameObject BG = GameObject.FindGameObjectWithTag("BG") ;
		yield return new WaitForSeconds(0.55f);
		Camera.main.GetComponent<IAP>().failed = false ; 
		BG.GetComponent<SpriteRenderer>().sprite = Camera.main.GetComponent<Menu>().sppr1 ; 
		isIapPurchase = false;
		completed = true ;
	}
	
	/// <summary>
	/// Font size is diag * 11 + dpi * 0.045, truncated; with the example above 110.14 + 9.9 gives
	/// 120. The text array needs at least three entries.
	/// </summary>
	void changeText(){
		getDiag();
		int fs = (int)(diag * 11 + dpi * 0.045);
		text[0].GetComponent<GUIText>().fontSize = fs;
		text[1].GetComponent<GUIText>().fontSize = fs;
		text[2].GetComponent<GUIText>().fontSize = fs;
	}
	
	/// <summary>
	/// Skips the start while failed is already set, so repeated calls within the 0.55 s window do
	/// not stack coroutines.
	/// </summary>
	public void startWarningWait() {
		if(!Camera.main.GetComponent<IAP>().failed) 
			StartCoroutine(warningWaitMenu());
	}
	
}
