using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Takes care of all game logic related to scoring, given a set of raw data
/// (timing and swipe angle).
/// </summary>
public class LikeServerScoreCalculator : MonoBehaviour {
    // These are the desired translation of these variables below.
    public double MinimumSwipe = 0.2;
    /// <summary>
    /// Offsets at or beyond these limits score as a full miss: an offset of 125 ms or 10 degrees
    /// gives a normalized value of 0.
    /// </summary>
    public double TimingFail = 125;
    public double AngleFail = 10;
    /// <summary>
    /// Per-axis score is B + F * x^(1 - P), clamped at 0. With B 20000, F -5000 and P 1.5, x = 1
    /// gives 15000 and x = 0.25 gives 20000 - 5000*2 = 10000.
    /// </summary>
    public double BTimeScore = 20000;
    public double BAngleScore = 20000;
    public double FTimeScore = -5000;
    public double FAngleScore = -5000;
    public double PTimeScore = 1.5;
    public double PAngleScore = 1.5;
    public double MaxPowerBar = 1;
    /// <summary>
    /// The goal target starts at GoalBarBase and rises toward FinalGoalBarTarget, split between
    /// shot index (ShotDiffIncShare) and round number (the rest, spread over three rounds).
    /// </summary>
    public double GoalBarBase = 0.5;
    public double FinalGoalBarTarget = 0.9;
    public double ShotDiffIncShare = 0.4;
    /// <summary>
    /// Power bar tuning: each swipe adds PbSwipeInc/swipes plus average/swipes, then the running
    /// total is scaled by (average + PbCurveAdd)/PbCurveDenom, so a perfect swipe scales by 1 and a
    /// zero swipe by 0.8.
    /// </summary>
    public double PbSwipeInc = .35;
    public double PbCurveAdd = 4;
    public double PbCurveDenom = 5;
    /// <summary>
    /// The form bonus is Form * MaxActivityBonus * session score, so a form of 1 adds 7.5%.
    /// </summary>
    public double MaxActivityBonus = 0.075;

    public double LifeScore;

    /// <summary>
    /// Represents the data given per swipe, timing and angle.
    /// </summary>
    public class SwipeData {
        public double TimingOffset;
        public double AngleOffset;
    }

    /// <summary>
    /// A consecutive streak of a certain type, perfect, excellent or good. Figures out how many
    /// points is awarded for the streak, based on the values given via constructor.
    /// </summary>
    public class Streak {
        double _typeBonus;
        double _perfectBonus;
        double _excellentBonus;
        double _goodBonus;
        public int PerfectCount { get; set; }
        public int ExcellentCount { get; set; }
        public int GoodCount { get; set; }

        public Streak(double typeBonus, double perfectBonus, double excellentBonus, double goodBonus) {
            _typeBonus = typeBonus;
            _perfectBonus = perfectBonus;
            _excellentBonus = excellentBonus;
            _goodBonus = goodBonus;
        }

        public void Reset() {
            PerfectCount = 0;
            ExcellentCount = 0;
            GoodCount = 0;
        }

        /// <summary>
        /// Calculates the currently gained points from this streak. 
        /// </summary>
        public double GetPtsValue() {
            //Check that the streak is long enough
            var length = Math.Max(Math.Max(PerfectCount, ExcellentCount), GoodCount);
            // Streaks shorter than three swipes of any tier give nothing. Otherwise a run of 3
            // perfects in the perfect streak gives 3*16*3*16 = 2304.
            if (length < 3) return 0;
            //calculate points;
            return (PerfectCount*_perfectBonus + ExcellentCount*_excellentBonus + GoodCount*_goodBonus)*length*_typeBonus;
        }
    }

    /// <summary>
    /// Manages the middle step of calculating points from a streak as per the legacy code. Also
    /// handles figuring out if the perfect swipe conditions are met or not. 
    /// </summary>
    public class StreakManager {
        Streak _perfectStreak;
        Streak _excellentStreak;
        Streak _goodStreak;
        double _gainedPts;
        double _power;
        double _factor;
        double _base;

