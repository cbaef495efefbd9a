/*
 * Sets a SpriteText to the localized text for a tag. A static list of live instances lets
 * UpdateAllTexts refresh every registered text at once.
 */
using UnityEngine;

public class TextGetTag : MonoBehaviour {
	public SpriteText mText;
	public string mTag;
	
	private static TextGetTag[] instances;
	
	void Start () {
		if(instances == null)
			instances = new TextGetTag[0];
		
		UpdateText();
		AddMe();
	}
	
	void OnDestroy(){
		RemoveMe();
	}
	
    private void AddMe(){
		if(instances == null)
			instances = new TextGetTag[0];
		ArrayHelper.AddObjectToArray(this, instances, out instances);
    }
	
    private void RemoveMe(){
		if(instances == null)
			instances = new TextGetTag[0];
		ArrayHelper.RemoveObjectFromArray(this, instances, out instances);
    }
 	
	public void UpdateText(){
		// Falls back to a SpriteText on the same object; without one, the text is left unchanged.
		if(mText == null){
			mText = GetComponent<SpriteText>();
		}
		if(mText != null){
			mText.Text = PeldevioLanguageManager.Get(mTag);
		}
	}
	
	public static void UpdateAllTexts(){
		if(instances == null)
			return;
		
		for(int i = 0; i < instances.Length; i++){
			// Destroyed entries are skipped.
			if(instances[i] != null)
				instances[i].UpdateText();
		}
	}
}
