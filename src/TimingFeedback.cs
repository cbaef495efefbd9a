/*
 * Checks a timing against ArrowHandler.PerfectTime and, when it is accepted, plays a one-second
 * scale-up and color blink on the button, driven by an animation curve.
 */
using UnityEngine;

public class TimingFeedback : MonoBehaviour
{
    private static TimingFeedback Instance;

    public AnimationCurve mScaleSpeed;
    public Color mBlinkColor;
    public float mTimeWindow = .075f;
    public float mScaling = 1.5f;

    private float mScaleTimer = 1;
    private Transform mTrans;
    private Vector3 mOriginalScale;
    private Color mOrginalColor;
    private Vector3 mTargetScale;

    private float lerp;

    private BTButton Button;

	// Use this for initialization
	void Awake() 
    {
        Instance = this;

        mTrans = transform;
        mOriginalScale = mTrans.localScale;

        Button = GetComponent<BTButton>();
        mOrginalColor = Button.Color;

        mTargetScale = mOriginalScale * mScaling;
	}
    
    public static bool CheckTiming(float time)
    {
        if(Instance == null)
        {
            return true;
        }

        // Only too-early times fail: with PerfectTime 1 and a 0.075 window, 0.9 is rejected, while
        // 0.93 or any later time passes and restarts the blink.
        if(time < ArrowHandler.PerfectTime - Instance.mTimeWindow)
        {
            return false;
        }
        else
        {
            Instance.mScaleTimer = 0;
            return true;
        }
    }

	void Update() 
    {
        // Idle while the timer is at or above 1, its starting value; the last frame keeps whatever
        // scale and color the curve gave.
        if(mScaleTimer < 1)
        {
            mScaleTimer += Time.deltaTime;

            lerp = mScaleSpeed.Evaluate(mScaleTimer);

            mTrans.localScale = Vector3.Lerp(mOriginalScale, mTargetScale, lerp);

            Button.Color = Color.Lerp(mOrginalColor, mBlinkColor, lerp);
        }
	}
}
