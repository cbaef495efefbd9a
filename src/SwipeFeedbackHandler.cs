/*
 * Draws swipe feedback at the pointer: a trail and particles follow the input while it keeps
 * arriving, and a speed boom adds a camera shake, sound and a particle burst. Calls go through
 * static methods to the last-awakened instance, and Update fades the effect once input stops.
 */
using UnityEngine;

public class SwipeFeedbackHandler : MonoBehaviour
{
    private static SwipeFeedbackHandler Instance;
    public TrailRenderer mTrail;
    public ParticleSystem mParticles;
    public ParticleSystem mSpeedBoomParticles;
    public SoundEffect mSwipeStart;
    public SoundEffect mSpeedBoom;
    public float mBoomShakeForce;
    public float mBoomShakeTime;
    
    private Transform mTrans;
    private Camera mCam;
    private float mGotInput;
    private float mOriginalTime;
    	
	// Use this for initialization
	void Awake()
    {
        Instance = this;
        mTrans = transform;
        mCam = Camera.main;
        // The trail's inspector time doubles as the swipe timeout: each input restores this
        // length, and Update zeroes it once the countdown runs out.
        mOriginalTime = mTrail.time;
        mTrail.enabled = GameplayQuality.EffectIsHigh;
        if (!GameplayQuality.EffectIsHigh)
        {
            mParticles.Stop();
            mSpeedBoomParticles.Stop();
        }
	}

    public static void UpdatePosition()
    {
        Instance.LUpdatePosition();
    }
	
	private void LUpdatePosition()
	{
        if(!GameplayQuality.EffectIsHigh)
        {
            return;
        }

        var worldPos = mCam.ScreenToWorldPoint(Input.mousePosition);
        worldPos.z = 0;
        var diff = worldPos - mTrans.position;
        mTrans.position = worldPos;

        // LookRotation needs a non-zero direction, so the rotation is kept when the pointer has
        // not moved.
        if(diff.sqrMagnitude > 0)
        {
            mTrans.rotation = Quaternion.LookRotation(diff, Vector3.back);
        }

        // The start sound plays only when the previous countdown has run out, i.e. on the first
        // input of a new swipe.
        if (mGotInput <= 0)
        {
            if (mSwipeStart != null)
            {
                mSwipeStart.Play();
            }
        }
        mGotInput = mOriginalTime;
        
        mTrail.time = mOriginalTime;

        if (!mParticles.isPlaying)
        {
            mParticles.Play();
        }

        if(!mParticles.enableEmission)
        {
            mParticles.enableEmission = true;
        }
	}

    public static void SpeedBoom()
    {
        CameraController.Shake(Instance.mBoomShakeForce, Instance.mBoomShakeTime);
        // The shake runs on every quality setting; the sound and the 100-particle burst only on
        // high effects.
        if(!GameplayQuality.EffectIsHigh)
        {
            return;
        }
        Instance.mSpeedBoom.Play();
        Instance.mSpeedBoomParticles.Emit(100);
    }

    void Update()
    {
        if(mGotInput > 0)
        {
            mGotInput -= Time.deltaTime;

            if(mGotInput <= 0)
            {
                mParticles.enableEmission = false;
                mTrail.time = 0;
            }
        }
    }
}
