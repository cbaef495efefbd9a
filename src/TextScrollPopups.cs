/*
 * Queues popup requests from any script and shows them one at a time, taking the next only when
 * neither the large nor the small popup is open. Large requests fill a scroll list with text
 * chunks and may fetch an image to insert at the top. Small requests set a single text field. With
 * UseTag set, the title and text are keys looked up through PeldevioLanguageManager rather than
 * shown as given.
 */
using UnityEngine;
using System.Collections;

public class TextScrollPopups : MonoBehaviour
{
	public Popup mPopup;
	public SpriteText mTitle; 
	public SpriteText mText;
	public GameObject mError;
	
	public Popup mSmallPopup;
	public SpriteText mSmallTitle; 
	public SpriteText mSmallText;
	public GameObject mSmallError;
	
	public GameObject mScrollTextTemplate;
	private GameObject[] mTexts = new GameObject[0];
	
	public GameObject mScrollImageContainer;
	public Renderer mScrollImage;
	/// <summary>
	/// Static, so InsertImage can tell whether a downloaded texture still belongs to the latest
	/// large request.
	/// </summary>
	private static string mExpectedTextureName = string.Empty;
	
	public UIScrollList mScroll;
	//requests
	public Queue mRequests;
	
	//quick defined singleton
	private static TextScrollPopups Local;
	
	
	private void Awake()
	{
		if (Local == null)
		{
			Local = this;
		}
		// The image container serves as the template for clones in InsertImage, so the original
		// stays hidden.
		mScrollImageContainer.SetActive(false);
	}
	
	
	//to open from any script
	public static void RequestPopup(ScrollTextPopupRequest request)
	{
		if (Local == null)
		{
			return;
		}
		
		if (Local.mRequests == null)
		{
			Local.mRequests = new Queue();
		}
		Local.mRequests.Enqueue(request);
	}
	
	/// <summary>
	/// UseTag is set, so content is treated as a language key rather than shown as given.
	/// </summary>
	public static void LaunchSmallPopup(string content, bool isError = true)
	{
		TextScrollPopups.RequestPopup(
			new TextScrollPopups.ScrollTextPopupRequest {
				Title = string.Empty, 
				Small = true, 
				UseTag = true, 
				ReturnButtonText = PeldevioLanguageManager.Get("BUTTON_OK"), 
				Error = isError, 
				Text = content 	
			}
		);
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		if (mRequests != null && mRequests.Count > 0)
		{
			//if this popup or small popup is active, dont do anything
			if (mPopup.gameObject.activeSelf || mSmallPopup.gameObject.activeSelf)
				return;
			
			//pick original popup by default
			ScrollTextPopupRequest r = mRequests.Dequeue() as ScrollTextPopupRequest;
			if (r != null)
			{
				if (!r.Small)
				{
					PopupManager.PolitePopup(mPopup, 20);
					mError.SetActive(r.Error);
					mTitle.Text = r.UseTag ? PeldevioLanguageManager.Get(r.Title) : r.Title;
					
					mScroll.ClearList(true);
					
					mTexts = new GameObject[0];
					string textblock = r.UseTag ? PeldevioLanguageManager.Get(r.Text) : r.Text;
					string[] textblocks = textblock.Split('\n');
						
					string scrolltext = string.Empty;
					
					for (int i=0; i<textblocks.Length; i++)
					{
						scrolltext += textblocks[i]+"\n";
						
						// Lines are collected into one list item until the text passes 1000
						// characters or the last line is reached. Three 600-character lines give
						// one item holding two lines, then one holding the third.
						if (scrolltext.Length > 1000 || i >= textblocks.Length-1)
						{
							GameObject newtext = Instantiate(mScrollTextTemplate) as GameObject;
							SpriteText t = newtext.GetComponentInChildren<SpriteText>();
							t.Text = scrolltext;
							mScroll.AddItem(newtext);
							ArrayHelper.AddObjectToArray(newtext, mTexts, out mTexts);
							scrolltext = string.Empty;
						}
					}
	
					// The container stays hidden until a matching texture arrives; with no
					// ImageURL, no download is requested.
					mExpectedTextureName = r.ImageURL;
					mScrollImageContainer.SetActive(false);
					if (!string.IsNullOrEmpty(mExpectedTextureName))
					{
						TextureDownloader.GetTexture (r.ImageURL, InsertImage);
					}
					
					mScroll.ScrollListTo(0);
					// Scrolls to the top again 0.1 seconds later through ScrollToZero, in addition
					// to the immediate scroll.
					Invoke("ScrollToZero",0.1f);
				}
				else
				{
					PopupManager.PolitePopup(mSmallPopup, 20);
					mSmallError.SetActive(r.Error);
					mSmallTitle.Text = r.UseTag ? PeldevioLanguageManager.Get(r.Title) : r.Title;
					mSmallText.Text = r.UseTag ? PeldevioLanguageManager.Get(r.Text) : r.Text;
				}
			}
		}
	}
	
	public void InsertImage(Texture texture)
	{
		if (string.IsNullOrEmpty(mExpectedTextureName) || texture.name != mExpectedTextureName || mPopup.gameObject.activeSelf == false)
		{
			//too late, popup is either closed or opened in mean time to wait for this one
			return;
		}
		
		
		// The shared material gets the texture before cloning, so the clone inserted at index 0
		// shows it above the text.
		mScrollImage.material.mainTexture = texture;
		
		GameObject newobj = Instantiate(mScrollImageContainer) as GameObject;
		newobj.SetActive(true);
		mScroll.InsertItem(newobj.GetComponent(typeof(IUIListObject)) as IUIListObject, 0, false);
		mScroll.ScrollListTo(0);
		
	}
	
	public void ScrollToZero()
	{
		mScroll.ScrollListTo(0);
	}
	
	[System.Serializable]
	public class ScrollTextPopupRequest
	{
		public string Title;
		public string Text;
		public string ReturnButtonText;
		public bool Small;
		public bool UseTag;
		public string ImageURL;
		public bool Error;
		
	}
}
