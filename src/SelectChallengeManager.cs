/*
 * Turns parsed challenge data into one scrollable screen per challenge, plus a row of page dots.
 * It filters for either the normal list or the hall of fame, depending on beHallOfFame.
 * RefreshChallengeData sorts and filters the data, builds the screens and dots, and picks where to
 * scroll. Every frame, Update finds the screen nearest a marker transform, then sets the arrows,
 * dot sizes and the go or buy buttons from it. Buying runs through a confirmation popup and a web
 * request, whose callback marks the challenge available and reopens the menu. The static members
 * share the first instance's selection with other code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// SelectChallengeManager is where current Challenge states are read in and the Select Challenge UI
// is updated accordingly. The data is presented to the player in scrollable screens.
public class SelectChallengeManager : MonoBehaviour
{
	public ChallengeTemplate mChallengeTemplate;
	public UIScrollList mChallengeList;
	public Transform mChallengeNearestThisIsSelected;
	public GameObject mDotTemplate;
	public Transform mDotCenter;
	public Vector3 mDotPosDiff;
	public float mSelectedDotScale;
	public float mSelectedDotScaleSpeed;
	private GameObject[] mDots;
	public GameObject mLeftArrow;
	public GameObject mRightArrow;
	public bool beHallOfFame;
	
	/// <summary>
	/// This is a plain static field. Nothing here writes it beyond its empty default.
	/// </summary>
	public static string CurrentlySelectedChallengeName = string.Empty;
	/// <summary>
	/// Reads the selection of the instance stored in Local, or returns empty when no instance has
	/// woken yet.
	/// </summary>
	public static string CurrentlySelectedChallengeGuid
	{
		get
		{
			if(Local == null)
			{
				return string.Empty;
			}
			return Local.GetSelectedChallengeID();
		}
	}
	public static League CurrentLeague { get; set; }
	/// <summary>
	/// Recomputed every Update. It is true only when the nearest screen's challenge has started.
	/// </summary>
	public static bool CanStartSelected { get; private set; }
	
	private ChallengeData[] mChallenges;
	private ChallengeTemplate[] mChallengeScreens;
	public Transform NoHofChallangesText;
	/// <summary>
	/// Starts at -2 so the first Update always sees a change in selection, since
	/// GetSelectedChallengeIndex never returns -2.
	/// </summary>
	private int mSavedCurIndex = -2;
	private bool mFirstEnter = true;
	
	public GameObject mGoButton;
	public GameObject mBuyButton;
	public SpriteText mBuyCost;
	public GameObject mNoBuyButton;
	public SpriteText mNoBuyCost;
	public GameObject mAddTokensButton;
	
	public SoundEffect mUnlockChallengeSFX;
	public GameObject mNoChallengeMessage;

	private bool mUserIsLoggedIn;
	
	/// <summary>
	/// Set by the first instance to run Awake. Later instances do not replace it.
	/// </summary>
	private static SelectChallengeManager Local;

	private RaycastHit mHit;
	private Ray mRay;

	void Awake()
	{
		if(Local == null)
		{
			Local = this;
		}
		if(mNoChallengeMessage != null)
		{
			mNoChallengeMessage.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start()
	{
		if(mChallengeScreens == null)
		{
			mChallengeScreens = new ChallengeTemplate[0];
		}
		if(mDots == null)
		{
			mDots = new GameObject[0];
		}
	}
	
	/// <summary>
	/// Reads the login state once per enable; Update and the sort order use that cached value. The
	/// screens and dots are thrown away here, so RefreshChallengeData must run again before
	/// anything shows.
	/// </summary>
	void OnEnable()
	{
		mUserIsLoggedIn = AccountHandler.IsLoggedIn;
		mChallengeScreens = new ChallengeTemplate[0];
		mChallengeList.ClearList(true);
		DisableAllNavButtons();
		if(mDots != null)
		{
			for(int i = 0; i < mDots.Length; ++i)
			{
				GameObject.Destroy(mDots[i]);
			}
		}
		mDots = new GameObject[0];
	}
	
	/// <summary>
	/// Makes the go and buy buttons be set up once per selection. It is cleared when the selected
	/// index changes or a purchase completes.
	/// </summary>
	bool mHasUpdatedState = false;
	
	// Update is called once per frame
	void Update()
	{
		if(mChallengeScreens != null && mDots != null)
		{
			int selectedIndex = GetSelectedChallengeIndex();
			
			if(mSavedCurIndex != selectedIndex)
			{
				mSavedCurIndex = selectedIndex;
				mHasUpdatedState = false;
			}
			
			// The left arrow hides on the first screen or when nothing is selected (-1). The right
			// arrow hides on the last screen.
			if(selectedIndex <= 0)
			{
				if(mLeftArrow.activeSelf)
				{
					mLeftArrow.SetActive(false);
				}
			}
			else if(!mLeftArrow.activeSelf)
			{
				mLeftArrow.SetActive(true);
			}
			
			if(selectedIndex >= (mChallengeScreens.Length-1))
			{
				if(mRightArrow.activeSelf)
				{
					mRightArrow.SetActive(false);
				}
			}
			else if(!mRightArrow.activeSelf)
			{
				mRightArrow.SetActive(true);
			}
			
			// selectedIndex indexes mChallenges directly. This relies on screens being created in
			// the same order as the kept challenges.
			CanStartSelected = selectedIndex >= 0 && selectedIndex < mChallenges.Length && mChallenges[selectedIndex].mHasStarted;
				
			// Each dot moves toward its target scale by at most deltaTime times the speed per
			// frame. The selected dot grows to mSelectedDotScale and the others return to one.
			for(int i = 0; i < mDots.Length; ++i)
			{
				if(mDots[i] != null)
				{
					if(i == selectedIndex)
					{
						Vector3 vScale = mDots[i].transform.localScale;
						vScale = Vector3.MoveTowards(vScale, mSelectedDotScale*Vector3.one, Time.deltaTime * mSelectedDotScaleSpeed);
						mDots[i].transform.localScale = vScale;
					}
					else
					{
						Vector3 vScale = mDots[i].transform.localScale;
						vScale = Vector3.MoveTowards(vScale, Vector3.one, Time.deltaTime * mSelectedDotScaleSpeed);
						mDots[i].transform.localScale = vScale;
					}
				}
			}
			
			if(mAddTokensButton != null)
			{
				mAddTokensButton.SetActive(mUserIsLoggedIn);
			}
			
			// The hall of fame shows no go or buy buttons. Any change away from a startable
			// selection hides them again.
			if(CanStartSelected && !beHallOfFame && !mHasUpdatedState)
			{
				DisableBottomRightButtons();
				mHasUpdatedState = true;
				if(!mUserIsLoggedIn)
				{
					mGoButton.SetActive(true);
				}
				else
				{
					// A logged-in user sees go for AVAILABLE and buy with the challenge cost for
					// both unlock states. UNAVAILABLE shows nothing.
					switch (mChallengeScreens[selectedIndex].mAvailability)
					{
						case ChallengeAvailability.UNAVAILABLE:
							break;
						case ChallengeAvailability.AVAILABLE:
							if(mUserIsLoggedIn)
							{
								mGoButton.SetActive(true);
							}
							break;
						case ChallengeAvailability.CAN_UNLOCK:
							if(mUserIsLoggedIn)
							{
								mBuyButton.SetActive(true);
								mBuyCost.renderer.enabled = true;
								mBuyCost.Text = mChallenges[selectedIndex].mCost.ToString();
							}
							break;
						case ChallengeAvailability.CANNOT_UNLOCK:
							if(mUserIsLoggedIn)
							{
								mBuyButton.SetActive(true);
								mBuyCost.renderer.enabled = true;
								mBuyCost.Text = mChallenges[selectedIndex].mCost.ToString();
							}
							break;
					}
				}
			}
			else if(!CanStartSelected)
			{
				DisableBottomRightButtons();
			}
		}
		UpdateDotSweepSelection();
	}
	
	private void DisableBottomRightButtons()
	{
		if(!beHallOfFame)
		{
			mGoButton.SetActive(false);
			mBuyButton.SetActive(false);
			mBuyCost.renderer.enabled = false;
			mNoBuyButton.SetActive(false);
			mNoBuyCost.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Does the same as DisableBottomRightButtons and also hides the add-tokens button.
	/// </summary>
	private void DisableAllNavButtons()
	{
		if(!beHallOfFame)
		{
			mGoButton.SetActive(false);
			mBuyButton.SetActive(false);
			mBuyCost.renderer.enabled = false;
			mNoBuyButton.SetActive(false);
			mNoBuyCost.renderer.enabled = false;
			mAddTokensButton.SetActive(false);
		}
	}
	
	private void UpdateDotSweepSelection()
	{
	}
	
	/// <summary>
	/// Parses raw data with ChallengeList.Parse and passes the array to the overload below.
	/// </summary>
	public void RefreshChallengeData(object data)
	{
		RefreshChallengeData(ChallengeList.Parse(data));
	}
	
	/// <summary>
	/// Puts free challenges first, then sorts the rest by cost in ascending order. For example,
	/// costs 50, 0, 20 become 0, 20, 50.
	/// </summary>
	private int ChallengeDataCostComparison(ChallengeData x, ChallengeData y)
	{
		if(x.mCost==0)
		{
			if(y.mCost==0)
			{
				return 0;
			}
			return -1;
		}
		if(y.mCost==0)
			return 1;
		int result = x.mCost.CompareTo(y.mCost);
		if (result != 0)
			return result;
		return x.mCost.CompareTo(y.mCost);
	}
	
	/// <summary>
	/// Puts CANNOT_UNLOCK challenges first and treats every other availability as equal.
	/// </summary>
	private int ChallengeAvailabilityComparison(ChallengeData x, ChallengeData y)
	{
		if(x.mAvailability==ChallengeAvailability.CANNOT_UNLOCK)
		{
			if(y.mAvailability==ChallengeAvailability.CANNOT_UNLOCK)
			{
				return 0;
			}
			return -1;
		}
		if(y.mAvailability==ChallengeAvailability.CANNOT_UNLOCK)
			return 1;
		return 0;
	}
	
	public void RefreshChallengeData(ChallengeData[] data)
	{
		mChallengeScreens = new ChallengeTemplate[0];
		mChallengeList.ClearList(true);
		
		List<ChallengeData> challengeList = new List<ChallengeData>();
		foreach (var d in data)
		{
			challengeList.Add(d);
		}
		
		// List.Sort is not stable, so challenges that compare equal may come out in any order.
		if(mUserIsLoggedIn)
			challengeList.Sort(ChallengeDataCostComparison);
		else
			challengeList.Sort(ChallengeAvailabilityComparison);
		
		mChallenges = challengeList.ToArray();
		challengeList.Clear();
		
		ChallengeData[] keptChallenges = new ChallengeData[0];
		
		// One UTC timestamp is used for the whole filter, so every challenge is judged against the
		// same moment.
		DateTime lCurTime = DateTime.UtcNow;
		
		for(int i=0;i<mChallenges.Length;++i)
		{
			bool bGoNext = false;
			// keptChallenges collects every challenge kept by this filter,
			// not only future ones.
			if (lCurTime < mChallenges[i].mStartDate && !this.beHallOfFame)
			{
				ArrayHelper.AddObjectToArray(mChallenges[i],keptChallenges,out keptChallenges);
				bGoNext = true;
			}
			else if (lCurTime >= mChallenges[i].mEndDate && this.beHallOfFame)
			{
				ArrayHelper.AddObjectToArray(mChallenges[i],keptChallenges,out keptChallenges);
				bGoNext = true;
			}
			
			if (bGoNext) continue;
			// Only the first round whose [start, end) range contains now is looked at, because of
			// the break. A challenge with no current round is dropped.
			for(int j=0;j<mChallenges[i].mRounds.Length;++j)
			{
				if (lCurTime >= mChallenges[i].mRounds[j].mStartDate && (lCurTime < mChallenges[i].mRounds[j].mEndDate))
				{
					// Without a division, the normal list keeps a challenge in its first round and
					// the hall of fame keeps one in a later round. With a division, the normal
					// list keeps it when the status is CanPlay, or WaitingForResults with an own
					// score above 2. The hall of fame keeps it in every other case.
					if(mChallenges[i].mRounds[j].Division == null)
					{
						if(j == 0 && !this.beHallOfFame)
						{
							ArrayHelper.AddObjectToArray(mChallenges[i],keptChallenges,out keptChallenges);
						}
						else if(j > 0 && this.beHallOfFame)
						{
							ArrayHelper.AddObjectToArray(mChallenges[i],keptChallenges,out keptChallenges);
						}
					}
					else if(((mChallenges[i].mRounds[j].Division.mStatus == "CanPlay" || (mChallenges[i].mRounds[j].Division.mStatus == "WaitingForResults" && mChallenges[i].mRounds[j].Division.mOwnScore > 2)) != this.beHallOfFame))
					{
						ArrayHelper.AddObjectToArray(mChallenges[i],keptChallenges,out keptChallenges);
					}
					break;
				}
			}
		}
		
		mChallenges = keptChallenges;
		
		// Defaults to the first screen if nothing below matches.
		int scrollIndex = 0;
		// Challenges are populated into scrollable lists
		for(int i=0;i<mChallenges.Length;++i)
		{
			// A list item is added even when the template component is missing. In that case no
			// entry goes into mChallengeScreens, and screen and challenge indices drift apart.
			GameObject screenObject = Instantiate(mChallengeTemplate.gameObject) as GameObject;
			
			ChallengeTemplate challengeTemplate = screenObject.GetComponent<ChallengeTemplate>();
			mChallengeList.AddItem(screenObject);
			
			if(challengeTemplate != null)
			{
				ArrayHelper.AddObjectToArray(challengeTemplate, mChallengeScreens, out mChallengeScreens);
				// "Not before time" means the start date has already passed. Together with
				// mPrerequisitesMet, it picks one of four availabilities.
				bool bNotBeforeTime = mChallenges[i].mStartDate.CompareTo(DateTime.UtcNow) < 0;
				if(this.beHallOfFame)
				{
					challengeTemplate.SetTemplateAvailability(ChallengeAvailability.HALL_OF_FAME);
				}
				else if(bNotBeforeTime && mChallenges[i].mPrerequisitesMet)
					challengeTemplate.SetTemplateAvailability(ChallengeAvailability.AVAILABLE);
				else if (bNotBeforeTime && !mChallenges[i].mPrerequisitesMet)
					challengeTemplate.SetTemplateAvailability(ChallengeAvailability.CAN_UNLOCK);
				else if (!bNotBeforeTime && mChallenges[i].mPrerequisitesMet)
					challengeTemplate.SetTemplateAvailability(ChallengeAvailability.UNAVAILABLE);
				else
					challengeTemplate.SetTemplateAvailability(ChallengeAvailability.CANNOT_UNLOCK);
				
				challengeTemplate.HallOfFame(this.beHallOfFame);
				challengeTemplate.MakeMeBeautiful(mChallenges[i]);
				
				// With a stored challenge ID, the list scrolls to the challenge that has that ID.
				// Otherwise it scrolls to the last challenge whose template reports a current
				// league.
				if(!string.IsNullOrEmpty(WebServiceParameters.CurrentlySelectedChallengeID))
				{
					if(mChallenges[i].mChallengeID == WebServiceParameters.CurrentlySelectedChallengeID)
					{
						scrollIndex = i;
					}
				}
				else
				{
					int challLeagueIndex = challengeTemplate.FindCurrentLeague();
					scrollIndex = (challLeagueIndex >= 0) ? i : scrollIndex;
				}
			}
		}
		
		// The single-challenge toast names the last kept challenge and its first prize (or the
		// no-prize text), so it needs at least one challenge.
		if(ChallengeTemplate.mNewChallenges > 1)
		{
			ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_NEW_CHALLENGES_AVAILABLE_TITLE"), PeldevioLanguageManager.Get("TOAST_NEW_CHALLENGES_AVAILABLE_DESC"));
		}
		else if(ChallengeTemplate.mNewChallenges == 1)
		{
			ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_NEW_CHALLENGE_AVAILABLE_TITLE"), PeldevioLanguageManager.Get("TOAST_NEW_CHALLENGE_AVAILABLE_DESC_PART_0") + " " + mChallenges[mChallenges.Length-1].mName + " " + PeldevioLanguageManager.Get("TOAST_NEW_CHALLENGE_AVAILABLE_DESC_PART_1") + " " + (mChallenges[mChallenges.Length-1].mPrizes.Length > 0 ? mChallenges[mChallenges.Length-1].mPrizes[0] : PeldevioLanguageManager.Get("SELECT_CHALLENGE_NO_PRIZE")) + "!");
		}
		
		// The counter is reset after each refresh, so later refreshes do not show the same toast
		// again.
		ChallengeTemplate.mNewChallenges = 0;
		
		// The first refresh after this component is created always opens on item 0. Later
		// refreshes use the scrollIndex worked out above.
		if(mFirstEnter)
		{
			mChallengeList.ScrollToItem(0, 0.01f);
			mFirstEnter = false;
		}
		else
		{
			mChallengeList.ScrollToItem(scrollIndex, 0.01f);
		}
		
		// Add a dot to the array for every challenge
		if(mDots != null)
		{
			for(int i = 0; i < mDots.Length; ++i)
			{
				GameObject.Destroy(mDots[i]);
			}
		}
		// The dots are centred on mDotCenter. With 3 dots and a spacing of (1,0,0), the first dot
		// sits at center-(1,0,0), so the row lands at -1, 0 and +1.
		mDots = new GameObject[mChallengeScreens.Length];
		
		// Determine the location of the dots' center of filledness
		Vector3 firstDotPosition = mDotCenter.position - mDotPosDiff*(mDots.Length-1)/2.0f;
		
		// Spawn and place the dots as needed
		for(int i = 0; i < mDots.Length; ++i)
		{
			Vector3 thisDotPos = firstDotPosition + mDotPosDiff*i;
			mDots[i] = Instantiate(mDotTemplate, thisDotPos, Quaternion.identity) as GameObject;
			mDots[i].transform.parent = mDotCenter;
			// Each dot's button scrolls the list to the screen with the same index, over 0.2
			// seconds.
			ButtonMakeScrollListScrollToItem but = mDots[i].GetComponentInChildren<ButtonMakeScrollListScrollToItem>();
			if(but != null)
			{
				but.mScrollList = mChallengeList;
				but.mListItem = mChallengeScreens[i].GetComponent<UIListItemContainer>();
				but.mTime = 0.2f;
			}
		}
		
		if(NoHofChallangesText != null)
		{
			// The no-challenges text for the hall of fame shows only in that mode when the filter
			// kept nothing.
			NoHofChallangesText.gameObject.SetActive(this.beHallOfFame && keptChallenges.Length < 1);
		}
		
		if(mNoChallengeMessage != null)
		{
			mNoChallengeMessage.SetActive(mChallenges.Length == 0 && !beHallOfFame);
		}
	}
	
	/// <summary>
	/// Returns the first non-null round whose start is at or before now and whose end is after now.
	/// Otherwise it returns false and null.
	/// </summary>
	private bool FindCurrentChallengeRound(ChallengeRound[] rounds, out ChallengeRound current)
	{
		DateTime lCurTime = DateTime.UtcNow;
		for(int i=0;i<rounds.Length;++i)
		{
			if (rounds[i] != null && lCurTime.CompareTo(rounds[i].mStartDate) >= 0 && lCurTime.CompareTo(rounds[i].mEndDate) < 0)
			{
				current = rounds[i];
				return true;
			}
		}
		
		current = null;
		return false;
	}
	
	/// <summary>
	/// Picks the screen closest to the marker transform. Screens 100000 or more units away never
	/// count, and null is returned when no screen qualifies.
	/// </summary>
	public ChallengeTemplate GetSelectedChallenge()
	{
		ChallengeTemplate challenge = null;
		if (mChallengeScreens != null)
		{
			float minDist = 100000;
			int minInd = -1;
			for(int i=0;i<mChallengeScreens.Length;++i)
			{
				if(mChallengeScreens[i] != null)
				{
					float thisDist = (mChallengeNearestThisIsSelected.position-mChallengeScreens[i].transform.position).magnitude;
					if(thisDist < minDist)
					{
						minDist = thisDist;
						minInd = i;
					}
				}
			}
			if(minInd >= 0 && minInd < mChallengeScreens.Length)
			{
				if(mChallengeScreens[minInd] != null)
				{
					challenge = mChallengeScreens[minInd];
				}
			}
		}
		return challenge;
	}

	/// <summary>
	/// Uses the same nearest-screen search and returns "NO_CH" when nothing is selected.
	/// </summary>
	public string GetSelectedChallengeID()
	{
		if (mChallengeScreens != null)
		{
			float minDist = 100000;
			int minInd = -1;
			for(int i=0;i<mChallengeScreens.Length;++i)
			{
				if(mChallengeScreens[i] != null)
				{
					float thisDist = (mChallengeNearestThisIsSelected.position-mChallengeScreens[i].transform.position).magnitude;
					if(thisDist < minDist)
					{
						minDist = thisDist;
						minInd = i;
					}
				}
			}
			if(minInd >= 0 && minInd < mChallengeScreens.Length)
			{
				if(mChallengeScreens[minInd] != null)
				{
					return mChallengeScreens[minInd].ChallengeID;
				}
			}
		}
		return "NO_CH";
	}

	public string GetSelectedChallengeTitle()
	{
		if (mChallengeScreens != null)
		{
			float minDist = 100000;
			int minInd = -1;
			for(int i=0;i<mChallengeScreens.Length;++i)
			{
				if(mChallengeScreens[i] != null)
				{
					float thisDist = (mChallengeNearestThisIsSelected.position-mChallengeScreens[i].transform.position).magnitude;
					if(thisDist < minDist)
					{
						minDist = thisDist;
						minInd = i;
					}
				}
			}
			if(minInd >= 0 && minInd < mChallengeScreens.Length)
			{
				if(mChallengeScreens[minInd] != null)
				{
					return mChallengeScreens[minInd].mChallengeTitle.Text;
				}
			}
		}
		return "NO_CH";
	}
	
	/// <summary>
	/// Returns the position of the nearest screen in mChallengeScreens, or -1. Update and
	/// PerformPurchase rely on this matching the index in mChallenges.
	/// </summary>
	public int GetSelectedChallengeIndex()
	{
		if (mChallengeScreens != null)
		{
			float minDist = 100000;
			int minInd = -1;
			for(int i=0;i<mChallengeScreens.Length;++i)
			{
				if(mChallengeScreens[i] != null)
				{
					float thisDist = (mChallengeNearestThisIsSelected.position-mChallengeScreens[i].transform.position).magnitude;
					if(thisDist < minDist)
					{
						minDist = thisDist;
						minInd = i;
					}
				}
			}
			if(minInd >= 0 && minInd < mChallengeScreens.Length)
			{
				if(mChallengeScreens[minInd] != null)
				{
					return minInd;
				}
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Moves from the nearest screen by dir and wraps around once. With 4 screens, index 0 and dir
	/// -1 give 3.
	/// </summary>
	public void ScrollLeftRight(int dir)
	{
		if (mChallengeScreens != null)
		{
			float minDist = 100000;
			int minInd = -1;
			for(int i=0;i<mChallengeScreens.Length;++i)
			{
				if(mChallengeScreens[i] != null)
				{
					float thisDist = (mChallengeNearestThisIsSelected.position-mChallengeScreens[i].transform.position).magnitude;
					if(thisDist < minDist)
					{
						minDist = thisDist;
						minInd = i;
					}
				}
			}
			if(minInd >= 0 && minInd < mChallengeScreens.Length)
			{
				if(mChallengeScreens[minInd] != null)
				{
					int newInd = minInd + dir;
					if(newInd < 0)
					{
						newInd += mChallengeScreens.Length;
					}
					else if(newInd >= mChallengeScreens.Length)
					{
						newInd -= mChallengeScreens.Length;
					}
					
					if(newInd >= 0 && newInd < mChallengeScreens.Length && mChallengeScreens[newInd] != null)
					{
						UIListItemContainer listItem = mChallengeScreens[newInd].GetComponent<UIListItemContainer>();
						if(listItem != null)
						{
							mChallengeList.ScrollToItem(listItem,0.2f);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The confirmation popup appears only for an unlockable challenge the wallet can pay for.
	/// Every other case, including a challenge already available, opens the get-tokens screen.
	/// </summary>
	public void BuyChallenge()
	{
		ChallengeTemplate currentChallenge = GetSelectedChallenge();
		if(currentChallenge.mAvailability == ChallengeAvailability.CAN_UNLOCK && Wallet.Credits >= currentChallenge.mCost)
		{
			ChoicePopups.LaunchBuyConfirmPopup(PerformPurchase, currentChallenge.Data.mName);
		}
		else
		{
			GetTokensManager.ShowGetTokens();
		}
	}
	
	private ChallengeData mChallengeBeingBought;
	/// <summary>
	/// Buys the first prerequisite item of the selected challenge at the template's cost. The
	/// challenge is kept in mChallengeBeingBought for the callback.
	/// </summary>
	void PerformPurchase()
	{
		int selectedIndex = GetSelectedChallengeIndex();
		ChallengeTemplate selectedChallenge = GetSelectedChallenge();
		
		List<string> itms = new List<string>();
		itms.Add(mChallenges[selectedIndex].mPrerequisites[0]);
		mChallengeBeingBought = mChallenges[selectedIndex];
		
		Debug.Log("Request purchase of item: " + mChallengeBeingBought.mPrerequisites[0]);
		WebServices.BuyItems(BoostPlayerManager.TmpSessionID, itms, selectedChallenge.mCost).OnCompleteEvent = BuyChallengeRequestDone;
		// This spinner count is balanced by the decrease at the start of BuyChallengeRequestDone.
		SpinningFootballManager.IncreaseSpinningFootball();
	}
	
	private void BuyChallengeRequestDone(WebResult result)
	{		
		SpinningFootballManager.DecreaseSpinningFootball();
		
		if (!result.Success)
		{
			// When the device has no network, the body shows a no-connection message. Otherwise it
			// shows the localized server error, which also serves as the title.
			TextScrollPopups.RequestPopup(new TextScrollPopups.ScrollTextPopupRequest
			{	
                Text = (Application.internetReachability == NetworkReachability.NotReachable ? PeldevioLanguageManager.Get("ERROR_NO_INTERNET_CONNECTION") : PeldevioLanguageManager.Get(result.Error)),
                ReturnButtonText = PeldevioLanguageManager.Get("BUTTON_OK"),
				Title = PeldevioLanguageManager.Get(result.Error),
	            Small = true,
	            Error = true
	        });
				
			Debug.Log("Purchase of item '" + mChallengeBeingBought.mPrerequisites[0] + "' failed");
			return;
		}
			
		Debug.Log("Purchase of item '" + mChallengeBeingBought.mPrerequisites[0] +"' succeeded\nProceeding to update Challenge Screens");
		
		// The wallet is updated only when the server sends a remaining-credits value. That value
		// is parsed as an int.
		if (result.Data.ContainsKey("CreditsLeft"))
		{
			Wallet.SetCredits(int.Parse(result.Data["CreditsLeft"].ToString()));
		}
		
#region UPDATE THE SELECT CHALLENGE MANAGER

		// Marking the data AVAILABLE and clearing mHasUpdatedState lets the buttons be set up
		// again. The forced updater check fetches fresh challenge state.
		if(mChallengeBeingBought != null)
		{
			mChallengeBeingBought.SetAvailability(ChallengeAvailability.AVAILABLE);
			ChallengeUpdater.ForceUpdateAllOnNextCheck();
			
			mHasUpdatedState = false;
			
			mUnlockChallengeSFX.Play();
		}
		
		// Reopening the select-challenge screen triggers OnEnable again, which rebuilds the list.
		MenuManager.ShowNoMenu();
		MenuManager.GoToMenuScreen("_03SelectChallenge");

#endregion UPDATE THE SELECT CHALLENGE MANAGER
	}
}