        public StreakManager() {
            // Each manager keeps three nested streaks. A perfect swipe counts toward all three, an
            // excellent swipe toward the excellent and good streaks, and a good swipe only toward
            // the good streak.
            _perfectStreak = new Streak(16, 16, 8, 4);
            _excellentStreak = new Streak(8, 16, 8, 4);
            _goodStreak = new Streak(4, 16, 8, 4);
            _power = 0.5;
            _factor = 0.25;
            _base = 0;
        }

        public void processSwipe(double average) {
            // Process the swipe, which means either incrementing a streak,
            // or saving it to check if the perfect swipe condition is met or not.
            if (average >= 0.95) {
                _perfectStreak.PerfectCount++;
                _excellentStreak.PerfectCount++;
                _goodStreak.PerfectCount++;
            }
            else {
                _gainedPts += _perfectStreak.GetPtsValue();
                _perfectStreak.Reset();
            }

            if (average >= 0.8) {
                _excellentStreak.ExcellentCount++;
                _goodStreak.ExcellentCount++;
            }
            else {
                _gainedPts += _excellentStreak.GetPtsValue();
                _excellentStreak.Reset();
            }

            if (average >= 0.6) {
                _goodStreak.GoodCount++;
            }
            else {
                _gainedPts += _goodStreak.GetPtsValue();
                _goodStreak.Reset();
            }
        }

        public double GetPoints() {
            // The square root damps large streak totals. With 2304 banked points this gives
            // 0.25*48 = 12 supporter points.
            return _base + _factor*Math.Pow(_gainedPts, _power);
        }

        public void Reset() {
            _gainedPts = 0;
            _perfectStreak.Reset();
            _excellentStreak.Reset();
            _goodStreak.Reset();
        }

        public void EndShot() {
            // Streaks still running at the end of a shot are banked here. Without this, a streak
            // that runs to the last swipe would never score.
            _gainedPts += _perfectStreak.GetPtsValue();
            _perfectStreak.Reset();
            _gainedPts += _excellentStreak.GetPtsValue();
            _excellentStreak.Reset();
            _gainedPts += _goodStreak.GetPtsValue();
            _goodStreak.Reset();
        }
    }

    static double shots, Form;
    static int currentShot;
    static StreakManager streaks;
    static double supporterPointsGained, currentShotScore, powerBar, swipes, RoundNumber;
    static int currentSwipe;
    static double[] shotScores;
    static double formBonus;

    static double powerScore, precisionScore, goalScore;

    /// <summary>
    /// Based on the TimingBonus and AngleBonus values of the boosts active.
    /// Used to apply the boost in score process per swipe done as per legacy calculations.
    /// </summary>
    static double TimingBonus {
        get { return BonusData.TimingBonus; }
    }

    static double AngleBonus {
        get { return BonusData.AngleBonus; }
    }

    /// <summary>
    /// The target that is set per shot based on a number of factors.
    /// </summary>
    public static float PowerTarget {
        get;
        private set;
    }

    /// <summary>
    /// Function that starts calculator.
    /// Called before the swipes are done, resets the total shootout score accumulator.
    /// </summary>
    /// <param name="numberOfShots">How many shots this shootout will be.</param>
    /// <param name="form">The player's form, used for the form bonus at the end of the session.</param>
    /// <param name="roundNumber">Whats the nth round of the game (number in progression).</param>
    public static void BeginSession(double numberOfShots, double form, double roundNumber) {
        // Every piece of calculator state is static, so it lives across scenes and must be reset
        // here before each session.
        score = 0;
        shots = numberOfShots;
        currentShot = 0;
        Form = form;
        streaks = new StreakManager();
        streaks.Reset();
        supporterPointsGained = 0;
        RoundNumber = roundNumber;
        sessionResult = new SessionResult();
        sessionResult.mLivesLeft = 1;
        sessionResult.mUsedPlayer = PlayerManager.CurrentPlayer.mGUID;
        // The shot array has a fixed length. Shot indices passed to BeginShot must stay below
        // numberOfShots.
        sessionResult.mShots = new ShotResult[(int) shots];
        shotScores = new double[0];
        formBonus = 0;
    }

