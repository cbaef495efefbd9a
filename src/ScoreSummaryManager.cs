/*
 * Shows the score summary after a shot. Callers pass a ScoreScreenConfig to the static ShowScore.
 * The first instance to wake (Local) applies it on its next Update: titles, buttons and labels are
 * set, and a score or fail animation is played. Each frame Update compares four public factor
 * fields with their previous values and rewrites any changed label as factor times score. While
 * values change, a tick sound plays at most every 0.1 s. Shot indicator balls come from
 * IndicateShots and are reapplied on each enable.
 */
using System;
using UnityEngine;

public class ScoreSummaryManager : MonoBehaviour
{
    /// <summary>
    /// States handed to ShotIndicatorBall.Change, one per ball.
    /// </summary>
    public enum ShotIndicator { GOAL, FAIL, CURRENT, REMAIN }
    /// <summary>
    /// Minimum seconds between count tick sounds.
    /// </summary>
    const float scoreCountInterval = 0.1f;
    public SpriteText mTitle;
    public SpriteText mSubTitle;

    public GameObject mSupportPointsGainedObject;
    public SpriteText mSupportPointsText;

    public GameObject mPlayChallengeObject;
    public GameObject mDoCombos;

    public IndicateIndex mLeagueIndicator;
    public ShotIndicatorBall[] mShotIndicators;

    /// <summary>
    /// Static, so IndicateShots can store states before any instance exists.
    /// </summary>
    private static ShotIndicator[] indicates;

    public GameObject mPreviousShotsObject;
    public SpriteText mPreviousShotsScore;
    public SpriteText mPowerScore;
    public SpriteText mPrecisionScore;
    public SpriteText mGoalScore;
    public GameObject mFormBonusObject;
    public SpriteText mFormBonusScore;
    public SpriteText mTotalScore;

    public GameObject mCancelToSelectChallenge;
    public GameObject mCancelToMainMenu;

    public GameObject mForwardToNextShot;
    public GameObject mForwardToSelectChallenge;
    public GameObject mForwardToMainMenu;

    public GameObject mShareToFacebook;

    /// <summary>
    /// The floored total minus the sum of the floored parts. ApplyConfig adds it to the power score
    /// so the shown parts add up to the shown total.
    /// </summary>
    double ADD_FOR_CORRECT_TOTAL = 0;

    public Animation mScoreAnim;
    public GameObject mFinishCountingButton;

    public SoundEffect mScoreCount;

    /// <summary>
    /// Factors multiplied into each score label. Any change from the matching prev value makes
    /// Update rewrite that label.
    /// </summary>
    public float powerScoreAnim = 1;
    public float precisionScoreAnim = 1;
    public float goalScoreAnim = 1;
    public float totalScoreAnim = 1;
    /// <summary>
    /// These start equal to the factors, so no label is rewritten until a factor changes.
    /// </summary>
    float prevPowerScoreAnim = 1;
    float prevPrecisionScoreAnim = 1;
    float prevGoalScoreAnim = 1;
    float prevTotalScoreAnim = 1;

    public class ScoreScreenConfig
    {
        public bool showSummary;
        public bool isChallenge;
        public bool failedAndGaveUp;
        public ShotIndicator[] showShots;
        public string challengeTitle;
        public int supporterPoints;

        public double[] showShotScores;
        public double powerScore;
        public double precisionScore;
        public double goalScore;
        public double showFormBonus;
    }

    /// <summary>
    /// Pending config shared by all instances. shouldConfig marks it as not yet applied.
    /// </summary>
    static ScoreScreenConfig config = null;
    public static bool ShouldConfig
    {
        get { return shouldConfig; }
    }
    static bool shouldConfig;

    /// <summary>
    /// Only stores the config. Local applies it in its next Update, so the screen changes on a
    /// later frame.
    /// </summary>
    public static void ShowScore(ScoreScreenConfig newConfig)
    {
        config = newConfig;
        shouldConfig = true;
    }

    /// <summary>
    /// False when no instance has woken yet.
    /// </summary>
    public static bool CountingScore
    {
        get {return Local != null? Local.mScoreAnim.isPlaying : false;}
    }

    static ScoreSummaryManager Local;

