using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the arrows of a shot and reads the player's swipes onto them. Each arrow is judged when
/// swiped or when its life ends; after the last one the ball is launched and GameLogic told.
/// </summary>
public class ArrowHandler : MonoBehaviour
{
	private static ArrowHandler Instance;

	/// <summary>
	/// Cloned per arrow, at this object's position or, with random dispersal, up to mDispersal away.
	/// </summary>
	public Arrow mArrowTemplate;
	public Vector2 mDispersal = new Vector2(2f, 1.5f);

	/// <summary>
	/// The perfect moment as a share of an arrow's life, e.g. 0.75 of 2 s is 1.5 s.
	/// </summary>
	public float mPerfectShare = 0.75f;

	/// <summary>
	/// Seconds between the launch and GameLogic.GameDataSetDone, so the launch can be seen.
	/// </summary>
	public float mLaunchTime = 1.5f;

	private GameDataSet mSet;
	private int mSent;
	private int mJudged;
	private float mDispatchTimer;
	private List<Arrow> mArrows = new List<Arrow>();
	private Arrow mHeld;
	private Vector3 mSwipeStart;

	public static float PerfectTime { get; private set; }

	public static Vector3 PerfectPosition { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public static void CreateNewSet(GameDataSet set)
	{
		Instance.mSet = set;
		Instance.mSent = 0;
		Instance.mJudged = 0;
		Instance.mDispatchTimer = 0;
		Instance.mHeld = null;
		PerfectTime = set.mArrowLifetime * Instance.mPerfectShare;
		FeedbackHandler.Reset();
		GameplayBackground.Initialize((set.mDirections.Length - 1) * set.mArrowDispatchDelay + set.mArrowLifetime);
	}

	void SendArrow()
	{
		Vector3 position = transform.position;
		if(mSet.mRandomArrowDispersal)
		{
			position += new Vector3(Random.Range(-mDispersal.x, mDispersal.x), Random.Range(-mDispersal.y, mDispersal.y), 0);
		}
		GameObject arrowObject = Instantiate(mArrowTemplate.gameObject, position, Quaternion.identity) as GameObject;
		arrowObject.SetActive(true);
		Arrow arrow = arrowObject.GetComponent<Arrow>();
		arrow.mDirection = mSet.mDirections[mSent];
		// Directions run clockwise in 45 degree steps from right.
		arrowObject.transform.eulerAngles = new Vector3(0, 0, -45f * (int)arrow.mDirection);
		mArrows.Add(arrow);
		mSent++;
	}

	void Update()
	{
		if(mSet == null)
		{
			return;
		}
		if(mSent < mSet.mDirections.Length)
		{
			mDispatchTimer -= Time.deltaTime;
			if(mDispatchTimer <= 0)
			{
				SendArrow();
				mDispatchTimer += mSet.mArrowDispatchDelay;
			}
		}
		// The held arrow's timer stops at the press, which is the moment its timing is judged by.
		for(int i = 0; i < mArrows.Count; i++)
		{
			if(mArrows[i] != mHeld)
			{
				mArrows[i].Timer += Time.deltaTime;
			}
		}
		// Only the oldest arrow takes a swipe, and only from the timing window on.
		if(mHeld == null && mArrows.Count > 0 && Input.GetMouseButtonDown(0) && TimingFeedback.CheckTiming(mArrows[0].Timer))
		{
			mHeld = mArrows[0];
			mSwipeStart = Input.mousePosition;
		}
		if(mHeld != null)
		{
			SwipeFeedbackHandler.UpdatePosition();
			if(Input.GetMouseButtonUp(0))
			{
				mHeld.Swipe = Input.mousePosition - mSwipeStart;
				mHeld.HasSwiped = true;
				Arrow swiped = mHeld;
				mHeld = null;
				Judge(swiped);
			}
		}
		else if(mArrows.Count > 0 && mArrows[0].Timer >= mSet.mArrowLifetime)
		{
			Judge(mArrows[0]);
		}
	}

	void Judge(Arrow arrow)
	{
		mArrows.Remove(arrow);
		PerfectPosition = arrow.transform.position;
		double result = ScoreCalculator.CalculateResult(arrow);
		FeedbackHandler.ShowResult(result);
		ComboCalculator.AddResult(result);
		mJudged++;
		FootballHandler.UpdatePosition((float)mJudged / mSet.mDirections.Length);
		Destroy(arrow.gameObject);
		if(mJudged >= mSet.mDirections.Length)
		{
			mSet = null;
			FootballHandler.Launch(PowerBar.IsGoal());
			Invoke("SetDone", mLaunchTime);
		}
	}

	void SetDone()
	{
		GameLogic.GameDataSetDone();
	}
}