    /// <summary>
    /// Function that starts calculation of a single swipe. Use before taking in consideration any data for the swipe.
    /// Can only track one swipe at a time, so don't use before the previous one has been ended with EndShot().
    /// </summary>
    /// <param name="shotIndex">Number of the current shot in the session. should match the index of the
    /// array used when calling EndShot()</param>
    public static void BeginShot(int shotIndex, double Swipes) {
        currentShotScore = 0;
        powerBar = 0;
        swipes = Swipes;
        powerScore = 0;
        precisionScore = 0;
        goalScore = 0;
        currentSwipe = 0;
        currentShot = shotIndex;
        sessionResult.mShots[currentShot] = new ShotResult();
        sessionResult.mShots[currentShot].mBoosts = BonusData.GetBonusIDs();
        // Swipe() writes one entry per call, so it must not be called more than Swipes times per
        // shot.
        sessionResult.mShots[currentShot].mScoreResults = new ScoreResult[(int) swipes];
        PowerTarget = (float) CalculatePowerTarget();
    }

    /// <summary>
    /// Function to calculate what the power target will be, that the player has
    /// to hit to get a goal when scoring.
    /// </summary>
    /// <returns>The target as a fraction of the power bar.</returns>
    static double CalculatePowerTarget() {
        // With one shot or fewer, the shot-based increase is zero, which avoids dividing by zero.
        // With the defaults and 5 shots, each shot adds 0.4*0.4/4 = 0.04.
        double powerFconst = shots <= 1 ? 0 : ((Local.FinalGoalBarTarget - Local.GoalBarBase)*Local.ShotDiffIncShare)/(shots - 1);
        double powerRconst = ((Local.FinalGoalBarTarget - Local.GoalBarBase)*(1 - Local.ShotDiffIncShare))/3;
        // Round 0, shot 0 gives 0.5. Round 1 adds 0.4*0.6/3 = 0.08. Nothing caps the result, so
        // late shots in high rounds can exceed MaxPowerBar.
        return Local.GoalBarBase + currentShot*powerFconst + RoundNumber*powerRconst;
    }



    /// <summary>
    ///	 Function used to process every swipe.
    /// Saves params to output, a ScoreResult object array, which is used when
    ///	calculating the whole score and at the end for storing a log to our servers.
    /// </summary>
    /// <param name="swipe">
    /// <para>Fill a SwipeData object with the float values of
    /// how close the player was to the timing window and angle target. swipe.TimingOffset denotes
    /// how close the swipe was to the target time, measured in milliseconds. Same with angle, except it uses
    /// angle in degrees.</para>
    /// </param>
    /// <param name="swipeLength">Proportional length of the swipe, between 0 and 1.</param>
    /// <returns>Returns the normalized average of how well they did, between 0 - 1.</returns>
    public static double Swipe(SwipeData swipe, float swipeLength) {
        double average = 0;

        // Shorthand notation used in calculations to figure out how long/short a swipe was. Written TS and AS,
        // capital letters, for easy distinction from the TimingScore and AngleScore variables below. 
        var TS = 1 - Math.Min(Math.Abs(swipe.TimingOffset), Local.TimingFail)/Local.TimingFail;
        var AS = 1 - Math.Min(Math.Abs(swipe.AngleOffset), Local.AngleFail)/Local.AngleFail;
        // These calculations below match what the legacy code is doing.
        var timingscoreA = TS*(1 + TimingBonus*(1 - TS));
        // A value of 0 or below scores 0 instead of raising 0 to a negative power.
        var TimingScore = (Math.Max(0, timingscoreA > 0 ? Local.BTimeScore + Local.FTimeScore*Math.Pow(timingscoreA, 1 - Local.PTimeScore) : 0));

        var anglescoreA = AS*(1 + AngleBonus*(1 - AS));
        var AngleScore = (Math.Max(0, anglescoreA > 0 ? Local.BAngleScore + Local.FAngleScore*Math.Pow(anglescoreA, 1 - Local.PAngleScore) : 0));

        //Accumulate timing and angle score, to return total and add to score
        var swipeTotal = TimingScore + AngleScore;
        // This average feeds both the streak tier checks and the power bar. It uses the values
        // after the bonus, not the point scores.
        average = (timingscoreA + anglescoreA)/2.0;
        powerScore += TimingScore;
        precisionScore += AngleScore;

        // Process the streak counting for this swipe relative to the score achieved.
        streaks.processSwipe(average);

        // Accumulate the current shot score with this swipes score.
        currentShotScore += swipeTotal;

        // Calculate how close this shot was to the target goal.
        powerBar = Math.Min(Local.MaxPowerBar,
                            (powerBar + Local.PbSwipeInc/swipes + average*(Local.MaxPowerBar/swipes))*
                            ((average + Local.PbCurveAdd)/Local.PbCurveDenom));

        // Set the displayed powerbar based on how close this swipe was.
        PowerBar.SetPower(powerBar);


        // Now just save the data to a sessionResult object to save down later. And increment the swipe.
        sessionResult.mShots[currentShot].mScoreResults[currentSwipe] = new ScoreResult();
        // Only the raw offsets are logged. The other ScoreResult fields stay at their defaults.
        sessionResult.mShots[currentShot].mScoreResults[currentSwipe].mRawTiming = swipe.TimingOffset;
        sessionResult.mShots[currentShot].mScoreResults[currentSwipe].mRawAngle = swipe.AngleOffset;
        currentSwipe++;

        return average;
    }

