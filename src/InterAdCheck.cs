/*
 * Downloads the ad configuration text from the service URL on wake, on each resume and on each
 * regain of focus. It caches the text in preferences under ServerAnswer and has FullScreenAd
 * reparse it. Alongside the download, it reruns country detection while the stored country code is
 * still the default "XX".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;

public class InterAdCheck : MonoBehaviour
{
	#region Variables
	//Enter the service url
	public const string serviceUrl = "http://gamefiles.adpublisher.example/Android/AOW2/2_89/AOW2.txt?t=";

	public const string appId = "";
	public CountryDetection countryDetection;

	#endregion

	// Use this for initialization
	public void Awake () {
        useGUILayout = false;
		StartCoroutine("getInterAds");
		StartCoroutine (countryDetection.Locate ());
	}
	
	#region Internal Functions

	 IEnumerator getInterAds () {
		
		// The file time appended as the query value makes every request URL different.
		long currentTime = System.DateTime.Now.ToFileTime ();

		    // The format string has no placeholders, so this call only returns the concatenation.
		    string url = string.Format(serviceUrl + currentTime, "");

		print(url);
		    
		    WWW download = new WWW(url);
		    yield return download;
		    
		    // On failure the stored answer is left as it was, so the last successful response
		    // stays in use.
		    if (download.error != null) 
		    {
		    	print (download.error);
		    	yield break; // Exit if we don't have a response from the server	
		    } 
		    print (download.text);

		PlayerPrefs.SetString ("ServerAnswer", download.text);
		PlayerPrefs.Save ();

		FullScreenAd.initFullScreen ();
	}

	protected void OnApplicationPause (bool pause)
	{
		if (!pause)
		{
			// "XX" is the default returned when no country code has been stored yet.
			String serverText = PlayerPrefs.GetString ("CountryCode", "XX");
			if (serverText.Equals ("XX")) {
				print ("!!!!!!!!!!!!! no country try again");
				StartCoroutine (countryDetection.Locate ());
			}
			
			
			StartCoroutine("getInterAds");
		}
	}

	protected void OnApplicationFocus (bool focus)
	{
		if (focus)
		{
			String serverText = PlayerPrefs.GetString ("CountryCode", "XX");
			if (serverText.Equals ("XX")) {
				print ("!!!!!!!!!!!!! no country try again");
				StartCoroutine (countryDetection.Locate ());
			}
			
			
			StartCoroutine("getInterAds");
		}
	}
	#endregion

}
