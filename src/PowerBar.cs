/*
 * Drives the on-screen power meter for a shot: a bar that eases toward the latest power value, a
 * target marker, and ball effects once the target is reached. Initiate places the marker, and
 * SetPower, called by the score calculator after each swipe, sets both the power and the display
 * goal. Update animates the bar, toggles fire mode when power crosses the target, pulses the
 * marker and ball shine, and spins the ball faster as the bar fills. Reset clears the state
 * between shots. The static methods forward to the single instance stored in Awake.
 */
using UnityEngine;

/// <summary>
/// Uses UIProgressBar, and adapts it to work fluently with
/// ScoreCalculator, giving the functionality of saving the power
/// value per swipe, and if the player managed to beat the power target.
/// </summary>
public class PowerBar : MonoBehaviour {
    private static PowerBar Instance;

    public UIProgressBar mBar;
    public GameObject mTargetIndicator;
    public AnimationCurve mScaleSpeed;
    public float mScaleTime;

    public SoundEffect mFireModeSFX;
    public ParticleSystem mParticleEffect;
    public Renderer mBallShine;
    public Transform mBall;
    public float mScaling = 1.5f;
    public Color mTargetColor = Color.yellow;
    public float mShineSpeed = 3f;
    public Vector3 mBallSpinnMinSpeed = Vector3.forward * 180;
    public Vector3 mBallSpinnMaxSpeed = Vector3.forward * 1080;

    private Material mShine;
    private Transform mTrans;
    private Vector3 mOriginalScale;
    private Vector3 mTargetScale;
    private Color mShineColorStart;
    private Color mShineColorEnd;
    private float mShineTimer;
    private float mScaleTimer;
    private float lerp;
    private bool mTargetReached;

    private Vector3 mBallRotation = Vector3.zero;

    private double mPower;
    private double mTargetPower = 1;
    private double mBarFraction;
    private double mSwipeIncrementFraction;
    private float mToPower;
    private float mCurrentDisplayPower;
    private bool mIntro;

    public double mMaxPower = 1;
    public double mSwipeIncrement = .035;
    public double mCurveAdd = 4;
    public double mCurveDenom = 5;

    private void Awake() {
        Instance = this;
        mBar.Value = 0;
        mOriginalScale = mTargetIndicator.transform.localScale;
        // While the target is reached the marker grows toward mScaling times its starting size.
        mTargetScale = mOriginalScale * mScaling;
        mScaleTimer = 0;

        // Reading .material gives this renderer its own material instance, so the colour changes
        // below do not alter the shared asset.
        mShine = mBallShine.material;
        mShineColorStart = new Color(1f, 1f, 1f, 0.2f);
        mShineColorEnd = new Color(1f, 1f, 1f, 0.6f);
        mShine.color = mShineColorStart;
    }

    /// <summary>
    /// Resets the bar and places the target indicator.
    /// </summary>
    /// <param name="swipeCount">The number of swipes in the shot.</param>
    /// <param name="powerTarget">The target on the power meter, ranging from 0 to 1.</param>
    public static void Initiate(int swipeCount, double powerTarget) {
        if (Instance != null) {
            Instance.LInitiate(swipeCount, powerTarget);
        }
    }

    private void LInitiate(int swipeCount, double powerTarget) {
        mBar.Value = 0;
        mTargetPower = powerTarget;
        // The marker starts at the bar's left edge (centre minus half width) and moves right by
        // the target's share of mMaxPower. E.g. width 200 and target 0.6 put it 120 units from the
        // left edge, offset by -1 on z.
        float x = mBar.transform.position.x - mBar.width / 2;
        x += mBar.width * (float)(mTargetPower / mMaxPower);

        mTargetIndicator.transform.position = new Vector3(x, mBar.transform.position.y, mBar.transform.position.z - 1);
    }

    public static void InputResult(double result) {
        Instance.LInputResult(result);
    }

    private void LInputResult(double result) {
        // The display goal is taken from the power stored by SetPower, scaled by mMaxPower.
        Instance.mToPower = (float) (mPower/mMaxPower);
    }

