using UnityEngine;

/// <summary>
/// Turns the swipe data of an arrow into timing, angle and length values for scoring.
/// </summary>

public class ScoreCalculator : MonoBehaviour {
	static Vector2[] mComparsionVectors;
    static float mDiagonalLength;
	
	void	Awake()
	{
		// The eight directions are indexed by ArrowDirection, starting at right and going
		// clockwise in 45-degree steps.
		mComparsionVectors = new Vector2[ 8 ];

        // 90 degrees
        float h = Screen.width;
        // The horizontal and vertical values are equal, so the diagonals normalize to exactly 45
        // degrees whatever the screen width.
        float v = h;

        mComparsionVectors[0] = new Vector2(h, 0f).normalized;
        mComparsionVectors[1] = new Vector2(h, -v).normalized;
        mComparsionVectors[2] = new Vector2(0f, -v).normalized;
        mComparsionVectors[3] = new Vector2(-h, -v).normalized;
        mComparsionVectors[4] = new Vector2(-h, 0f).normalized;
        mComparsionVectors[5] = new Vector2(-h, v).normalized;
        mComparsionVectors[6] = new Vector2(0f, v).normalized;
        mComparsionVectors[7] = new Vector2(h, v).normalized;

        // √2 is used to rescale diagonal swipe lengths.
        mDiagonalLength = (new Vector2(1, 1)).magnitude;
	}

	/// <summary>
	/// Returns a normalized score from the given score data
	/// </summary>
	public static double CalculateResult( Arrow data )
	{
		if( !data.HasSwiped )
		{
            // A missed swipe is still logged, with offsets past both fail limits so it scores 0.
            // This keeps the swipe count per shot in step.
            LikeServerScoreCalculator.SwipeData stub = new LikeServerScoreCalculator.SwipeData();
            stub.TimingOffset = 1000;
            stub.AngleOffset = 1000;
            LikeServerScoreCalculator.Swipe(stub, CalculateLength(data.Swipe, data.mDirection));
            return 0;
		}
	
		LikeServerScoreCalculator.SwipeData timingData = new LikeServerScoreCalculator.SwipeData();
		// Seconds are converted to milliseconds to match TimingFail.
		timingData.TimingOffset = Mathf.Abs( data.Timer - ArrowHandler.PerfectTime ) * 1000;
		timingData.AngleOffset = Vector2.Angle( data.Swipe, mComparsionVectors[ (int)( data.mDirection ) ] );
        
        double swipeScore = LikeServerScoreCalculator.Swipe(timingData, CalculateLength(data.Swipe, data.mDirection));

        // Update PowerBar
        PowerBar.InputResult(swipeScore);

        return swipeScore;

    }
	
	//=============================================
	/// <summary>
	/// Calculate how much of swipe was in opposite direction
	/// </summary>
	/// <param name="swipe">The swipe vector.</param>
	/// <param name="direction">The direction the swipe is compared against.</param>
	public static float CalculateLength( Vector2 swipe, ArrowDirection direction )
	{
		if( swipe.sqrMagnitude == 0 )
            return 0;
	
		float length = Vector3.Project( swipe, mComparsionVectors[ (int)direction ] ).magnitude;			
		// Remove negative ( not swiped in direction ) values
		length *= Vector3.Dot( swipe.normalized, mComparsionVectors[ (int)direction ] );
		
		switch( direction )
		{
		case ArrowDirection.DownRight:
		case ArrowDirection.DownLeft:
		case ArrowDirection.UpLeft:
		case ArrowDirection.UpRight:
            length /= mDiagonalLength;
			break;
		}
		
		length = Mathf.Clamp01( length );
		return length;
	}
}
