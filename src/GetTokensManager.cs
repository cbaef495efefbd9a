using UnityEngine;

/// <summary>
/// The get-tokens screen (_07GetTokens). Its state is kept statically, since the store reports
/// while the screen is hidden; the screen shows it when enabled.
/// </summary>
public class GetTokensManager : MonoBehaviour
{
	private static GetTokensManager Local;
	private static TokenManagerStatus mStatus;
	private static string mMessage = string.Empty;
	private static Purchasable[] mProducts = new Purchasable[0];
	private static float mViewProductsDelay;

	/// <summary>
	/// One object per TokenManagerStatus value; the one for the current status shows.
	/// </summary>
	public GameObject[] mStatusObjects;
	public SpriteText mMessageText;
	public UIScrollList mProductList;
	/// <summary>
	/// Copied once per product; its SpriteText shows the product.
	/// </summary>
	public UIButton mProductButton;

	void Awake()
	{
		Local = this;
		mProductButton.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		ShowStatus();
		ShowProducts();
	}

	void Update()
	{
		if(mViewProductsDelay > 0f)
		{
			mViewProductsDelay -= Time.deltaTime;
			if(mViewProductsDelay <= 0f)
				SetStatus(TokenManagerStatus.Shop);
		}
	}

	public static void ShowGetTokens()
	{
		MenuManager.GoToMenuScreen("_07GetTokens");
	}

	public static void SetMessage(string text)
	{
		mMessage = text;
		mViewProductsDelay = 0f;
		SetStatus(TokenManagerStatus.Message);
	}

	public static void SetProducts(Purchasable[] products)
	{
		mProducts = products;
		if(Local != null && Local.gameObject.activeInHierarchy)
			Local.ShowProducts();
		SetStatus(TokenManagerStatus.Shop);
	}

	public static void ReportProcessingPurchase()
	{
		SetMessage(PeldevioLanguageManager.Get("GET_TOKENS_PROCESSING_PURCHASE"));
		DelayedViewProducts(5);
	}

	/// <summary>
	/// Goes back to the products after the given seconds on this screen.
	/// </summary>
	public static void DelayedViewProducts(int seconds)
	{
		mViewProductsDelay = seconds;
	}

	/// <summary>
	/// Target of the video button.
	/// </summary>
	public void PressVideo()
	{
		ICApplifier.Launch();
	}

	private static void SetStatus(TokenManagerStatus status)
	{
		mStatus = status;
		if(Local != null && Local.gameObject.activeInHierarchy)
			Local.ShowStatus();
	}

	private void ShowStatus()
	{
		for(int i = 0; i < mStatusObjects.Length; i++)
			mStatusObjects[i].SetActive(i == (int)mStatus);
		mMessageText.Text = mMessage;
	}

	private void ShowProducts()
	{
		mProductList.ClearList(true);
		foreach(Purchasable product in mProducts)
		{
			string id = product.ProductID;
			UIButton button = Instantiate(mProductButton) as UIButton;
			button.gameObject.SetActive(true);
			button.GetComponentInChildren<SpriteText>().Text = product.Title + "\n" + product.Price;
			button.AddInputDelegate(delegate(ref POINTER_INFO ptr)
			{
				if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
					GoogleIAB.purchaseProduct(id);
			});
			mProductList.AddItem(button.gameObject);
		}
	}
}
