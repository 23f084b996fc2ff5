/*
 * Close button for the purchase screen. A tap destroys the "IAPClone" object, resets the iapQ
 * button's IAP_Penguin, and hides the screen and collider plane. It then restores Menu state when
 * a "decider" object exists, or re-enables the Save_Worm planes otherwise.
 */
using UnityEngine;

public class IAP_Window : MonoBehaviour {
		private GameObject colliderPlane;
		public Sprite sppr;
		private GameObject save;
		// Use this for initialization
		void Start () {
			colliderPlane = GameObject.Find ("colliderPlane");	
			save = GameObject.FindGameObjectWithTag ("save");
		}
		
		// Update is called once per frame
		void Update () {
	
		}
		void OnMouseDown () {
 
			   GameObject dec = GameObject.FindGameObjectWithTag("decider");
				//destroy IAP clone screen 
				if(dec !=null && Camera.main.GetComponent<IAP>().failed){
					Debug.Log("not closing");
				}else{
					Destroy(GameObject.FindGameObjectWithTag("IAPClone"));
					// The iapQ button is reset only if the screen is still shown, so its prompt
					// and collider are restored once.
					if(transform.parent.gameObject.activeSelf){
						GameObject x = GameObject.FindGameObjectWithTag("iapQ");
						x.GetComponent<IAP_Penguin>().reset();
						x.GetComponent<BoxCollider2D>().enabled = true;
						x.GetComponent<IAP_Penguin>().failed = false;
						transform.parent.gameObject.SetActive(false);
					}
					colliderPlane.SetActive(false);
					if(dec != null){
						GameObject BG = GameObject.FindGameObjectWithTag("BG");
						BG.GetComponent<SpriteRenderer>().sprite = sppr;
						
						Camera.main.GetComponent<IAP>().failed = false;
						Debug.Log(Camera.main.GetComponent<IAP>().failed);
						Camera.main.GetComponent<Menu>().isIapPurchase = false;
						Camera.main.GetComponent<Menu>().completed = true;
						Debug.Log(Camera.main.GetComponent<IAP>().completed);
						Camera.main.GetComponent<Menu>().callNo = 0;
					}else {
						save.GetComponent<Save_Worm>().EnablePlanes(true);
						save.GetComponent<Save_Worm>().failed = false;
					}
			 }
		}
}
