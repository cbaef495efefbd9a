using UnityEngine;

/// <summary>
/// Keeps only the child named after the current language code, such as "en" or "fr", active.
/// </summary>
public class LanguageObject : MonoBehaviour {

	void Awake () {
		Transform[] trans = GetComponentsInChildren<Transform>();
		string code = PeldevioLanguageManager.GetLanguageCode();
		for (int i = 0; i < trans.Length; i++) {
			// Only the direct children are switched; this object and the chosen child's own
			// contents keep their state.
			if (trans[i].parent == transform){
				GameObject go = trans[i].gameObject;
				go.SetActive(go.name == code);
			}
		}
	}
}
