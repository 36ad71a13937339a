/*
 * Static settings and shared state that live across scene loads: the difficulty chosen in the
 * menu, the shuffled deck reused on restart, and a game counter that decides when ads run. Best
 * scores persist in PlayerPrefs under one key for each block count from 3 to 6.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameMode {

	public static int maximumValue=3;
	public static int blockCount=3;
	public static int maxScor=8;
	public static int gameCount=0;
	public static List<Card> deck=null;
	public static int best=0;

	/// <summary>
	/// Returns true when the count before incrementing is even (0, 2, 4...), so ads run on the
	/// first start and on every second start after that.
	/// </summary>
	public static bool isShowAd(){
		Debug.Log("Gamecount: "+gameCount+" kalan: "+ gameCount%2);
		bool isShow=false;
		if(gameCount%2==0){
			isShow=true;
		}else{
			isShow=false;
		}
		gameCount++;
		return isShow;
	}

	public static int getBest(){
		int cur=0;
		switch(blockCount){
			case 3:
				cur=PlayerPrefs.GetInt("best3");
			break;
			case 4:
				cur=PlayerPrefs.GetInt("best4");
			break;
			case 5:
				cur=PlayerPrefs.GetInt("best5");
			break;
			case 6:
				cur=PlayerPrefs.GetInt("best6");
			break;
		}
		// A blockCount outside 3 to 6 leaves cur at 0.
		if(cur<0){cur=0;}
		return cur;
	}

	public static void saveBest(int score){
		switch(blockCount){
			case 3:
				PlayerPrefs.SetInt("best3",score);
			break;
			case 4:
				PlayerPrefs.SetInt("best4",score);
			break;
			case 5:
				PlayerPrefs.SetInt("best5",score);
			break;
			case 6:
				PlayerPrefs.SetInt("best6",score);
			break;
		}
	}
}
