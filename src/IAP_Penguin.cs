/*
 * Purchase button with a swipe-gesture path. OnMouseDown picks the penguin or robot by the first
 * letter of the "IAPClone" object's name: if already owned it closes the screen, if the biller is
 * ready it starts the purchase, and otherwise it sets failed so OnGUI shows tf until a coroutine
 * cleans up after 0.55 s. Separately, genPG shows one of four child prompts, Update collects a
 * two-finger gesture, and verifyPG checks its direction and length before buying the item chosen
 * by callNo. reset hides the prompt and stops gesture tracking.
 */
using UnityEngine;
using System.Collections;

public class IAP_Penguin : MonoBehaviour 
{
		public bool failed;
		private Rect windowRect;
		private GameObject colliderPlane;

		/// <summary>
		/// Indexed by child name, so the four children of the "PG" object must be named "0" to "3".
		/// </summary>
		private GameObject[] PGs = new GameObject[4];
		private GameObject PG;
		private bool PGflag;
		private Vector3 startPosition, finishPosition;
		private bool isFinished;
		private bool PGcleared;
		private int ch;
		
		public int callNo;
		public Camera BGCam;
		private GameObject warn;
		public GameObject iapScreen;
		public Texture tf;
		private GameObject save;
		
		// Use this for initialization
		void Start () 
		{
		failed = false;
		colliderPlane = GameObject.Find ("colliderPlane");	
		PG = GameObject.FindGameObjectWithTag ("PG");
		for(int i=0;i<4;i++){
			// A child name that is not an integer from 0 to 3 makes Start throw here.
			PGs[int.Parse(PG.transform.GetChild(i).name)] = PG.transform.GetChild(i).gameObject;
		}
		save = GameObject.FindGameObjectWithTag ("save");
		}
		
		// Update is called once per frame
		void Update () 
		{
			// Gestures count only while a prompt is active and exactly two touches are down;
			// positions come from Input.mousePosition, not from the touches.
			if(PGflag){
				if (Input.touchCount == 2) {
						foreach(Touch myTouch in Input.touches){
									if (myTouch.phase != TouchPhase.Ended && myTouch.phase != TouchPhase.Canceled) {
											if (myTouch.phase == TouchPhase.Began) {
													startPosition = Input.mousePosition;
											}
									} else if (myTouch.phase == TouchPhase.Ended) {
											finishPosition = Input.mousePosition;
											isFinished = true;
									}
						}
				}
				// Each finished gesture is verified once, then the flag is cleared.
				if(isFinished){
					isFinished = false;
					verifyPG();
				}
			}
		}
		
		public void reset(){
				PGs[ch].SetActive(false);
				PGflag = false;
		}
		
		public void genPG(){
				PGflag = true;
				PGcleared = false;
				// The integer Random.Range excludes its upper bound, so ch is 0 to 3, matching the
				// four prompts.
				ch = Random.Range(0,4);	
					PGs[ch].SetActive(true);
		}
		
