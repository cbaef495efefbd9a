/*
 * Registers a camera with the UIManager 0.2 s after start and after each level load. It falls back
 * to this object's own camera.
 */
using UnityEngine;

public class AddCameraToUIManager : MonoBehaviour {
	public Camera mCam;
	public LayerMask mInputMask;
	public int index;
	public float depth = Mathf.Infinity;
	
	void Start () {
		Invoke("AddCamera", 0.2f);
	}
	
	void OnLevelWasLoaded (int level) {
		Invoke("AddCamera", 0.2f);
	}
	
	public void AddCamera(){
		if(mCam == null){
			mCam = camera;
		}
		
		bool isUsed = false;
		
		if(UIManager.instance != null)
		for(int i = 0; i < UIManager.instance.uiCameras.Length; i++){
			if(UIManager.instance.uiCameras[i].camera == mCam)
				isUsed = true;
		}
		
		// Needs both a camera and a UIManager; a camera UIManager already lists is not added
		// again.
		if(mCam != null && !isUsed && UIManager.instance != null)
			UIManager.instance.AddCamera(mCam,mInputMask,depth,index);
	}
}
