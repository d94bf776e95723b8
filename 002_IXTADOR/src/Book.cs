/*
 * Collectible book that spins in place. At start it hides itself and its minimap marker if
 * Controller already records it as picked. On Pick it records the pickup, shows its collection
 * text as a tip, plays its sound and hides itself.
 */
using UnityEngine;

public class Book : MonoBehaviour {
	public Constants.BookType type;
	public Transform bookTransform;
	public string collectionText;
	public AudioClip collectionClip;
	
	// Use this for initialization
	void Start () {
		if(Controller.IsBookPicked(type)){
			HideMiniMapItem();
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		bookTransform.Rotate(Vector3.up*Time.deltaTime*30);
	}
	
	void HideMiniMapItem()
	{
		if(GetComponent<bl_MiniMapItem> ())
			GetComponent<bl_MiniMapItem> ().DestroyItem (true);
	}
	
	public void Pick(){
		//Got Some Clue to update
		bool isUpdated = Controller.BookPicked(type);	
		// A true result from BookPicked adds the all-found line to the tip text.
		if(isUpdated){
			collectionText+="\nAll Books have been Found!";
			
		}
		GameController.SharedController ().ShowTipText (collectionText,2);
		GameController.SharedController ().soundManager.PlayTaskSound (collectionClip);
		gameObject.SetActive(false);
		HideMiniMapItem();
	}
}
