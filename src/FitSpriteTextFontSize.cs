/*
 * Shrinks a SpriteText's character size so its text fits its maxWidth, staying between 1 and the
 * size the text had when first enabled. Each component adds itself to a static list on first
 * enable and schedules a fit 0.1 seconds later. FitAllTexts refits every listed text, and level
 * loads prune destroyed entries. Multiline texts are fitted against maxWidth times the line count
 * measured at size 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class FitSpriteTextFontSize : MonoBehaviour {

    static List<FitSpriteTextFontSize> mInstances = new List<FitSpriteTextFontSize>();

    const float mMinSize = 1f;

    SpriteText mSpriteText;
    float mLineSpacing = .56f;
    /// <summary>
    /// -1.33 marks that the starting size has not been read yet; the first enable with a positive
    /// maxWidth replaces it with the SpriteText's characterSize.
    /// </summary>
    float mMaxSize = -1.33f;
	
    void OnEnable()
    {
        if (mSpriteText == null)
        {
            mInstances.Add(this);
            mSpriteText = GetComponent<SpriteText>();
        }

        if(mSpriteText != null && mSpriteText.maxWidth > 0)
        {
            if(mMaxSize == -1.33f)
            {
                mMaxSize = mSpriteText.characterSize;
            }

            base.Invoke("FitText", 0.1f);
        }
	}

    void OnLevelWasLoaded(int Level)
    {
        // Destroyed instances are dropped on every level load; the loaded scene's own stay.
        mInstances.RemoveAll(instance => instance == null);
    }

    public static void FitAllTexts()
    {
        for (int i = 0; i < mInstances.Count; i++)
        {
            mInstances[i].FitText();
        }
    }

    /// <summary>
    /// A text with no max width has no size read yet (-1.33) and is left as it is.
    /// </summary>
    void FitText()
    {
        if(mSpriteText == null || mMaxSize == -1.33f)
        {
            return;
        }

        if(mSpriteText.multiline)
        {
            mSpriteText.SetCharacterSize(1f);
            mSpriteText.SetLineSpacing(mLineSpacing);

            var Size = mSpriteText.GetWidth(mSpriteText.Text);
            var MaxWidth = mSpriteText.maxWidth;
            
            // The line count at size 1 sets the width budget: at the starting size the whole text
            // may be as wide as maxWidth per line, e.g. 3 lines with maxWidth 100 allow a width of
            // 300.
            var LineCount = mSpriteText.GetDisplayLineCount();
            mSpriteText.SetCharacterSize(mMaxSize);
            Size = mSpriteText.GetWidth(mSpriteText.Text);
            
            MaxWidth *= LineCount;
            if(Size > MaxWidth)
            {
                // Size scales linearly with width, and the 0.001 nudge keeps the result just under
                // the limit; e.g. max size 2, width 300 and allowed 200 give 2 * 0.667 - 0.001,
                // about 1.332.
                float Ratio = Size > 0 ? MaxWidth / Size : 1f;
                mSpriteText.SetCharacterSize(Mathf.Clamp(mMaxSize * Ratio - 0.001f, mMinSize, mMaxSize));
            }
            
            // If the shrunken text still wraps into more lines than it did at size 1, the size
            // falls back to the minimum.
            if (mSpriteText.GetDisplayLineCount() > LineCount)
            {
                mSpriteText.SetCharacterSize(mMinSize);
            }
        }
        else
        {
            mSpriteText.SetCharacterSize(mMaxSize);
            mSpriteText.SetLineSpacing(mLineSpacing);

            var Size = mSpriteText.GetWidth(mSpriteText.Text);
            var MaxWidth = mSpriteText.maxWidth;

            if (Size > MaxWidth)
            {
                float Ratio = Size > 0 ? MaxWidth / Size : 1f;
                mSpriteText.SetCharacterSize(Mathf.Clamp(mMaxSize * Ratio - 0.001f, mMinSize, mMaxSize));
            }
        }
    }
}
