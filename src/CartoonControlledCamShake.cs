using UnityEngine;

/// <summary>
/// Used to shake the camera in the Cartoon
/// </summary>
public class CartoonControlledCamShake : MonoBehaviour
{
	float mShakeForce = 0;
	float mShakeTime = 0;
	float mForceReduction = 0;
	
	/// <summary>
	/// An array of the shake values
	/// </summary>
	public ShakeValue[] mShakeValues;
	
	/// <summary>
	/// The camera transform
	/// </summary>
	public Transform mTrans;
	
	/// <summary>
	/// The original camera position
	/// </summary>
	Vector3 mOriginalPosition;
	
	/// <summary>
	/// Starts the shake
	/// </summary>
	void Shake()
	{
		//Set values according to hit level
		this.mShakeForce = this.mShakeValues[(int)FootballHandler.mShotLevel].mForce;
		// The shot level indexes mShakeValues, so the array needs an entry for every level.
		this.mShakeTime = this.mShakeValues[(int)FootballHandler.mShotLevel].mTime;
		
		//Calculations to reduce force
		if(this.mShakeTime != 0)
		{
			// Force falls linearly to zero over the shake time. Example: force 0.5 over 0.25 s
			// loses 2 per second. A zero time leaves the earlier reduction in place.
			this.mForceReduction = this.mShakeForce / this.mShakeTime;
		}
	}
	
	/// <summary>
	/// Called after all instances are loaded
	/// </summary>
	void Awake()
	{
		//Caches the original position
		this.mOriginalPosition = this.mTrans.position;
	}
	
	/// <summary>
	/// Checks if the camera is moving and removes the shake force, moves the camera
	/// </summary>
	void Update()
	{
		if(this.mShakeTime <= 0)
		{
			return;
		}
		
		this.mShakeTime -= Time.deltaTime;
		this.mShakeForce -= this.mForceReduction * Time.deltaTime;
		
		//If not done, reposition and change to new direction
		if(this.mShakeTime > 0)
		{
			// Each frame picks a new random X/Y offset within the current force; Z is unchanged.
			this.mTrans.position = this.mOriginalPosition + new Vector3(Random.Range(-this.mShakeForce,this.mShakeForce),Random.Range(-this.mShakeForce,this.mShakeForce),0);
		}
		else
		{
			// The last frame puts the camera back exactly at rest.
			this.mTrans.position = this.mOriginalPosition;
		}
	}
}
