/*
 * Sends JSON POST requests to the backend through one persistent component and returns a WebResult
 * at once, which coroutines fill in later. LSend serializes the data and starts PerformRequest,
 * which starts TimeOutRequest alongside it. Both coroutines share the result, and whichever
 * finishes first marks it done. Callers learn the outcome from OnCompleteEvent or by checking
 * IsDone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class WebRequester : MonoBehaviour
{
	#region Members
	
	private static WebRequester Instance;

	#endregion

	#region Mono

	private void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
		// Only the first instance is kept, and it survives scene loads; any later copy destroys
		// its whole GameObject. Send needs that instance to exist.
		if(Instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}
	}
	
	#endregion

	#region Public methods

	public static WebResult Send(string request, Dictionary<string, object> data)
	{
		return Instance.LSend(request, data, -1);
	}

	public static WebResult Send(string request, Dictionary<string, object> data, float timeOut)
	{
		return Instance.LSend(request, data, timeOut);
	}

	#endregion

	#region Private methods
	
	public WebResult LSend(string request, Dictionary<string, object> data, float timeOut)
	{
		var encoding = new System.Text.UTF8Encoding();
		var toSend = MiniJSON.Json.Serialize(data);
		var postData = encoding.GetBytes(toSend);
		var result = new WebResult();

		// A negative timeout selects WebServiceParameters.TimeOut, so the -1 passed by the shorter
		// Send gives 20 seconds. Zero or positive values pass through unchanged.
		StartCoroutine(PerformRequest(WebServiceParameters.URL + request, postData, result, (timeOut < 0) ? WebServiceParameters.TimeOut : timeOut));

		return result;
	}

	private IEnumerator PerformRequest(string path, byte[] data, WebResult result, float timeOut)
	{
		var headers = new Dictionary<string, string>();
		headers["Content-Type"] = "application/json";

		var www = new WWW(path, data, headers);

		StartCoroutine(TimeOutRequest(result, www, timeOut));

		yield return www;

		// The timeout has already completed the result, so stop here instead of reporting it a
		// second time.
		if(result.IsDone)
		{
			yield break;
		}

		if(www.error != null)
		{
			result.Failed(www.error);
			www.Dispose();
			yield break;
		}

		var answer = www.text;
		www.Dispose();
		// The body must deserialize to a JSON object or to null. A null reaches Complete, which
		// reports the result as missing.
		result.Complete((Dictionary<string, object>)MiniJSON.Json.Deserialize(answer));
	}

	private IEnumerator TimeOutRequest(WebResult result, WWW requestRoutine, float timeOut)
	{
		yield return new WaitForSeconds(timeOut);
		if(!result.IsDone)
		{
			requestRoutine.Dispose();
			result.TimeOut();
		}
	}

	#endregion
}

public class WebResult
{
    public System.Action<WebResult> OnCompleteEvent;
	
	#region Constructors
	
	public WebResult()
	{
		IsDone = false;
		Success = false;
		Error = null;
		Data = new Dictionary<string, object>();
	}

	/// <summary>
	/// Builds a result that has already failed without any request being made; Data is left null.
	/// </summary>
	public WebResult(string error)
	{
		IsDone = true;
		Success = false;
		Error = error;
		Data = null;
	}

	#endregion
	
	#region Properties
	
	public bool IsDone { get; private set; }
	public bool Success { get; private set; }
	public string Error { get; private set;	}
	public Dictionary<string, object> Data { get; private set;	}

	#endregion

	#region Public methods

	public void Complete(Dictionary<string, object> data)
	{
		IsDone = true;
		Data = data;
		// Success is true only when Result is exactly "Success"; any other value becomes Error.
		// For example, "InvalidTokenId" signs the user out and routes to the sign-in screen,
		// loading the Menu scene first when the user is outside the menus.
		if(Data != null && Data.ContainsKey("Result"))
		{
			var v = (string)Data["Result"];
			Success = (v == "Success");
			if(!Success)
			{
				Error = v;
                if (v == "InvalidTokenId")
                {
                    AccountHandler.SignOut();
                    SpinningFootballManager.DisableSpinningFootball();
                    if (MenuManager.IsInMenu)
                    {
                        MenuManager.GoToMenuScreen("_12SignIn");
                    }
                    else
                    {
                        MenuManager.GoToMenuScreenOnLoad("_12SignIn");
                        LoadingController.Load("Menu");
                    }
                }
			}
		}
		else
		{
			Success = false;
			Error = "No result in response.";
		}
        // Fires on every branch, including a missing Result, so listeners see each finished
        // result.
        OnCompleteEvent.fire(this);
	}

	public void TimeOut()
	{
		// Data keeps whatever it already held, which is the empty dictionary for a result made by
		// the default constructor.
		Failed("TimeOut");
	}

	public void Failed(string error)
	{
		IsDone = true;
		Success = false;
		Error = error;
        OnCompleteEvent.fire(this);		
	}

	#endregion
}