    /// <summary>
    /// Function to calculate how the shot went based on the power bar reached against the target.
    /// This also adds the supporter points gained from streaks when the shot is a goal.
    /// </summary>
    /// <returns>Shot score as a double.</returns>
    public static double EndShot() {
        streaks.EndShot();

        // The target is computed again from the same inputs, so it matches the PowerTarget set in
        // BeginShot.
        var target = CalculatePowerTarget();

        // Checks if the current power level meets the level required, proclaiming victory or defeat.
        var isGoal = powerBar >= target;

        //If the player fails the target, set all these to 0.
        powerScore = isGoal ? powerScore : 0;
        precisionScore = isGoal ? precisionScore : 0;

        // Calculate the total for the goalscore, aka "did we make it?" measure, mainly used for this screen of UI
        goalScore = isGoal ? powerBar*currentShotScore : 0;
        currentShotScore = isGoal ? currentShotScore + goalScore : 0;

        // Accumulates the total score with the point value for this shot.
        score += currentShotScore;

        // Calculate supporter points gained from the streaks of this shot.
        if (isGoal) {
            supporterPointsGained += streaks.GetPoints();
        }

        // Streaks never carry over between shots, whether the shot was a goal or not.
        streaks.Reset();

        ArrayHelper.AddObjectToArray(currentShotScore, shotScores, out shotScores);

        return currentShotScore;
    }

    /// <summary>
    /// Calculated the form bonus (User's form / condition) in final calculation of total session score.
    /// </summary>
    /// <returns>Total points for the whole session including form bonus.</returns>
    public static double EndSession() {
        var bonus = Form*Local.MaxActivityBonus*score;
        formBonus = bonus;
        return score + bonus;
    }

    /// <summary>
    /// Gets a pre-stored result object that represent the results of the session, storing each shots values.
    /// This should then be stored at the server.
    /// </summary>
    public static SessionResult GetResult() {
        return sessionResult;
    }

    public static double[] GetShotScores() {
        return shotScores;
    }

    public static double GetPowerScore() {
        return powerScore;
    }

    public static double GetPrecisionScore() {
        return precisionScore;
    }

    public static double GetGoalScore() {
        return goalScore;
    }

    public static double GetFormBonus() {
        return formBonus;
    }

    public static double GetGainedSupporterPoints() {
        return supporterPointsGained;
    }

    static SessionResult sessionResult;
    static double score = 0;

    private static LikeServerScoreCalculator Local;


    // Use this for initialization
    void Awake() {
        // The first instance wins. Every tuning value is read through Local, so static calls fail
        // until one of these has woken.
        if (Local == null)
            Local = this;
    }

}
