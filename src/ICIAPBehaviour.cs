/*
 * Calls OnMenuSceneLoaded each time Unity loads the scene at build index 0.
 */
using UnityEngine;

public class ICIAPBehaviour : MonoBehaviour {

	public System.Action OnMenuSceneLoaded;

	private void OnLevelWasLoaded(int level){
		if(level == 0 && OnMenuSceneLoaded != null){
			OnMenuSceneLoaded();
		}
	}


}
