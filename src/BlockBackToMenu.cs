/*
 * Keeps a static list of the enabled instances. While any instance is enabled, Block reports true
 * and Escape does not return to the menu.
 */
using UnityEngine;

public class BlockBackToMenu : MonoBehaviour {

	/// <summary>
	/// Shared by all instances and created empty on first use.
	/// </summary>
	private static BlockBackToMenu[] activeInstances;
	
	void OnEnable () {
		if(activeInstances == null)
			activeInstances = new BlockBackToMenu[0];
		
		ArrayHelper.AddObjectToArray(this, activeInstances, out activeInstances);
	}
	
	
	void OnDisable () {
		if(activeInstances == null)
			activeInstances = new BlockBackToMenu[0];
		
		ArrayHelper.RemoveObjectFromArray(this, activeInstances, out activeInstances);
	}
	
	void OnDestroy(){
		if(activeInstances == null)
			activeInstances = new BlockBackToMenu[0];
		
		ArrayHelper.RemoveObjectFromArray(this, activeInstances, out activeInstances);
	}
	
	/// <summary>
	/// True while at least one instance is enabled and not destroyed.
	/// </summary>
	public static bool Block(){
		if(activeInstances != null && activeInstances.Length > 0)
			return true;
		return false;
	}
}
