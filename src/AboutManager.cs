/*
 * Scrolls a looping column of child ScrollObject panels upward after a start delay, and leaves for
 * the main menu on a new press. Each frame only the panel at mCurrentTop is moved. Every other
 * panel is then chained below it, each placed at the previous panel's bottom marker. When the top
 * panel's bottom marker reaches mScrollTop, the next panel becomes the top, so the column wraps
 * around without end.
 */
using UnityEngine;

public class AboutManager : MonoBehaviour
{
    public Transform mScrollTop;
    public float mScrollSpeed = 1.5f;
    public float mScrollDelay = 2f;
    private ScrollObject[] mScrollObjects;
    private int mCurrentTop;

    private bool mPrevDown = false;
    private float mScrollDelayTimer = 0;

    void Start()
    {
        // Seeds the previous press state, so a touch or click still held when the screen opens is
        // not taken as a new press.
        mPrevDown = Input.touchCount > 0 || Input.GetMouseButton(0);

        mScrollDelayTimer = mScrollDelay;

        mScrollObjects = gameObject.GetComponentsInChildren<ScrollObject>();
    }

    void Update()
    {
        bool currentDown = Input.touchCount > 0 || Input.GetMouseButton(0);

        // Only a press that begins this frame (up last frame, down now) leaves the screen.
        if (!mPrevDown && currentDown)
        {
            MenuManager.GoToMenuScreen("_02MainMenu");
            return;
        }

        mPrevDown = currentDown;

        int i = mCurrentTop;

        if (mScrollDelayTimer > 0f)
        {
            mScrollDelayTimer -= Time.deltaTime;
        }
        else
        {
            mScrollObjects[i].mTrans.position += Vector3.up * mScrollSpeed * Time.deltaTime;
        }

        if (mScrollObjects[i].mBotPosition.position.y >= mScrollTop.position.y)
        {
            i++;
            // Wraps past the last panel, e.g. with 3 panels a top index of 2 becomes 0.
            i %= mScrollObjects.Length;
            mCurrentTop = i;
        }


        // Walks once around the ring from the top panel and stops on returning to mCurrentTop.
        // Each panel snaps to the bottom of the one before it.
        while (true)
        {
            i = NextIndex(i);
            if (i == mCurrentTop) { break; }
            mScrollObjects[i].mTrans.position = mScrollObjects[PrevIndex(i)].mBotPosition.position;
        }
    }

    int NextIndex(int currentIndex)
    {
        currentIndex++;
        currentIndex %= mScrollObjects.Length;
        return currentIndex;
    }
    /// <summary>
    /// Wraps downward, e.g. with 4 panels PrevIndex(0) returns 3.
    /// </summary>
    int PrevIndex(int currentIndex)
    {
        currentIndex--;
        if (currentIndex < 0)
        {
            currentIndex = mScrollObjects.Length - 1;
        }
        return currentIndex;
    }
}
