using UnityEngine;

/// <summary>
/// Shakes this camera about its rest position; the last Awake instance takes the static calls.
/// </summary>
public class CameraController : MonoBehaviour
{
	private static CameraController Instance;

	private Transform mTrans;
	private Vector3 mRestPosition;
	private float mShakeForce;
	private float mShakeTime;

	void Awake()
	{
		Instance = this;
		mTrans = transform;
		mRestPosition = mTrans.localPosition;
	}

	/// <summary>
	/// Each frame for the given seconds the camera takes a random x/y offset of up to force.
	/// </summary>
	public static void Shake(float force, float time)
	{
		Instance.mShakeForce = force;
		Instance.mShakeTime = time;
	}

	void Update()
	{
		if(mShakeTime <= 0)
		{
			return;
		}
		mShakeTime -= Time.deltaTime;
		if(mShakeTime > 0)
		{
			mTrans.localPosition = mRestPosition + new Vector3(Random.Range(-mShakeForce, mShakeForce), Random.Range(-mShakeForce, mShakeForce), 0);
		}
		else
		{
			mTrans.localPosition = mRestPosition;
		}
	}
}
