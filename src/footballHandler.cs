/*
 * Moves the ball along a shot path for a given progress value and plays its launch and final-shot
 * effects. UpdatePosition maps progress to position, spin and scale. Launch plays a goal or fail
 * animation after a short delay, and Reset stops these and returns the ball to the start. The
 * static Reset, UpdatePosition and Launch go through the instance set in Awake and do nothing
 * without one.
 */
using UnityEngine;

public class FootballHandler : MonoBehaviour
{
	public Transform mFootball;

	public Transform mStart;

	public Transform mEnd;

	public AnimationCurve mXCurve;

	public AnimationCurve mYCurve;

	public AnimationCurve mScaleCurve;

	public float mFinalRotation = 720f;

	public Animation mGoalLaunchAnimation;

	public Animation mFailLaunchAnimation;

	public SoundEffect mFailShotSFX;

	public FinalShotFX[] mFinalShotFXs;

	/// <summary>
	/// Scale at Awake; the scale curve multiplies it rather than replacing it.
	/// </summary>
	private Vector3 mOriginalScale;

	private float mPosition;

	private bool mGoal;

	private static FootballHandler Instance;

	public static FinalShotLevel mShotLevel
	{
		get;
		private set;
	}

	private void Awake()
	{
		FootballHandler.Instance = this;
		// Captured before Reset, so the reset position uses the original scale.
		this.mOriginalScale = this.mFootball.localScale;
		FootballHandler.Reset();
	}

	public static void Reset()
	{
		if (FootballHandler.Instance != null)
		{
			int i = 0;
			while (i < FootballHandler.Instance.mFinalShotFXs.Length)
			{
				FootballHandler.Instance.mFinalShotFXs[i].Reset();
				i++;
			}
			if (FootballHandler.Instance.mGoalLaunchAnimation.isPlaying)
			{
				FootballHandler.Instance.mGoalLaunchAnimation.Stop();
			}
			if (FootballHandler.Instance.mFailLaunchAnimation.isPlaying)
			{
				FootballHandler.Instance.mFailLaunchAnimation.Stop();
			}
			FootballHandler.Instance.LUpdatePosition(0f);
		}
	}

	public static void UpdatePosition(float position)
	{
		if (FootballHandler.Instance != null)
		{
			FootballHandler.Instance.LUpdatePosition(position);
		}
	}

	/// <summary>
	/// Position is taken as shot progress from 0 to 1. X and Y each ease along their own curve
	/// between the start and end transforms, and z is set to 0. Spin runs linearly to
	/// mFinalRotation, so with 720 the ball has turned 360 degrees at 0.5.
	/// </summary>
	private void LUpdatePosition(float position)
	{
		this.mPosition = position;
		Vector3 ballPosition = Vector3.zero;
		ballPosition.x = Mathf.Lerp(this.mStart.position.x, this.mEnd.position.x, this.mXCurve.Evaluate(this.mPosition));
		ballPosition.y = Mathf.Lerp(this.mStart.position.y, this.mEnd.position.y, this.mYCurve.Evaluate(this.mPosition));
		this.mFootball.position = ballPosition;
		Vector3 eulerAngles = Vector3.zero;
		eulerAngles.z = Mathf.Lerp(0f, this.mFinalRotation, this.mPosition);
		this.mFootball.eulerAngles = eulerAngles;
		this.mFootball.localScale = this.mOriginalScale * this.mScaleCurve.Evaluate(this.mPosition);
	}

	public static void Launch(bool goal)
	{
		if (FootballHandler.Instance != null)
		{
			FootballHandler.Instance.mGoal = goal;
			FootballHandler.Instance.LaunchSoon();
		}
	}

	private void LaunchSoon()
	{
		// Delays the animation by 0.2 s; mGoal carries the outcome to the delayed call.
		base.Invoke("Launch", 0.2f);
	}

	private void Launch()
	{
		if (this.mGoal)
		{
			this.mGoalLaunchAnimation.Play("anim_football_win");
		}
		else
		{
			this.mFailLaunchAnimation.Play("anim_football_fail");
			this.mFailShotSFX.Play();
		}
	}

	/// <summary>
	/// Picks the effect tier from gathered points; the tier number serves both as the enum value
	/// and as the index into mFinalShotFXs.
	/// </summary>
	private void PlayFinalShotFX()
	{
		FootballHandler.mShotLevel = (FinalShotLevel)this.CheckSupporterPointsValue();
		this.mFinalShotFXs[(int)FootballHandler.mShotLevel].PlayFX();
	}

	private void Screenshake()
	{
		CameraController.Shake(0.2f, 0.1f);
	}

	private int fxIndex;

	/// <summary>
	/// Scans tiers from the highest down to 1 and takes the first whose requirement the gathered
	/// points meet; tier 0 is the fallback and is never checked. With requirements 0, 100 and 250
	/// and 180 points, the result is 1.
	/// </summary>
	private int CheckSupporterPointsValue()
	{
		this.fxIndex = 0;
		DebugManager.Log("fxIndex base is: " + this.fxIndex.ToString());
		for (int i = this.mFinalShotFXs.Length - 1; i > 0; i--)
		{
			DebugManager.Log(string.Concat(new string[]
			{
				"fxIndex has decreased to: ",
				this.fxIndex.ToString(),
				" mPointsRequirement is: ",
				this.mFinalShotFXs[i].mPointsRequirement.ToString(),
				" and GatheredPoints are: ",
				FeedbackHandler.GatheredPoints.ToString()
			}));
			if (FeedbackHandler.GatheredPoints >= this.mFinalShotFXs[i].mPointsRequirement)
			{
				this.fxIndex = i;
				break;
			}
		}
		DebugManager.Log("fxIndex will return as: " + this.fxIndex.ToString());
		return this.fxIndex;
	}
}