    public static void SetPower(double power) {
        // The value is cast through float, so the stored power carries float precision.
        Instance.mPower = (float) power;
        Instance.mToPower = (float) power;
    }

    public static void Reset() {
        if (Instance != null) {
            Instance.mTargetReached = false;
            Instance.mPower = 0;
            // Restoring the target to 1 keeps IsGoal and fire mode off, since power is 0, until
            // Initiate places the next target.
            Instance.mTargetPower = 1;
            Instance.mToPower = 0f;
            Instance.mCurrentDisplayPower = 0f;
            Instance.mBar.Value = 0;
        }
    }

    /// <summary>
    /// Lets the arrow know if it's in Fire Mode.
    /// </summary>
    /// <returns>If the power is at target or above.</returns>
    public static bool IsFireMode() {
        // mTargetReached is refreshed in Update, so it can lag a frame behind SetPower, whereas
        // IsGoal compares the values directly.
        return Instance.mTargetReached;
    }

    public static bool IsGoal() {
        return Instance.mPower >= Instance.mTargetPower;
    }

    void Update() {
        // Sound and particles play once per upward crossing; dropping below the target clears the
        // flag so the next crossing triggers them again.
        if (mPower >= mTargetPower && !mTargetReached) {
            mTargetReached = true;
            mFireModeSFX.Play();
            mParticleEffect.Play();
        }
        else if (mPower < mTargetPower && mTargetReached) {
            mTargetReached = false;
        }
        if (!Mathf.Approximately(mCurrentDisplayPower, mToPower)) {
            // MoveTowards with Time.deltaTime moves the shown value by at most one bar unit per
            // second, e.g. 0 to 0.6 takes 0.6 seconds.
            mCurrentDisplayPower = Mathf.MoveTowards(mCurrentDisplayPower, mToPower, Time.deltaTime);
            mBar.Value = mCurrentDisplayPower;
        }
        else if (mIntro) {
            mToPower = 0f;
            mIntro = false;
        }

        // start of power target crossing logic
        if (mTargetReached) {
            // The marker scale follows mScaleSpeed over mScaleTime seconds. The timer then wraps
            // to 0, so the pulse repeats while the target stays reached.
            if (mScaleTimer < mScaleTime) {
                mScaleTimer += Time.deltaTime;
                lerp = mScaleSpeed.Evaluate(mScaleTimer);
                mTargetIndicator.transform.localScale = Vector3.Lerp(mOriginalScale, mTargetScale, lerp);
            }
            else if (mScaleTimer >= mScaleTime) {
                mScaleTimer = 0f;
            }

            if (!mBallShine.enabled) {
                mBallShine.enabled = true;
            }

            // start of shine on ball
            mShineTimer += Time.deltaTime * mShineSpeed;

            if (mShineTimer > 1) {
                mShineTimer = 1f;
                mShineSpeed = -Mathf.Abs(mShineSpeed);
            }
            if (mShineTimer < 0f) {
                mShineTimer = 0f;
                mShineSpeed = Mathf.Abs(mShineSpeed);
            }

            mShine.color = Color.Lerp(mShineColorStart, mShineColorEnd, mShineTimer);
        }
        else {
            // Reset the target indicator to it's original scale and de-activate the shine.
            if (mScaleTimer > 0) {
                mScaleTimer = 0f;
                mTargetIndicator.transform.localScale = mOriginalScale;
                mShine.color = mShineColorStart;
                if (mBallShine.enabled) {
                    mBallShine.enabled = false;
                }
            }
            else {
                if (mBallShine.enabled) {
                    mBallShine.enabled = false;
                }
            }
        }
        // Spin rate is interpolated by the displayed power: with the default speeds, 180 degrees
        // per second about z at 0 and 1080 at 1. Rotation accumulates in mBallRotation rather than
        // being read back from the transform.
        mBallRotation += Vector3.Lerp(mBallSpinnMinSpeed, mBallSpinnMaxSpeed, mCurrentDisplayPower) * Time.deltaTime;
        mBall.eulerAngles = mBallRotation;
    }
}
