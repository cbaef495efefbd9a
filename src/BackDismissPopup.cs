using UnityEngine;

public class BackDismissPopup : MonoBehaviour {
	public Popup mPopup;
	// Use this for initialization
	void Start () {
		if(mPopup == null){
			mPopup = GetComponent<Popup>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The Escape key is also the Android back key, so back closes the popup.
		if(Input.GetKeyDown(KeyCode.Escape) && mPopup != null){
			mPopup.Deactivate();
		}
	}
}
