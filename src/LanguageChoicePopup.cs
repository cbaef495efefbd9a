/*
 * Popup that builds one button per available language, laid out in rows of four, and shows the
 * language choice on request. The first instance to wake becomes the shared one; it builds and
 * initializes its buttons and destroys any later copies. A ShowLanguageSelect call made before
 * that instance exists is remembered and served when it wakes or is enabled.
 */
using UnityEngine;

public class LanguageChoicePopup : Popup {
	public LanguageSettingButton mLanguageButtonPrefab;
	private LanguageSettingButton[] mButtons;
	public float mMaxHorizontal;
	public float mVerticalSpacing;
	public Transform mPopUpTrans;
	
	private static LanguageChoicePopup Local = null;
	private static bool wantsLanguageSelect;
	
	public override void Awake(){
		base.Awake();
		if(Local == null){
			Local = this;
			Configure();
			string code = PeldevioLanguageManager.UsedLanguage;
			if(mButtons != null)
			for(int i = 0; i < mButtons.Length; i++){
				mButtons[i].Initiate(LanguageSettingsManager.Local,i,mButtons[i].name == code);
			}
			// Hidden above, this popup gets no OnEnable now: a request made before it woke runs here.
			OnEnable();
		}
		else{
			GameObject.Destroy(gameObject);
		}
	}
	
	void OnEnable(){
		if(wantsLanguageSelect && Local != null){
			wantsLanguageSelect = false;
			ShowLanguageSelect();
		}
	}
	
	/// <summary>
	/// Re-initializes every button, passing true only for the button named after the current
	/// language.
	/// </summary>
	public static void Chose(){
			string code = PeldevioLanguageManager.UsedLanguage;
			if(Local.mButtons != null)
			for(int i = 0; i < Local.mButtons.Length; i++){
				Local.mButtons[i].Initiate(LanguageSettingsManager.Local,i,Local.mButtons[i].name == code);
			}
	}
	
	public static void ShowLanguageSelect(){
		if(Local == null){
			wantsLanguageSelect = true;
			return;
		}
		// Does nothing if the popup is already showing.
		if(!Local.gameObject.activeInHierarchy)
			PopupManager.PolitePopup(Local, -999999);
	}
	
	static private void Configure(){
		if(Local == null)
			return;
		string[] tags = TeamCentralControl.AvailableLanguages;
		Local.mButtons = new LanguageSettingButton[tags.Length];
		for(int i = 0; i < Local.mButtons.Length; i++){
			// A row holds 4 buttons, or the remaining count for the last row. E.g. with 6
			// languages, i = 5 is in row 1 of 2 buttons, column 1: x offset (1.5 * 0.5) - 0.5 =
			// 0.25 of mMaxHorizontal, and y goes down one mVerticalSpacing.
			float horizontalDivValues = Mathf.Min(4, Local.mButtons.Length -(i/4) * 4);
			float horizontalDegression = ((i % 4) + 0.5f) * (1.0f/horizontalDivValues) - 0.5f;
			float verticalDegression = (i / 4);
			Vector3 pos = Local.transform.position;
			pos.x += Local.mMaxHorizontal * horizontalDegression;
			pos.y -= Local.mVerticalSpacing * verticalDegression;
			pos.z = -1.1f;
			Local.mButtons[i] = Instantiate(Local.mLanguageButtonPrefab) as LanguageSettingButton;
			Local.mButtons[i].transform.localPosition = pos;
			Local.mButtons[i].transform.parent = Local.mPopUpTrans;
			Local.mButtons[i].SetLanguage(tags[i]);
			Local.mButtons[i].UpdateState(Local.mButtons[i].name == PeldevioLanguageManager.UsedLanguage);
		}
	}
	
	public override void Deactivate(){
		base.Deactivate();
	}
}