    /// <summary>
    /// Only the first instance to wake becomes Local, and later ones never replace it.
    /// </summary>
    void Awake()
    {
        if (Local == null)
        {
            Local = this;
        }
    }

    void OnEnable()
    {
        // Reapplies the stored shot states shortly after each enable.
        Invoke("IndicateShot", 0.000001f);
    }

    public static void IndicateShots(ShotIndicator[] indicate)
    {
        indicates = indicate;
        //awake 때 local connect가 이루어지므로, 없으면 on enable에서 처리. 있는 경우 즉시 처리.
        if (Local != null)
        { Local.IndicateShot(); }
    }

    /// <summary>
    /// Localization keys passed to PeldevioLanguageManager.Get for the per-shot title and the
    /// practice subtitle.
    /// </summary>
    [HideInInspector]
    public string GOOD_GAME;
    [HideInInspector]
    public string GOAL;
    [HideInInspector]
    public string NICE_TRY;
    [HideInInspector]
    public string PRACTICE;

    /// <summary>
    /// Sets as many balls as both arrays allow, e.g. 5 balls with 3 states changes only the first
    /// 3.
    /// </summary>
    void IndicateShot()
    {
        if (indicates != null)
        {
            for (int i = 0; i < mShotIndicators.Length && i < indicates.Length; i++)
            {
                mShotIndicators[i].Change(indicates[i]);
            }
        }
    }

    // Update is called once per frame
    float mScoreCountTimer;

    void Update()
    {
        if (shouldConfig)
        {
            if (config != null)
            {
                ApplyConfig();
                
                if (mScoreAnim != null)
                {
                    mScoreAnim.Rewind();
                    // A last shot above zero plays the score clip, otherwise the fail clip.
                    // showShotScores must be non-empty here.
                    if (config.showShotScores[config.showShotScores.Length - 1] > 0)
                    {
                        mScoreAnim.Play("ScoreAnim");
                    }
                    else
                    {
                        mScoreAnim.Play("FailAnim");
                    }

                    // Adding 1 moves each factor away from its prev value, so every label is
                    // rewritten later in this same Update.
                    powerScoreAnim += 1;
                    precisionScoreAnim += 1;
                    goalScoreAnim += 1;
                    totalScoreAnim += 1;
                }
                
            }
            shouldConfig = false;
        }

        // The skip button is shown only while the animation plays.
        mFinishCountingButton.SetActive(CountingScore);

        bool change = false;
        if (powerScoreAnim != prevPowerScoreAnim)
        {
            change = true;
            if (config != null)
            {
                // The power label carries the correction, so at a factor of 1 the parts sum to the
                // shown total.
                mPowerScore.Text = NumberStringFormat.Format((int)Math.Floor(powerScoreAnim * (config.powerScore + ADD_FOR_CORRECT_TOTAL)));
            }
            prevPowerScoreAnim = powerScoreAnim;
        }
        if (precisionScoreAnim != prevPrecisionScoreAnim)
        {
            change = true;
            if (config != null)
            {
                mPrecisionScore.Text = NumberStringFormat.Format((int)Math.Floor(precisionScoreAnim * config.precisionScore));
            }
            prevPrecisionScoreAnim = precisionScoreAnim;
        }
        if (goalScoreAnim != prevGoalScoreAnim)
        {
            change = true;
            if (config != null)
            {
                mGoalScore.Text = NumberStringFormat.Format((int)Math.Floor(goalScoreAnim * config.goalScore));
            }
            prevGoalScoreAnim = goalScoreAnim;
        }
        if (totalScoreAnim != prevTotalScoreAnim)
        {
            change = true;
            if (config != null)
            {
                // Below 1 the total counts up as previous shots plus factor times (last shot plus
                // form bonus). E.g. previous 300, last 200, bonus 50 and factor 0.5 give 300 + 125
                // = 425. At 1 or more TotalScore is shown directly.
                if (totalScoreAnim < 1)
                {
                    mTotalScore.Text = NumberStringFormat.Format((int)Math.Floor(PreviousShotsScore() + (totalScoreAnim * (LastShotScore() + config.showFormBonus))));
                }
                else//finish count
                {
                    mTotalScore.Text = NumberStringFormat.Format((int)Math.Floor(TotalScore()));
                }
            }
            prevTotalScoreAnim = totalScoreAnim;
        }

        if (change)
        {
            // The timer only runs on frames with a change. It starts at 0, so the first change
            // ticks at once.
            mScoreCountTimer -= Time.deltaTime;
            if (mScoreCountTimer <= 0)
            {
                mScoreCount.Play();
                mScoreCountTimer = scoreCountInterval;
            }
        }
    }

