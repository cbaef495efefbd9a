/*
 * Moves an indicator between the mTop and mBot markers to match a scroll list's position, showing
 * it while the position changes and hiding it after mFadeOutTime seconds without change.
 */
using UnityEngine;

public class ScrollPositionIndicator : MonoBehaviour
{
    public UIScrollList		mList = null;
    public Transform		mIndicator = null;
    public Renderer			mIndicatorGraphics = null;
    public Transform		mTop = null;
    public Transform		mBot = null;
    private float           mHideTimer = 0;
    public float            mFadeOutTime = 0.5f;
    /// <summary>
    /// Starts at -1 so the first frame counts as a change and places the indicator.
    /// </summary>
    private float			mPrevPos = -1.0f;
	// Update is called once per frame
	void Update ()
    {
		if (Mathf.Approximately(Mathf.Clamp01(mList.ScrollPosition), mPrevPos))
        {
            if (mHideTimer < mFadeOutTime)
            {
                mHideTimer += Time.deltaTime;
            }
            else if (mIndicatorGraphics.enabled)
            {
                mIndicatorGraphics.enabled = false;
            }
        }
        else
        {
            mHideTimer = 0;
            if(!mIndicatorGraphics.enabled)
            {
                mIndicatorGraphics.enabled = true;
            }
            // Vector3.Lerp clamps the unclamped position to the markers.
            mIndicator.position = Vector3.Lerp(mTop.position, mBot.position, mList.ScrollPosition);
        }
        mPrevPos = Mathf.Clamp01(mList.ScrollPosition);
	}
}
