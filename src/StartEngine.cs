/*
 * Runs the start menu. Each difficulty button sets a block count and target, then start shows
 * Loading and, one second later, startGame copies these values into GameMode. An ad is tried only
 * when isShowAd returns true and a request to google.com succeeds. Every path ends in endAd, which
 * loads scene 1, and an extra four-second Invoke also calls endAd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;

public class StartEngine : MonoBehaviour {
	public AdManager ad;
	private AudioSource au;
	public Text title;
	private int max, hedef;
	public GameObject tutorial;
	private bool isTut=false;

	public void clickTut(){
		if(isTut){
			tutorial.SetActive(false);
			isTut=false;
		}else{
			tutorial.SetActive(true);
			isTut=true;
		}
	}

	void start(){
		au=GetComponent<AudioSource>();
		Debug.Log(max+" "+hedef);
		title.text="Loading...";
		Invoke("startGame",1f);
	}

	public void endAd(){
		SceneManager.LoadScene(1);
	}

	private void startGame(){ //reklamı başlatmak için buyuz coroutine baska sceneda çalışmadığından buraya getirdim
		// blockCount and maximumValue get the same number; for example, Normal gives 4 columns,
		// card values up to 4 and a target of 10.
		GameMode.blockCount=max;
		GameMode.maximumValue=max;
		GameMode.maxScor=hedef;
		// Clears the saved deck so the game scene builds a fresh shuffle for the chosen
		// difficulty.
		GameMode.deck=null;
		au.Play();		//time scale yavaşlatma için;
		Invoke("endAd",4f);
		if(GameMode.isShowAd()){
			StartCoroutine("checkInternetConnection");
		}else{
			endAd();
		}
	}

	public IEnumerator checkInternetConnection(){
		WWW www = new WWW("http://google.com");
		yield return www;
		// Any request error skips the ad and goes straight to the game scene.
		if (www.error != null){
			endAd();
		}else{
			ad.ShowAd(string.Empty);
		}
		www.Dispose();
	}
	public void startEasy(){
		max=3;hedef=8;
		start();
	}
	public void startNormal(){
		max=4;hedef=10;
		start();
	}
	public void startHard(){
		max=5;hedef=12;
		start();
	}
	public void startExt(){
		max=6;hedef=14;
		start();
	}
}