    /// <summary>
    /// Moves both clips to their end. Stop then runs on a short Invoke delay rather than in this
    /// call.
    /// </summary>
    public void FinishCounting()
    {
        if (mScoreAnim != null)
        {
            mScoreAnim["ScoreAnim"].normalizedTime = 1;
            mScoreAnim["FailAnim"].normalizedTime = 1;
            Invoke("StopCounting", 0.0001f);
        }
    }

    void StopCounting()
    {
        if (mScoreAnim != null)
        {
            mScoreAnim.Stop();
        }
    }

    void ApplyConfig()
    {
        // Example: shots [10.6, 20.7] with power 5.5, precision 6.5, goal 8.7 and bonus 0. This
        // sum is 10+5+6+8+0 = 29. TotalScore is floor(31.3) = 31, so the correction is 2 and power
        // shows floor(7.5) = 7, giving 10+7+6+8 = 31.
        double TOTAL_BEFORE_CORRECT = Math.Floor(Math.Floor(PreviousShotsScore()) + Math.Floor(config.powerScore) + Math.Floor(config.precisionScore) +
            Math.Floor(config.goalScore) + Math.Floor(config.showFormBonus));
        ADD_FOR_CORRECT_TOTAL = Math.Floor(TotalScore()) - TOTAL_BEFORE_CORRECT;

        if (Math.Floor(Math.Floor(config.powerScore) + Math.Floor(config.precisionScore) +
            Math.Floor(config.goalScore) + Math.Floor(config.showFormBonus)) <= 0)
        { //score 보임이 하나도 없으면 보정 안함.
            ADD_FOR_CORRECT_TOTAL = 0;
        }

        mTitle.Text = PeldevioLanguageManager.Get("SCORE_SUMMARY_NICE_TRY");


        // Facebook sharing is offered only on a challenge's final summary with a positive total.
        mShareToFacebook.SetActive(config.showSummary
            && ((int)TotalScore()) > 0
            && config.isChallenge);
        if (config.showSummary)
        {
            HintController.Hide();
        }
        else
        {
            HintController.ShowHint(config.isChallenge);
        }

        // The final summary shows only a forward button, to challenge select for challenges or to
        // the main menu otherwise. A per-shot view shows next-shot plus a cancel button leading to
        // the same two places.
        if (config.showSummary)
        {
            if (config.showShotScores[config.showShotScores.Length - 1] > 0)
            { mTitle.Text = PeldevioLanguageManager.Get("SCORE_SUMMARY_GOOD_GAME"); }
            else
            { mTitle.Text = PeldevioLanguageManager.Get("SCORE_SUMMARY_NICE_TRY"); }

            mCancelToMainMenu.SetActive(false);
            mCancelToSelectChallenge.SetActive(false);
            mForwardToNextShot.SetActive(false);

            if (config.isChallenge)
            {
                mForwardToMainMenu.SetActive(false);
                mForwardToSelectChallenge.SetActive(true);
            }
            else
            {
                mForwardToMainMenu.SetActive(true);
                mForwardToSelectChallenge.SetActive(false);
            }
        }
        else
        {
            if (config.showShotScores[config.showShotScores.Length - 1] > 0)
            { mTitle.Text = PeldevioLanguageManager.Get(GOAL);}
            else
            { mTitle.Text = PeldevioLanguageManager.Get(NICE_TRY);}

            mForwardToNextShot.SetActive(true);
            mForwardToMainMenu.SetActive(false);
            mForwardToSelectChallenge.SetActive(false);

            if (config.isChallenge)
            {
                mCancelToMainMenu.SetActive(false);
                mCancelToSelectChallenge.SetActive(true);
            }
            else
            {
                mCancelToMainMenu.SetActive(true);
                mCancelToSelectChallenge.SetActive(false);
            }
        }

        // Challenges show their own subtitle. When supporter points were earned, their panel
        // replaces the combos hint.
        if (config.isChallenge)
        {
            mSubTitle.Text = config.challengeTitle;
            mPlayChallengeObject.SetActive(false);
            if (config.supporterPoints > 0)
            {
                mDoCombos.SetActive(false);
                mSupportPointsGainedObject.SetActive(true);
                mSupportPointsText.Text = config.supporterPoints.ToString();
            }
            else
            {
                mSupportPointsGainedObject.SetActive(false);
                mDoCombos.SetActive(true);
            }

            // The form bonus row appears only in a challenge summary. In the practice branch below
            // the same expression is always false.
            mFormBonusObject.SetActive(config.showSummary && config.isChallenge);

            mPreviousShotsScore.Text = NumberStringFormat.Format((int)Math.Floor(PreviousShotsScore()));
            mPowerScore.Text = Math.Floor(config.powerScore + ADD_FOR_CORRECT_TOTAL).ToString();
            mPrecisionScore.Text = Math.Floor(config.precisionScore).ToString();
            mGoalScore.Text = Math.Floor(config.goalScore).ToString();
            mFormBonusScore.Text =
                NumberStringFormat.Format(Math.Floor(config.showFormBonus).ToString());
            mTotalScore.Text = Math.Floor(TotalScore()).ToString();
        }
        else
        {
            // Practice runs use the localized PRACTICE subtitle and show the play-challenge prompt
            // instead of points or combos.
            mSubTitle.Text = PeldevioLanguageManager.Get(PRACTICE);
            mDoCombos.SetActive(false);
            mSupportPointsGainedObject.SetActive(false);
            mPlayChallengeObject.SetActive(true);

            mFormBonusObject.SetActive(config.showSummary && config.isChallenge);
            mPreviousShotsScore.Text = NumberStringFormat.Format((int)Math.Floor(PreviousShotsScore()));
            mPowerScore.Text = Math.Floor(config.powerScore + ADD_FOR_CORRECT_TOTAL).ToString();
            mPrecisionScore.Text = Math.Floor(config.precisionScore).ToString();
            mGoalScore.Text = Math.Floor(config.goalScore).ToString();
            mFormBonusScore.Text = NumberStringFormat.Format(Math.Floor(config.showFormBonus).ToString());
            mTotalScore.Text = Math.Floor(TotalScore()).ToString();
        }

        // The league is set in every case but visible only for challenges.
        mLeagueIndicator.Indicate((int)SelectChallengeManager.CurrentLeague);
        mLeagueIndicator.gameObject.SetActive(config.isChallenge);

        // The previous-shots row shows only when earlier shots sum above 1. A one-shot array has
        // no earlier shots, so the sum is 0 and the row stays hidden.
        double previousShotsSum = 0;
        for (int i = 0; i < config.showShotScores.Length - 1; i++)
        {
            previousShotsSum += config.showShotScores[i];
        }
        mPreviousShotsObject.SetActive(previousShotsSum > 1);
    }

    /// <summary>
    /// Sums every shot but the last and floors once. An empty or one-item array gives 0.
    /// </summary>
    double PreviousShotsScore()
    {
        double sum = 0;
        for (int i = 0; i < config.showShotScores.Length - 1; i++)
        {
            sum += config.showShotScores[i];
        }
        return Math.Floor(sum);
    }
    /// <summary>
    /// The last shot floored, or 0 for an empty array.
    /// </summary>
    double LastShotScore()
    {
        double last = 0;
        if (config.showShotScores.Length > 0)
        {
            last = config.showShotScores[config.showShotScores.Length - 1];
        }
        return Math.Floor(last);
    }
    /// <summary>
    /// Floors once after summing all shots and the bonus, so fractions carry over. E.g. 10.6 + 20.7
    /// gives 31 where flooring each gives 30.
    /// </summary>
    double TotalScore()
    {
        double total = 0;
        for (int i = 0; i < config.showShotScores.Length; i++)
        {
            total += config.showShotScores[i];
        }
        total += config.showFormBonus;
        return Math.Floor(total);
    }
}
