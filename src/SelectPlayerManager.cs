/*
 * Runs a player-selection carousel. RefreshPlayerData fills the scroll list with one
 * PlayerTemplate screen per player and adds a row of page dots. The selected player is the screen
 * nearest the mPlayerNearestThisIsSelected marker, worked out again by distance whenever it is
 * needed. Update uses that index to show or hide the arrows and grow the selected dot, and every
 * 0.1 seconds UpdateBuy picks the forward, buy or can't-buy panel from the player's state. Coin
 * purchases, which go through a confirm popup, and points purchases, which start from
 * PlayerManager.mForcePurchase during a refresh, are sent to WebServices and finish in
 * PlayerBuyRequestDone.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SelectPlayerManager : MonoBehaviour
{
	public PlayerTemplate mPlayerTemplate;
	public UIScrollList mPlayerList;
	public Transform mPlayerNearestThisIsSelected;
	public GameObject mForwardObject;
	public GameObject mBuyObject;
	public SpriteText mBuyCost;
	public GameObject mNoBuyObject;
	public SpriteText mNoBuyCost;
	public GameObject mDotTemplate;
	public Transform mDotCenter;
	public Vector3 mDotPosDiff;
	public float mSelectedDotScale;
	public float mSelectedDotScaleSpeed;
	/// <summary>
	/// Dot k belongs to mPlayerScreens[k]. The array is rebuilt on every refresh.
	/// </summary>
	private GameObject[] mDots;
	public GameObject mLeftArrow;
	public GameObject mRightArrow;
	private Player[] mPlayers;
	private PlayerTemplate[] mPlayerScreens;
	private Player mPlayerBeingBought;
	/// <summary>
	/// Countdown to the next UpdateBuy call. OnEnable sets it to zero so the panels are set on the
	/// first frame.
	/// </summary>
	private float mUpdateBuyTimer = 0.1f;
	/// <summary>
	/// Set to true for a points purchase. PlayerBuyRequestDone shows no failure popup in that case.
	/// </summary>
	private bool mBoughtWithPoints;

	/// <summary>
	/// Makes sure both arrays exist, as empty arrays, if nothing has filled them yet.
	/// </summary>
	private void Start()
	{
		if (this.mPlayerScreens == null)
		{
			this.mPlayerScreens = new PlayerTemplate[0];
		}
		if (this.mDots == null)
		{
			this.mDots = new GameObject[0];
		}
	}

	private void OnEnable()
	{
		// Destroys the dots from the previous showing before RefreshPlayerData builds a new set.
		if (this.mDots != null)
		{
			for (int i = 0; i < this.mDots.Length; i++)
			{
				UnityEngine.Object.Destroy(this.mDots[i]);
			}
		}
		this.mDots = new GameObject[0];
		// OnEnable hides all three panels below. A zero timer makes the next Update restore the
		// right one straight away.
		this.mUpdateBuyTimer = 0f;
		this.mForwardObject.SetActive(false);
		this.mBuyObject.SetActive(false);
		this.mNoBuyObject.SetActive(false);
		this.RefreshPlayerData();
	}

	private void Update()
	{
		
		// Adding 0.1 instead of resetting to 0.1 keeps the average rate. For example, a timer at
		// -0.02 becomes 0.08.
		this.mUpdateBuyTimer -= Time.deltaTime;
		if (this.mUpdateBuyTimer <= 0f)
		{
			this.UpdateBuy();
			this.mUpdateBuyTimer += 0.1f;
		}
		if (this.mPlayerScreens != null && this.mDots != null)
		{
			int selectedPlayerIndex = this.GetSelectedPlayerIndex();
			// The index is -1 when there are no screens. Then the left arrow stays visible, and
			// the right arrow hides because -1 equals Length - 1.
			if (selectedPlayerIndex == 0 && this.mLeftArrow.activeSelf)
			{
				this.mLeftArrow.SetActive(false);
			}
			else if (selectedPlayerIndex != 0 && !this.mLeftArrow.activeSelf)
			{
				this.mLeftArrow.SetActive(true);
			}
			if (selectedPlayerIndex == this.mPlayerScreens.Length - 1 && this.mRightArrow.activeSelf)
			{
				this.mRightArrow.SetActive(false);
			}
			else if (selectedPlayerIndex != this.mPlayerScreens.Length - 1 && !this.mRightArrow.activeSelf)
			{
				this.mRightArrow.SetActive(true);
			}
			// The selected dot moves toward mSelectedDotScale and all other dots move back to
			// scale 1, each by mSelectedDotScaleSpeed units per second, so a swipe animates both.
			for (int i = 0; i < this.mDots.Length; i++)
			{
				if (this.mDots[i] != null)
				{
					if (i == selectedPlayerIndex)
					{
						Vector3 localScale = this.mDots[i].transform.localScale;
						localScale = Vector3.MoveTowards(localScale, this.mSelectedDotScale * Vector3.one, Time.deltaTime * this.mSelectedDotScaleSpeed);
						this.mDots[i].transform.localScale = localScale;
					}
					else
					{
						Vector3 localScale = this.mDots[i].transform.localScale;
						localScale = Vector3.MoveTowards(localScale, Vector3.one, Time.deltaTime * this.mSelectedDotScaleSpeed);
						this.mDots[i].transform.localScale = localScale;
					}
				}
			}
		}
		this.UpdateDotSweepSelection();
	}

	private RaycastHit mHit;
	private Ray mRay;

	private void UpdateDotSweepSelection()
	{
	}

	/// <summary>
	/// When no screen is selected, the panels stay as they were. The cost label is written only for
	/// the two states that show a cost.
	/// </summary>
	private void UpdateBuy()
	{
		PlayerTemplate selectedPlayer = this.GetSelectedPlayer();
		if (selectedPlayer != null)
		{
			switch (selectedPlayer.State)
			{
			case PlayerTemplate.PlayerState.UNLOCKED:
				this.mForwardObject.SetActive(true);
				this.mBuyObject.SetActive(false);
				this.mNoBuyObject.SetActive(false);
				break;
			case PlayerTemplate.PlayerState.CANUNLOCK:
				this.mForwardObject.SetActive(false);
				this.mBuyObject.SetActive(true);
				this.mNoBuyObject.SetActive(false);
				this.mBuyCost.Text = selectedPlayer.Cost.ToString();
				break;
			case PlayerTemplate.PlayerState.LOCKED:
				this.mForwardObject.SetActive(false);
				this.mBuyObject.SetActive(false);
				this.mNoBuyObject.SetActive(true);
				this.mNoBuyCost.Text = selectedPlayer.Cost.ToString();
				break;
			}
		}
	}

	public void RefreshPlayerData()
	{
		// A pending forced purchase is bought with points at mProgressCost. The reply arrives
		// later in PlayerBuyRequestDone, which decreases the spinning-football counter increased
		// here. The rest of this method rebuilds the list now.
		if (PlayerManager.mForcePurchase != null)
		{
			this.mBoughtWithPoints = true;
			List<string> itemGuids = new List<string>();
			this.mPlayerBeingBought = PlayerManager.mForcePurchase;
			itemGuids.Add(this.mPlayerBeingBought.mGUID);
			WebServices.BuyItemsWithPoints(BoostPlayerManager.TmpSessionID, itemGuids, this.mPlayerBeingBought.mProgressCost).OnCompleteEvent = this.PlayerBuyRequestDone;
			SpinningFootballManager.IncreaseSpinningFootball();
		}
		// Clears the old screens and list items first, so repeated refreshes don't stack
		// duplicates.
		this.mPlayerScreens = new PlayerTemplate[0];
		this.mPlayerList.ClearList(true);
		this.mPlayers = PlayerManager.GetPlayers();
		int startIndex = 0;
		// LastUsedPlayer is used only when it is between 1 and Length - 1. A value of 0 or one out
		// of range starts at the first player.
		if (PlayerManager.LastUsedPlayer > 0 && PlayerManager.LastUsedPlayer < this.mPlayers.Length)
		{
			startIndex = PlayerManager.LastUsedPlayer;
		}
		for (int i = 0; i < this.mPlayers.Length; i++)
		{
			this.mPlayers[i].UpdateCost();
			GameObject screenObject = UnityEngine.Object.Instantiate(this.mPlayerTemplate.gameObject) as GameObject;
			PlayerTemplate component = screenObject.GetComponent<PlayerTemplate>();
			// Every clone joins the list, but only clones that have a PlayerTemplate enter
			// mPlayerScreens. Dot and screen indices therefore count only those clones.
			this.mPlayerList.AddItem(screenObject);
			if (component != null)
			{
				component.MakeMeBeautiful(this.mPlayers[i]);
				ArrayHelper.AddObjectToArray<PlayerTemplate>(component, this.mPlayerScreens, out this.mPlayerScreens);
			}
		}
		this.mPlayerList.ScrollToItem(startIndex, 0.001f);
		if (this.mDots != null)
		{
			for (int j = 0; j < this.mDots.Length; j++)
			{
				UnityEngine.Object.Destroy(this.mDots[j]);
			}
		}
		this.mDots = new GameObject[this.mPlayerScreens.Length];
		// Centres the row on mDotCenter. For example, 3 dots with diff (1,0,0) start at
		// center-(1,0,0), then sit at center and center+(1,0,0).
		Vector3 firstDotPosition = this.mDotCenter.position - this.mDotPosDiff * (this.mDots.Length - 1) / 2f;
		for (int k = 0; k < this.mDots.Length; k++)
		{
			Vector3 position = firstDotPosition + this.mDotPosDiff * k;
			this.mDots[k] = (UnityEngine.Object.Instantiate(this.mDotTemplate, position, Quaternion.identity) as GameObject);
			// Each dot is placed at its world position and then parented, so it follows mDotCenter
			// from then on.
			this.mDots[k].transform.parent = this.mDotCenter;
			// Each dot's button is wired to scroll the list to its own screen in 0.2 seconds.
			ButtonMakeScrollListScrollToItem componentInChildren = this.mDots[k].GetComponentInChildren<ButtonMakeScrollListScrollToItem>();
			if (componentInChildren != null)
			{
				componentInChildren.mScrollList = this.mPlayerList;
				componentInChildren.mListItem = this.mPlayerScreens[k].GetComponent<UIListItemContainer>();
				componentInChildren.mTime = 0.2f;
			}
		}
	}

	public PlayerTemplate GetSelectedPlayer()
	{
		if (this.mPlayerScreens != null)
		{
			// Linear nearest-distance search. The starting cap of 100000 means a screen farther
			// away than that is never picked. Returns null for an empty or all-null array.
			float nearestDistance = 100000f;
			int nearestIndex = -1;
			for (int i = 0; i < this.mPlayerScreens.Length; i++)
			{
				if (this.mPlayerScreens[i] != null)
				{
					float distance = (this.mPlayerNearestThisIsSelected.position - this.mPlayerScreens[i].transform.position).magnitude;
					if (distance < nearestDistance)
					{
						nearestDistance = distance;
						nearestIndex = i;
					}
				}
			}
			if (nearestIndex >= 0 && nearestIndex < this.mPlayerScreens.Length && this.mPlayerScreens[nearestIndex] != null)
			{
				return this.mPlayerScreens[nearestIndex];
			}
		}
		return null;
	}

	/// <summary>
	/// Same search as GetSelectedPlayer, but returns the position, or -1 when no screen is found.
	/// </summary>
	public int GetSelectedPlayerIndex()
	{
		if (this.mPlayerScreens != null)
		{
			float nearestDistance = 100000f;
			int nearestIndex = -1;
			for (int i = 0; i < this.mPlayerScreens.Length; i++)
			{
				if (this.mPlayerScreens[i] != null)
				{
					float distance = (this.mPlayerNearestThisIsSelected.position - this.mPlayerScreens[i].transform.position).magnitude;
					if (distance < nearestDistance)
					{
						nearestDistance = distance;
						nearestIndex = i;
					}
				}
			}
			if (nearestIndex >= 0 && nearestIndex < this.mPlayerScreens.Length && this.mPlayerScreens[nearestIndex] != null)
			{
				return nearestIndex;
			}
		}
		return -1;
	}

	/// <summary>
	/// Steps from the nearest screen by dir and wraps around once. With 4 screens, 0 and -1 gives
	/// 3, and 3 and +1 gives 0. A step larger than the count stays out of range and nothing
	/// scrolls.
	/// </summary>
	public void ScrollLeftRight(int dir)
	{
		if (this.mPlayerScreens != null)
		{
			float nearestDistance = 100000f;
			int nearestIndex = -1;
			for (int i = 0; i < this.mPlayerScreens.Length; i++)
			{
				if (this.mPlayerScreens[i] != null)
				{
					float distance = (this.mPlayerNearestThisIsSelected.position - this.mPlayerScreens[i].transform.position).magnitude;
					if (distance < nearestDistance)
					{
						nearestDistance = distance;
						nearestIndex = i;
					}
				}
			}
			if (nearestIndex >= 0 && nearestIndex < this.mPlayerScreens.Length && this.mPlayerScreens[nearestIndex] != null)
			{
				int newIndex = nearestIndex + dir;
				if (newIndex < 0)
				{
					newIndex += this.mPlayerScreens.Length;
				}
				else if (newIndex >= this.mPlayerScreens.Length)
				{
					newIndex -= this.mPlayerScreens.Length;
				}
				if (newIndex >= 0 && newIndex < this.mPlayerScreens.Length && this.mPlayerScreens[newIndex] != null)
				{
					UIListItemContainer component = this.mPlayerScreens[newIndex].GetComponent<UIListItemContainer>();
					if (component != null)
					{
						this.mPlayerList.ScrollToItem(component, 0.2f);
					}
				}
			}
		}
	}

	public void BuyCurrentPlayer()
	{
		PlayerTemplate selectedPlayer = this.GetSelectedPlayer();
		// Asks for confirmation only when the player can be unlocked and the credits cover
		// mCoinCost. Every other case opens the get-tokens screen.
		if (selectedPlayer.State == PlayerTemplate.PlayerState.CANUNLOCK && Wallet.Credits >= selectedPlayer.PlayerObject.mCoinCost)
		{
			ChoicePopups.LaunchBuyConfirmPopup(new ChoicePopups.ChoiceDelegate(this.PerformPlayerPurchase), selectedPlayer.mName);
		}
		else
		{
			GetTokensManager.ShowGetTokens();
		}
	}

	/// <summary>
	/// Runs from the confirm popup. It reads the selection again at that moment, and clearing
	/// mBoughtWithPoints means a failure shows a popup.
	/// </summary>
	private void PerformPlayerPurchase()
	{
		PlayerTemplate selectedPlayer = this.GetSelectedPlayer();
		List<string> itemGuids = new List<string>();
		itemGuids.Add(selectedPlayer.PlayerObject.mGUID);
		this.mPlayerBeingBought = selectedPlayer.PlayerObject;
		this.mBoughtWithPoints = false;
		WebServices.BuyItems(BoostPlayerManager.TmpSessionID, itemGuids, selectedPlayer.PlayerObject.mCoinCost).OnCompleteEvent = this.PlayerBuyRequestDone;
		SpinningFootballManager.IncreaseSpinningFootball();
	}

	private void PlayerBuyRequestDone(WebResult result)
	{
		SpinningFootballManager.DecreaseSpinningFootball();
		// "ItemAlreadyPurchased" counts as success. Wallet balances are updated only from server
		// fields that are present.
		if ((result.Success || result.Error == "ItemAlreadyPurchased") && result.Data.ContainsKey("CreditsLeft"))
		{
			Wallet.SetCredits(int.Parse(result.Data["CreditsLeft"].ToString()));
		}
		if ((result.Success || result.Error == "ItemAlreadyPurchased") && result.Data.ContainsKey("PointsLeft"))
		{
			Wallet.SetPoints(int.Parse(result.Data["PointsLeft"].ToString()));
		}
		if (result.Success || result.Error == "ItemAlreadyPurchased")
		{
			// The local copy keeps the toast tied to this purchase even if the refresh below
			// assigns mPlayerBeingBought again.
			Player bought = this.mPlayerBeingBought;
			if (this.mPlayerBeingBought != null)
			{
				// Fills the player's progress, marks its GUID active, re-evaluates all players,
				// makes it the active player and rebuilds the carousel so the new state shows.
				this.mPlayerBeingBought.SetProgress(this.mPlayerBeingBought.mProgressCost);
			}
			PlayerManager.AddActiveItemGuid(this.mPlayerBeingBought.mGUID);
			PlayerManager.ReUpdatePlayers();
			PlayerManager.SetActivePlayer(this.mPlayerBeingBought);
			this.RefreshPlayerData();
			OpenGraphCentral.ActOnPlayer(OGC.Unlock, bought.mGUID, string.Empty, delegate
			{
				ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_UNLOCKED_PLAYER_TITLE"), bought.mName + " " + PeldevioLanguageManager.Get("TOAST_UNLOCKED_PLAYER_DESC"));
			});
		}
		else if (!this.mBoughtWithPoints)
		{
			TextScrollPopups.ScrollTextPopupRequest request = new TextScrollPopups.ScrollTextPopupRequest();
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				request.Text = PeldevioLanguageManager.Get("ERROR_NO_INTERNET_CONNECTION");
			}
			else
			{
				request.Text = PeldevioLanguageManager.Get(result.Error);
			}
			request.ReturnButtonText = PeldevioLanguageManager.Get("BUTTON_OK");
			request.Title = PeldevioLanguageManager.Get("POPUP_PLAYER_PURCHASE_FAIL_TITLE");
			request.Small = true;
			request.Error = true;
			TextScrollPopups.RequestPopup(request);
		}
	}
}
