/*
 * Requests the challenge list half a second after start, polls the request each frame, logs the
 * outcome and parses the challenges on success.
 */
using UnityEngine;

public class ChallengeDataTest : MonoBehaviour
{
	WebResult mResult = new WebResult();

	void Start()
	{
		Invoke("RunTest", 0.5f);
	}

	void RunTest()
	{
		mResult = WebServices.ListChallenges();
	}

	void Update()
	{
		if (mResult.IsDone)
		{
			string message = mResult.Success ? "Successful" : "Failed";

			if (!mResult.Success)
			{
				message += ": " +PeldevioLanguageManager.Get(mResult.Error);
			}
			Debug.Log(message);

			if (mResult.Success)
			{
				ChallengeList.Parse(mResult.Data["Challenges"]);
			}

			mResult = new WebResult();
		}
	}


}
