/*
 * Cycles this renderer's material color from mStartColor toward mEndColor along mGlowCurve while
 * glowing is on; the static SetGlowState switch acts only on the most recently awoken instance.
 */
using UnityEngine;

public class PlayGlow : MonoBehaviour {
	
	public Color mStartColor;
	public Color mEndColor;
	public float mTime;
	public AnimationCurve mGlowCurve;
	
	Renderer mRenderer;
	
	bool mPlay;
	float mTimer;
	
	static PlayGlow Instance;
	
	void Awake(){
		Instance = this;
		
		mRenderer = GetComponent<Renderer>();
	}
	
	void OnEnable () {
		if(!mPlay){
			mRenderer.material.color = mStartColor;
		}
	}
	
	void Update () {
		if(mPlay){
			mTimer += Time.deltaTime;
			// Wrapping after mTime seconds keeps the curve input mTimer / mTime within 0 to 1.
			if(mTimer > mTime){
				mTimer = 0;
			}
			
			mRenderer.material.color = Color.Lerp(mStartColor, mEndColor, mGlowCurve.Evaluate(mTimer / mTime));
		}
	}
	
	public static void SetGlowState(bool State){
		Instance.mPlay = State;
	}
}
