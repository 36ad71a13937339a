/*
 * Drives the menu and game through Host the way a player would, clicking named objects and running
 * frames, then reads results from GameMode's statics, PlayerPrefs, the object tree and the log.
 * Each test gets its own temporary prefs file and sends Console.Error, where Debug.Log writes,
 * into log, so sounds and ads can be checked. Helpers pick the newest object with a given name and
 * the card values under an object. start fixes the difficulty and may fix the deck order before
 * the first draw.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu and the game through the host's scenes 0 and 1, with frames in place of real time.
public class GameTests {
	/// <summary>
	/// Dealt 3, 3 and 2 to columns 1 to 3, then placed in columns 1, 2 and 3 in turn, this deck
	/// brings each column to exactly 8; column 1 goes 3, 6, 7, 8.
	/// </summary>
	static readonly int[] wonDeck={ 3, 3, 2, 3, 3, 2, 1, 1, 2, 1, 1, 2 };
	readonly StringWriter log=new StringWriter();

	public GameTests() {
		PlayerPrefs.path=Path.GetTempFileName();
		System.Console.SetError(log);
	}

	static GameObject find(string name) { return Engine.objects.Last(o => o.name==name); }
	static string text(string name) { return find(name).GetComponent<Text>().text; }
	static UIManager ui { get { return find("Canvas").GetComponent<UIManager>(); } }
	static int[] cards(string name) { return find(name).transform.children.Select(t => t.GetComponent<Card>()).Where(c => c!=null).Select(c => c.value).ToArray(); }

	// Opens the game scene; a given order becomes the deck, as a restart would replay it.
	static void start(int blocks, int target, params int[] order) {
		GameMode.blockCount=GameMode.maximumValue=blocks;
		GameMode.maxScor=target;
		Host.Open(1);
		// The prefabs lie under an inactive holder, so the inactive Card objects are the prefabs.
		// Each value maps to the first prefab with that value, so repeated values share one
		// prefab.
		var prefabs=Engine.objects.Select(o => o.GetComponent<Card>()).Where(c => c!=null && !c.gameObject.activeInHierarchy).ToList();
		// An empty order leaves the deck null, which the first draw shuffles, as a later test
		// checks.
		GameMode.deck=order.Length==0 ? null : order.Select(v => prefabs.First(c => c.value==v)).ToList();
	}

	// Draws a card and places it in each given column.
	static void play(params int[] columns) {
		foreach(var c in columns){
			Host.Click("Deck");
			// Asserting the click proves that the marker was shown for that card.
			Assert.True(Host.Click("Place"+c));
		}
	}

	[Fact]
	public void EachDifficultySetsColumnsAndTargetAfterASecondAndOpensTheGame() {
		foreach(var (button, max, target) in new[] { ("Easy", 3, 8), ("Normal", 4, 10), ("Hard", 5, 12), ("Extreme", 6, 14) }){
			Host.Open(0);
			// gameCount 1 lets this pick skip the ad check. The empty deck must be cleared to null
			// by the pick.
			GameMode.gameCount=1;
			GameMode.deck=new List<Card>();
			Host.Click(button);
			Assert.Equal("Loading...", text("Title"));
			// At 0.9 s the menu still shows and at 1.1 s the game does, so the load comes after
			// one second.
			Host.Run(0.9f);
			Assert.Equal(0, Host.scene);
			Host.Run(0.2f);
			Assert.Equal((1, max, max, target), (Host.scene, GameMode.blockCount, GameMode.maximumValue, GameMode.maxScor));
			Assert.Null(GameMode.deck);
		}
	}

	[Fact]
	public void HowToPlayShowsAndHidesTheTutorial() {
		Host.Open(0);
		Host.Click("HowToPlay");
		Assert.True(find("Tutorial").activeSelf);
		Host.Click("HowToPlay");
		Assert.False(find("Tutorial").activeSelf);
	}

	static void untilGame() {
		// The ad check is a real HTTP request on its own task, so this sleeps 20 ms between steps,
		// up to 200 steps, until the game scene is built.
		for(int i=0; i<200 && Host.scene!=1; i++){
			Thread.Sleep(20);
			Host.Run(0.05f);
		}
		Assert.Equal(1, Host.scene);
	}

	[Fact]
	public void AnAdPlaysEveryOtherGameWhenTheCheckGetsThroughAndAFailedCheckGoesStraightIn() {
		// A loopback listener on a free port answers every connection with an empty 200 and counts
		// the connections. Set as the HttpClient proxy, it receives WWW's requests.
		var server=new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		int requests=0;
		new Thread(() => {
			while(true){
				using var client=server.AcceptTcpClient();
				requests++;
				client.GetStream().Read(new byte[4096]);
				client.GetStream().Write("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8);
			}
		}) { IsBackground=true }.Start();
		HttpClient.DefaultProxy=new WebProxy("http://127.0.0.1:"+((IPEndPoint)server.LocalEndpoint).Port);
		GameMode.gameCount=0;
		Host.Open(0);
		Host.Click("Easy");
		untilGame();
		Assert.Equal(1, requests);
		Assert.Contains("test ad played", log.ToString());

		// The second game shows no ad, so no request is made and the game opens after one second.
		Host.Open(0);
		Host.Click("Normal");
		Host.Run(1.1f);
		Assert.Equal((1, 1), (Host.scene, requests));

		// A proxy on port 1, where nothing is expected to listen, makes the third game's check
		// fail, and the game must then open without an ad.
		HttpClient.DefaultProxy=new WebProxy("http://127.0.0.1:1");
		log.GetStringBuilder().Clear();
		Host.Open(0);
		Host.Click("Hard");
		untilGame();
		Assert.DoesNotContain("test ad played", log.ToString());
	}

	[Fact]
	public void RoundStartShowsTheColumnsOfTheDifficultyAndTheHints() {
		// 4 blocks show columns 1 to 4 and hide columns 5 and 6.
		start(4, 10);
		Assert.Equal(new[] { true, true, true, true, false, false }, Enumerable.Range(1, 6).Select(i => find("Column"+i).activeSelf));
		Assert.Contains("HintText: Reach 10 at 4rd card for each block", Host.Show());
		Assert.False(find("Hint1").activeSelf);
		Host.Click("Deck");
		Assert.True(find("Hint1").activeSelf);
		// The hint that the first draw showed is gone after seven seconds.
		Host.Run(7.05f);
		Assert.False(find("Hint1").activeSelf);
	}

	[Fact]
	public void TheFirstDrawShufflesWithNoValueThreeTimesInARowDealsAndShowsWhereTheCardMayGo() {
		bool twoPairs=false;
		// The shuffle is random, so twenty rounds are checked. twoPairs shows that two equal cards
		// in a row are still allowed somewhere.
		for(int n=0; n<20; n++){
			start(3, 8);
			Host.Click("Deck");
			var values=GameMode.deck.Select(c => c.value).ToArray();
			Assert.Equal(new[] { 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3 }, values.OrderBy(v => v));
			Assert.DoesNotContain(Enumerable.Range(2, 10), i => values[i]==values[i-1] && values[i]==values[i-2]);
			twoPairs|=Enumerable.Range(1, 11).Count(i => values[i]==values[i-1])>=2;
			// The first three cards go to columns 1 to 3, and the fourth is the drawn card.
			Assert.Equal(values.Take(4), new[] { "Column1", "Column2", "Column3", "DrawSpot" }.SelectMany(cards));
			for(int i=1; i<=3; i++){
				// With values up to 3 a sum is at most 6, below 8, so every marker is expected to
				// show.
				Assert.Equal(values[i-1]+values[3]<8, find("Place"+i).activeSelf);
			}
		}
		Assert.True(twoPairs);
	}

	[Fact]
	public void NoCardIsDrawnWhileTheDrawnCardIsUnplaced() {
		start(3, 8, wonDeck);
		Host.Click("Deck");
		var drawn=ui.current;
		Host.Click("Deck");
		Assert.Same(drawn, ui.current);
		Assert.Single(cards("DrawSpot"));
	}

	[Fact]
	public void AMarkerTakesTheDrawnCardAndAnotherMarkerMovesIt() {
		start(3, 8, wonDeck);
		play(1);
		Assert.Equal(new[] { 3, 3 }, cards("Column1"));
		Assert.Equal("6", text("Score1"));
		Assert.True(Host.Click("Place2"));
		Assert.Equal(new[] { 3 }, cards("Column1"));
		Assert.Equal(new[] { 3, 3 }, cards("Column2"));
		Assert.Equal(("3", "6"), (text("Score1"), text("Score2")));
	}

	[Fact]
	public void AColumnTakesTheCardBelowTheTargetBeforeRoundThreeUpToItFromThenAndNothingWhenAhead() {
		start(3, 8, wonDeck);
		Host.Click("Deck");
		var column=find("Column1").GetComponent<PositionManager>();
		// totalScore and sira are set by hand, so showPlace is checked apart from play.
		ui.totalScore=6;
		column.showPlace();
		Assert.False(column.show);
		ui.sira=3;
		column.showPlace();
		Assert.True(column.show);
		ui.totalScore=5;
		column.showPlace();
		Assert.False(column.show);
		ui.totalScore=8;
		ui.sira=0;
		column.showPlace();
		Assert.False(find("Place1").activeSelf);
	}

	[Fact]
	public void WhenNoColumnCanTakeTheCardTheGameIsLost() {
		start(3, 8, 1, 3, 3, 1, 3, 3, 2, 2, 1, 1, 2, 2);
		play(1, 2, 3, 1);
		Assert.False(find("Lost").activeSelf);
		Host.Click("Deck");
		Assert.True(find("Lost").activeSelf);
	}

	[Fact]
	public void TheLastCardWinsScoresAndKeepsTheBestWhenBeaten() {
		PlayerPrefs.SetInt("best3", 100);
		start(3, 8, wonDeck);
		// 2.3 s of play shows as 2 whole seconds and costs 40 points, so 3000 becomes 2960. Best
		// still shows the old 100.
		Host.Run(2.3f);
		play(1, 2, 3, 1, 2, 3, 1, 2, 3);
		Assert.Equal(2960, PlayerPrefs.GetInt("best3"));
		Assert.Equal(("100", "2960", "2"), (text("Best"), text("Current"), text("Time")));
		Assert.True(find("Won").activeSelf && find("Fireworks").activeSelf && find("ScorePanel").activeInHierarchy);
		Assert.Contains("sound played: Won", log.ToString());
		Assert.Contains("sound played: Fireworks", log.ToString());

		PlayerPrefs.SetInt("best3", 9999);
		start(3, 8, wonDeck);
		// No wait this time, so the score is the full 3000, which does not beat 9999.
		play(1, 2, 3, 1, 2, 3, 1, 2, 3);
		Assert.Equal(9999, PlayerPrefs.GetInt("best3"));
		Assert.Equal(("9999", "3000"), (text("Best"), text("Current")));
	}

	[Fact]
	public void TheTimerCountsSecondsWhilePlayingAndStopsOnceWon() {
		start(3, 8, wonDeck);
		Host.Run(3.3f);
		Assert.Equal("3", text("Seconds"));
		play(1, 2, 3, 1, 2, 3, 1, 2, 3);
		// Button clicks run no frames, so the timer moves only during Run. After the win, 2.05 s
		// more leaves it at 3.
		Host.Run(2.05f);
		Assert.Equal("3", text("Seconds"));
	}

	[Fact]
	public void SettingsOpensAndClosesRestartsTheSameDeckAndGoesBackToTheMenu() {
		start(3, 8);
		Assert.False(find("SettingsMenu").activeSelf);
		Host.Click("Settings");
		Assert.True(find("SettingsMenu").activeSelf);
		Host.Click("Settings");
		Assert.False(find("SettingsMenu").activeSelf);
		Host.Click("Deck");
		var order=GameMode.deck.ToList();
		var dealt=cards("Column1");
		Host.Click("Settings");
		// Restart shows Loading and, after two seconds, replays the saved order, so the same first
		// card reaches column 1.
		Host.Click("Restart");
		Assert.True(find("Loading").activeSelf);
		Host.Run(2.05f);
		Host.Click("Deck");
		Assert.Equal(order, GameMode.deck);
		Assert.Equal(dealt, cards("Column1"));
		Host.Click("Settings");
		Host.Click("NewGame");
		Host.Run(2.05f);
		Assert.Equal(0, Host.scene);
	}
}