		private void verifyPG(){
					// Case 0 wants a downward swipe longer than 40% of screen width, 1 leftward
					// and 2 rightward beyond 40% of height, and 3 upward; on an 800-wide screen,
					// case 0 needs startPosition.y minus finishPosition.y above 320.
					switch(ch){
							case 0: 
								if((finishPosition.y < startPosition.y) && (Mathf.Abs(startPosition.y-finishPosition.y)>0.4f*Screen.width))
									PGcleared = true;
								break;
							
							case 1: 
								if((finishPosition.x < startPosition.x)	&& (Mathf.Abs(startPosition.x-finishPosition.x)>0.4f*Screen.height))		
									PGcleared = true;
								break;
								
							case 2:
								if((finishPosition.x > startPosition.x) && (Mathf.Abs(startPosition.x-finishPosition.x)>0.4f*Screen.height))
									PGcleared = true;
								break;
							
							case 3: 
								if((finishPosition.y > startPosition.y) && (Mathf.Abs(startPosition.y-finishPosition.y)>0.4f*Screen.width))
									PGcleared = true;
								  
								break;
							}
					if(PGcleared){
						PGflag = false;
						PGs[ch].SetActive(false);
						// callNo 1 buys the penguin and 2 the robot; any other value only hides
						// the prompt.
						if(callNo == 1){
						Unibiller.initiatePurchase("com.telrerio.animateme.penguinIAP");
						}else if(callNo == 2){
						Unibiller.initiatePurchase("com.telrerio.animateme.roboIAP");
						}
						}
					
			}
		
		
void OnMouseDown(){
			
	Debug.Log("mouse down");
		// Disabling the collider blocks repeated taps until one of the close or cancel paths
		// re-enables it.
		GetComponent<BoxCollider2D>().enabled = false;
		GameObject dec = GameObject.FindGameObjectWithTag("decider");	
	
		// A name starting with "P" is the penguin offer and "R" the robot; any other name leaves
		// the collider disabled.
		if( GameObject.FindGameObjectWithTag("IAPClone").name.Substring(0,1) == "P"){
			
			
			
			if(PlayerPrefsX.GetBool("penguinPurchased")){
				
			
				
					Destroy(GameObject.FindGameObjectWithTag("IAPClone"));				
					GetComponent<BoxCollider2D>().enabled = true;
					// When already owned, the grandparent screen is hidden and no purchase is
					// started.
					transform.parent.parent.gameObject.SetActive(false);	
					colliderPlane.SetActive(false);		
				
					if(dec == null){
						// With no "decider" object, the Save_Worm planes are turned back on.
						save.GetComponent<Save_Worm>().EnablePlanes(true);
					}
			}else{
				if(Unibiller.IsUnibillerReady()){
					Unibiller.initiatePurchase("com.telrerio.animateme.penguinIAP");
				}else{
					// failed makes OnGUI draw tf until the coroutine clears it.
					failed = true;
					Debug.Log("isj iap_penguin  failed="+failed);
					if(dec==null){
						StartCoroutine(warningWait2());
					}else{
						StartCoroutine(warningWait());
					}
				}
				
			}
	//ROBOT
				}else if(GameObject.FindGameObjectWithTag("IAPClone").name.Substring(0,1) == "R"){
				if(PlayerPrefsX.GetBool("roboPurchased")){
					Destroy(GameObject.FindGameObjectWithTag("IAPClone"));				
					GetComponent<BoxCollider2D>().enabled = true;
					transform.parent.parent.gameObject.SetActive(false);	
					colliderPlane.SetActive(false);			
					if(dec == null){
						save.GetComponent<Save_Worm>().EnablePlanes(true);
					}
				
			}else{
				if(Unibiller.IsUnibillerReady()){
					Unibiller.initiatePurchase("com.telrerio.animateme.roboIAP");
				}else{
					failed = true;
						Debug.Log("isj iap_penguin  failed="+failed);
						if(dec==null){
							StartCoroutine(warningWait2());
						}else{
							StartCoroutine(warningWait());
						}
				}
				
			}
		}
	}
	
				/// <summary>
				/// After 0.55 s the Save_Worm prompt is closed and the overlay is removed.
				/// </summary>
				IEnumerator warningWait2(){
						yield return new WaitForSeconds(0.55f);
						save.GetComponent<Save_Worm>().closePG();
						failed = false;
				}
		
				
				/// <summary>
				/// The clone and Menu flags are reset at once; the background and screen change
				/// only after the 0.55 s delay, so tf shows over the old screen.
				/// </summary>
				IEnumerator warningWait(){
					Debug.Log("isj  inside warn wait="+failed);
					Destroy(GameObject.FindGameObjectWithTag("IAPClone"));
					Camera.main.GetComponent<Menu>().completed = true;
					Camera.main.GetComponent<Menu>().callNo = 0;
				
					GameObject BG = GameObject.FindGameObjectWithTag("BG");
					yield return new WaitForSeconds(0.55f);
					BG.GetComponent<SpriteRenderer>().sprite = Camera.main.GetComponent<Menu>().sppr1;
					Camera.main.GetComponent<Menu>().isIapPurchase = false;
					
					GameObject.FindGameObjectWithTag("iapQ").GetComponent<BoxCollider2D>().enabled = true;
					iapScreen = GameObject.FindGameObjectWithTag("IAP");
					iapScreen.transform.parent.gameObject.SetActive(false);
					Debug.Log("isj  inside warn wait="+Camera.main.GetComponent<Menu>().completed);
					failed = false;
				}
	
		void OnGUI ()
		{
		 if (failed) 
			{
			GUI.DrawTexture(new Rect (Screen.width * 0.25f,Screen.height * 0.25f,Screen.width * 0.5f, Screen.height * 0.5f),tf,ScaleMode.StretchToFill,true);
			}
		}
		private void DoMyWindow(int windowID)
		{ 
			GUI.Label (new Rect (windowRect.width*0.05f,windowRect.height*0.15f,windowRect.width*0.9f,windowRect.width*0.55f), "Connection Error");
			if (GUI.Button (new Rect (windowRect.width*0.35f,windowRect.height*0.6f,windowRect.width*0.3f,windowRect.width*0.2f), "OK"))
				failed = false;
		}
		private void OnMouseUp(){
		
		}
}
