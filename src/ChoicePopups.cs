/*
 * Queues two-button choice requests and shows them one at a time, in either a normal or a small
 * popup. Title, body and button texts are filled in directly or looked up by language tag. Update
 * takes a request only when neither popup is open and 0.25 s have passed since the last launch.
 * ChooseA and ChooseB run the stored callback for that button, then close whichever popup is open
 * and clear both callbacks. One static instance, the first to wake, serves all calls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//NOT MENU MANAGED POPUP please do not try to call popups from here

public class ChoicePopups : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake; later instances stay unregistered.
	/// </summary>
	private static ChoicePopups Local;
	
	//Normal Popup values
	public Popup mPopup;
	public SpriteText mTitle;
	public SpriteText mText;
	public GameObject mError;
	public SpriteText mA_ButtonText;
	public SpriteText mB_ButtonText;
	private ChoiceDelegate mA_Choice;
	private ChoiceDelegate mB_Choice;
	
	//Small Popup values
	public Popup mSmallPopup;
	public SpriteText mSmallTitle;
	public SpriteText mSmallText;
	public GameObject mSmallError;
	public SpriteText mA_SmallButtonText;
	public SpriteText mB_SmallButtonText;
	
	public GameObject[] mSymbols;
	public GameObject[] mTexts;
	
	public Queue mRequests;
	private float mDisplayDelay;
	
	void Awake () {
		if(Local == null){
			Local = this;
		}
	}
	
	public static void RequestPopup(ChoicePopupRequest request){
		// Requests made before any instance wakes are dropped.
		if(Local == null)
			return;
		if(Local.mRequests == null)
			Local.mRequests = new Queue();
		Local.mRequests.Enqueue(request);
	}

	void Update(){
		if(mDisplayDelay > 0){
			mDisplayDelay -= Time.deltaTime;
			return;
		}
		// Waits while either popup is still showing, so two requests never overlap.
		if(mRequests == null || mRequests.Count <= 0 || mPopup.gameObject.activeSelf || mSmallPopup.gameObject.activeSelf)
			return;
		ChoicePopupRequest req = mRequests.Dequeue() as ChoicePopupRequest;
		// An object that is not a request is taken off the queue and discarded.
		if(req == null)
			return;
		LaunchPopup(req);
		// The next request waits at least 0.25 s after this launch.
		mDisplayDelay = 0.25f;
	}

	private void LaunchPopup(ChoicePopupRequest req){
		if(req.Small){
			PopupManager.PolitePopup(mSmallPopup,25);
			mSmallError.SetActive(req.Error);
			if(req.UseTags){
				mSmallTitle.Text = PeldevioLanguageManager.Get(req.Title);
				mSmallText.Text = PeldevioLanguageManager.Get(req.Text);
				mA_SmallButtonText.Text = PeldevioLanguageManager.Get(req.A_ButtonText);
				mB_SmallButtonText.Text = PeldevioLanguageManager.Get(req.B_ButtonText);
			}
			else{
				mSmallTitle.Text = req.Title;
				mSmallText.Text = req.Text;
				mA_SmallButtonText.Text = req.A_ButtonText;
				mB_SmallButtonText.Text = req.B_ButtonText;
			}
		}
		else{
			PopupManager.PolitePopup(mPopup,25);
			mError.SetActive(req.Error);
			if(req.UseTags){
				mTitle.Text = PeldevioLanguageManager.Get(req.Title);
				mText.Text = PeldevioLanguageManager.Get(req.Text);
				mA_ButtonText.Text = PeldevioLanguageManager.Get(req.A_ButtonText);
				mB_ButtonText.Text = PeldevioLanguageManager.Get(req.B_ButtonText);
			}
			else{
				mTitle.Text = req.Title;
				mText.Text = req.Text;
				mA_ButtonText.Text = req.A_ButtonText;
				mB_ButtonText.Text = req.B_ButtonText;
			}
		}
		// Callbacks are kept until a choice is made; ClosePopup clears both.
		mA_Choice = req.A_Choice;
		mB_Choice = req.B_Choice;
		
		// Symbols and texts are shared by both popup sizes: symbols show when UseSymbols is set,
		// texts otherwise.
		for(int i = 0; i < mSymbols.Length; i++){
			mSymbols[i].SetActive(req.UseSymbols);
		}
		
		for(int i = 0; i < mTexts.Length; i++){
			mTexts[i].SetActive(!req.UseSymbols);
		}
	}
	
	public static void ChooseA(){
		if(Local.mA_Choice != null)
			Local.mA_Choice();
		Local.ClosePopup();
	}
	
	public static void ChooseB(){
		if(Local.mB_Choice != null)
			Local.mB_Choice();
		Local.ClosePopup();
	}
	
	private void ClosePopup () {
		if(mPopup.gameObject.activeSelf)
			mPopup.Deactivate();
		if(mSmallPopup.gameObject.activeSelf)
			mSmallPopup.Deactivate();
		mA_Choice = null;
		mB_Choice = null;
	}
	
	/// <summary>
	/// Small confirm popup. B is Yes and runs the purchase; A is No and only closes. The item name
	/// replaces &lt;item&gt; in the translated text, and the texts are already translated, so
	/// UseTags stays false.
	/// </summary>
	public static void LaunchBuyConfirmPopup (ChoiceDelegate performPurchase, string itemName) {
		RequestPopup (new ChoicePopupRequest () {
			Small = true,
			Text = PeldevioLanguageManager.Get ("POPUP_CONFIRM_UNLOCK").Replace ("<item>", itemName),
			B_ButtonText = PeldevioLanguageManager.Get ("BUTTON_YES"),
			B_Choice = performPurchase,
			A_ButtonText = PeldevioLanguageManager.Get ("BUTTON_NO")
		});
	}

	
	[System.Serializable]
	public class ChoicePopupRequest{
		public string Title;
		public string Text;
		
		public string A_ButtonText;
		public string B_ButtonText;
		public ChoiceDelegate A_Choice;
		public ChoiceDelegate B_Choice;
		
		public bool Small;
		public bool UseSymbols;
		public bool UseTags;
		public bool Error;
		
		/// <summary>
		/// Unset texts start as empty strings rather than null.
		/// </summary>
		public ChoicePopupRequest(){
			A_ButtonText = string.Empty;
			B_ButtonText = string.Empty;
			Title = string.Empty;
			Text = string.Empty;
		}
	}
	
	public delegate void ChoiceDelegate();
}
