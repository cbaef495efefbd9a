/*
 * Spins the object about its own position, around mRotationAxis, at mRotationSpeed degrees per
 * second scaled by frame time.
 */
using UnityEngine;
public class Rotator : MonoBehaviour
{
	private Transform mTrans;
	public Vector3 mRotationAxis;
	public float mRotationSpeed;
	private void Awake()
	{
		this.mTrans = base.transform;
	}
	private void Update()
	{
		this.mTrans.RotateAround(this.mTrans.position, this.mRotationAxis, this.mRotationSpeed * Time.deltaTime);
	}
}
