/// <summary>
/// Logs the score result of swipes done, as well as the raw values for the
/// timing offset and angle offset.
/// </summary>
public class ScoreResult {
    public double mTiming;
    public double mAngle;
	public bool mSuccessful;
	public double mRawTiming;
    public double mRawAngle;
    public double mScore;

	public override string ToString() {
		return "Timing: " + mTiming + ", Angle: " + mAngle + ", Sucess: " + mSuccessful + ", Score: " + mScore;
	}
	
	public string RawValuesToString() {
		return "Timing: " + mRawTiming + ", Angle: " + mRawAngle;
	}
}
