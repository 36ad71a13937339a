/*
 * Shows a Unity Ads video between the menu and the game scene, then hands control back to the
 * StartEngine on the same object, whose endAd loads scene 1. ShowAd schedules check four seconds
 * later, and check calls endAd unless an ad is still on screen. The result callback also calls
 * endAd, so the scene load can be requested from the timer, the callback or the not-initialized
 * branch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class AdManager : MonoBehaviour {
	private StartEngine st;
	[SerializeField]
	private string gameID="YOUR_ANDROID_GAME_ID";

	public void check(){
		if(Advertisement.isShowing){
			return;
		}
		st.endAd();
	}

	/// <summary>
	/// Awake runs before any ShowAd call and caches st, because both check and the callback rely on
	/// it. The second Initialize argument turns on test mode.
	/// </summary>
	void Awake(){
		if(Application.platform==RuntimePlatform.Android){
			gameID="YOUR_ANDROID_GAME_ID";
		}else{
			gameID="YOUR_IOS_GAME_ID";
		}
		st=GetComponent<StartEngine>();
		Advertisement.Initialize(gameID,true);
	}

	public void ShowAd(string zone=""){
		Invoke("check",4f);
		if(!Advertisement.isInitialized){
			Debug.Log("reklam hazır değil");
			st.endAd();
			return;
		}
		Debug.Log("reklam hazır");
		// An empty zone becomes null, so IsReady and Show use the default placement.
		if(string.Equals(zone, string.Empty)){
			zone=null;
		}
		ShowOptions options=new ShowOptions();
		options.resultCallback=AdCallbackhandler;
		// When no ad is ready, nothing is shown here, and the check scheduled above ends the wait
		// after four seconds.
		if(Advertisement.IsReady(zone)){
			Advertisement.Show(zone,options);
		}
	}

	/// <summary>
	/// Every result, including Failed, ends in endAd, so only the log line differs between
	/// outcomes.
	/// </summary>
	void AdCallbackhandler(ShowResult result){
		switch(result){
			case ShowResult.Finished:
				Debug.Log("Ad Finished. Rewarding player...");
				break;
			case ShowResult.Skipped:
				Debug.Log("Ad skipped. Son, I am dissapointed in you");
				break;
			case ShowResult.Failed:
				Debug.Log("I swear this has never happened to me before");
				break;
		}
		st.endAd();
	}

	private IEnumerator WaitForAd(){
		float currentTimeScale=Time.timeScale;
		Time.timeScale=0f;

		yield return null;
		while(Advertisement.isShowing){
			yield return null;
		}
		Time.timeScale=currentTimeScale;
	}	
}
