using UnityEngine;

/// <summary>
/// Keeps only the child named after the current language code, such as "en" or "fr", active.
/// </summary>
public class LanguageObject : MonoBehaviour {

	void Awake () {
		Transform[] trans = GetComponentsInChildren<Transform>();
		string code = PeldevioLanguageManager.GetLanguageCode();
		for (int i = 0; i < trans.Length; i++) {
			// GetComponentsInChildren includes this object's own transform, so it is skipped to
			// stay active.
			if (trans[i] != transform){
				GameObject go = trans[i].gameObject;
				go.SetActive(go.name == code);
			}
		}
	}
}
