/*
 * Initializes Unity Ads in test mode and draws a button that shows an ad, pausing the game and
 * logging the result.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsController : MonoBehaviour 
{

	void Awake()
	{
		if (Advertisement.isSupported) 
		{
			Advertisement.allowPrecache = true;
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", true);
		} else {
			Debug.Log ("Platform not supported");
		}
	}

	void OnGUI () 
	{
		// The label is refreshed every GUI pass to show whether an ad is ready.
		if (GUI.Button (new Rect(10, 10, 150, 50), Advertisement.isReady() ? "Show Ad" : "Waiting...")) 
		{
			ShowOptions options = new ShowOptions ();
			options.pause = true;
			options.resultCallback = result => {
				Debug.Log("Result " + result.ToString());
			};
			Advertisement.Show (null, options);
		}
	}
}
