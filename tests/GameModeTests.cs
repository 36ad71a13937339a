/*
 * Checks GameMode's ad counter and per-size best scores, and UIManager's score sum. Each test
 * points PlayerPrefs at a new temporary file, and the assembly attribute runs tests one at a time
 * because they all share static state.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

public class GameModeTests {
	public GameModeTests() {
		PlayerPrefs.path=Path.GetTempFileName();
	}

	[Fact]
	public void AnAdShowsEveryOtherGameFromTheFirst() {
		GameMode.gameCount=0;
		Assert.Equal(new[] { true, false, true, false }, new[] { GameMode.isShowAd(), GameMode.isShowAd(), GameMode.isShowAd(), GameMode.isShowAd() });
	}

	[Fact]
	public void EachBlockCountKeepsItsOwnBest() {
		for(int b=3; b<=6; b++){
			GameMode.blockCount=b;
			GameMode.saveBest(b*100);
		}
		GameMode.blockCount=4;
		Assert.Equal(400, GameMode.getBest());
		GameMode.blockCount=7;
		GameMode.saveBest(900);
		Assert.Equal(0, GameMode.getBest());
		GameMode.blockCount=5;
		// A negative score leaves the best for 5 at 0, not the earlier 500.
		GameMode.saveBest(-20);
		Assert.Equal(0, GameMode.getBest());
	}

	[Fact]
	public void ScoreLosesTwentyASecondAndStopsAtZero() {
		GameMode.maximumValue=3;
		var go=new GameObject("ui");
		// Inactive, so no later frame calls its Start or Update.
		go.SetActive(false);
		var ui=go.AddComponent<UIManager>();
		// This is 3000 less 40 seconds at 20 a second.
		Assert.Equal(2200, ui.calcScore(40));
		Assert.Equal(0, ui.calcScore(150));
		Assert.Equal(0, ui.calcScore(200));
	}
}
