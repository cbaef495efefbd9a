/*
 * Exposes two player settings, effect quality and resolution quality, as static properties saved
 * through PlayerPrefs. Each getter reads its stored integer once and caches it behind a loaded
 * flag. Later reads return the cached value. Setters update the cache and write PlayerPrefs
 * immediately. The boolean helpers compare the current value with High or Low.
 */
using UnityEngine;

public class GameplayQuality : MonoBehaviour
{
	//#################################################################
	//
	//	PROPERTIES
	//
	//#################################################################

    private static bool					mLoadedEffectQuality;
	/// <summary>
	/// The Low initializer only lasts until the first read, which replaces it with the stored value
	/// or Medium.
	/// </summary>
	private static GameplayQualityLevel mEffectQuality = GameplayQualityLevel.Low;
    public static GameplayQualityLevel EffectQuality
    {
        get
        {
            if (!mLoadedEffectQuality)
            {
				// A missing key yields Medium, and the stored integer is cast straight to the
				// enum.
				mEffectQuality = (GameplayQualityLevel) PlayerPrefs.GetInt("EffectQuality", (int) GameplayQualityLevel.Medium);
                mLoadedEffectQuality = true;
            }

            return mEffectQuality;
        }
        set
        {
            // The setter leaves the loaded flag unchanged, so a later first read fetches the value
            // just written from PlayerPrefs.
            mEffectQuality = value;
			PlayerPrefs.SetInt("EffectQuality", (int) mEffectQuality);
        }
    }

    public static bool EffectIsHigh
	{
        get { return EffectQuality == GameplayQualityLevel.High; }
    }

    public static bool EffectIsLow
    {
        get { return EffectQuality == GameplayQualityLevel.Low; }
    }




    private static bool					mLoadedResolutionQuality;
    private static GameplayQualityLevel mResolutionQuality;
    public static GameplayQualityLevel ResolutionQuality
    {
        get
        {
            if (!mLoadedResolutionQuality)
            {
                // Works like the effect setting but under its own key.
                mResolutionQuality = (GameplayQualityLevel)PlayerPrefs.GetInt("ResolutionQuality", (int) GameplayQualityLevel.Medium);
                mLoadedResolutionQuality = true;
            }

            return mResolutionQuality;
        }
        set
        {
            mResolutionQuality = value;
			PlayerPrefs.SetInt("ResolutionQuality", (int) mResolutionQuality);
        }
    }

    public static bool ResolutionIsHigh
    {
        get { return ResolutionQuality == GameplayQualityLevel.High; }
    }

    public static bool ResolutionIsLow
    {
        get { return ResolutionQuality == GameplayQualityLevel.Low; }
    }
}
