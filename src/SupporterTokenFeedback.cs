/*
 * Animates one supporter token that flies out from the perfect arrow position and homes in on
 * Target, adding one crowd point when it arrives. Launch shows the token and randomizes its
 * direction, spin and scale. Update applies a decaying outward push together with a steady pull
 * toward Target. It hides the token once it is close enough. Target must be assigned before
 * Launch, because Update reads its position every frame.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SupporterTokenFeedback : MonoBehaviour {
    public float mDecelleration = 15f;
    public float mStartVelocity = 20f;
    public float mToTargetVelocity = 12f;
    public float mTargetDistance = 0.5f;
    public float mMinAngle = -5f;
    public float mMaxAngle = -20f;
    public float mMinScale = 0.7f;
    public float mMaxScale = 1.1f;
    public float mMinRotation = 720f;
    public float mMaxRotation = 1440f;

    public SoundEffect mDispatchSFX;
    public SoundEffect mCollectSFX;

    private Transform mTrans;
    private float mVelocity;
    private float mRotationVelocity;
    private Vector3 mDirection;
    private Renderer[] mRenderers;
    private ParticleSystem mParticles;
    private GameObject mGO;
    private Vector3 mOriginalScale;
    private bool mActive;

    public Transform Target { get; set; }

    public bool IsActive {
        get { return mGO.activeSelf; }
    }

	private static bool mNextDirection = true;

    private void Awake()
    {
        mTrans = transform;
        mRenderers = transform.GetComponentsInChildren<Renderer>();
        mParticles = transform.GetComponentInChildren<ParticleSystem>();
        mGO = gameObject;
        mOriginalScale = mTrans.localScale;
        // The token starts hidden, and IsActive reads the GameObject's active flag.
        SetState(false);
    }

    public void Launch() {
        SetState(true);
        mVelocity = mStartVelocity;
        mTrans.position = ArrowHandler.PerfectPosition;
        // The direction is the right vector rotated about z by a random angle between the two
        // configured bounds.
        mDirection = Quaternion.Euler(0, 0, Random.Range(mMinAngle, mMaxAngle))*Vector3.right;
        mNextDirection = !mNextDirection;
		// The spin has a random magnitude and a random sign.
		mRotationVelocity = Random.Range(mMinRotation, mMaxRotation) * ((Random.value < 0.5f) ? -1 : 1);
        mTrans.localScale = mOriginalScale*Random.Range(mMinScale, mMaxScale);
        mActive = true;
    }

    void Update() {
        if (!mActive)
            return;
        // The outward push loses mDecelleration per second and stops once velocity is no longer
        // positive; e.g. 20 at 15 per second lasts about 1.3 seconds.
        if (mVelocity > 0) {
            mVelocity -= Time.deltaTime*mDecelleration;
            mTrans.position += mDirection*mVelocity*Time.deltaTime;
        }
        mTrans.position = Vector3.MoveTowards( mTrans.position, Target.position, mToTargetVelocity * Time.deltaTime );
        // mTargetDistance is compared with the squared distance, so 0.5 means within about 0.71
        // units.
        if (Vector3.SqrMagnitude(mTrans.position - Target.position) <= mTargetDistance) {
            FeedbackHandler.IncreaseCrowdPoints(1);
            if (mCollectSFX != null) {
                mCollectSFX.Play();
            }
            SetState(false);
        }
        mTrans.eulerAngles += Vector3.up*mRotationVelocity*Time.deltaTime;
    }

    void SetState(bool state) {
        mActive = state;
        for (int i = 0; i < mRenderers.Length; i++)
            mRenderers[i].enabled = state;
        mGO.SetActive(state);
        // Emission is toggled along with the renderers so a hidden token leaves no new particles.
        mParticles.enableEmission = state;
    }

}
