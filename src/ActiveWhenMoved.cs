/*
 * Keeps mObject active only on frames right after its position changed; any frame without movement
 * deactivates it again.
 */
using UnityEngine;

public class ActiveWhenMoved : MonoBehaviour
{
    public GameObject mObject;
    Vector3 mPrevPos = Vector3.zero;
    bool mShouldActive = false;

    // Update is called once per frame
    void Update()
    {
        if (mPrevPos != mObject.transform.position)
        {
            mShouldActive = true;
            mPrevPos = mObject.transform.position;
        }

        if (mObject.activeSelf != mShouldActive)
        {
            mObject.SetActive(mShouldActive);
        }
        mShouldActive = false;
    }
}
