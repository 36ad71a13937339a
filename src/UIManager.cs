/*
 * Runs the game scene. positions[0] is the draw spot, and positions[1..blockCount] are the
 * columns. drawCard moves the next card from the shuffled deck to the draw spot, a column adds it,
 * and showPlaces asks every column whether it accepts the card. The game is lost when no column
 * accepts after the first round, and won when placed finds the deck empty. The deck order is kept
 * in GameMode.deck, so restart (scene 1) replays the same cards, while newGame goes back to scene
 * 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour {
	public List<Card> deck=new List<Card>();
	public RawImage[] cards;
	private Canvas main;
	public Transform[] positions;
	public Card current; //o an destedeki kart (çekilen)
	public int totalScore;
	public Card[] deckBackup;
	public int drawcount;
	public int sira; //şuan hangi kolona koyuluyor
	public bool isPlaying=true;
	public bool isTutorial=true;
	public GameObject lost, havai, won;
	private AudioSource auplay;
	private bool isStarted;
	public GameObject[] tutorials;
	public Score score;
	public Timer timer;
	public GameObject loading;

	/// <summary>
	/// Keeps positions[0..blockCount] and hides the rest; with blockCount 3, indices 0 to 3 stay.
	/// positions must hold at least blockCount+1 entries.
	/// </summary>
	void setGameMode(){
		//kac blok oldugunu alıyoruz
		var cur=new Transform[GameMode.blockCount+1];
		for(int i=0;i<positions.Length;i++){
			if(i<=GameMode.blockCount){
				cur[i]=positions[i];
			}else{
				positions[i].gameObject.SetActive(false);
			}
		}
		positions=cur;
	}

	public void loadnew(){
		SceneManager.LoadScene(0);
	}
	public void loadagain(){
		SceneManager.LoadScene(1);
	}
	public void newGame(){
		loading.SetActive(true);
		soundPlace();
		won.gameObject.SetActive(false);
		lost.gameObject.SetActive(false);
		// The two-second delay lets the loading panel and the sound play before the scene changes.
		Invoke("loadnew",2f);
	}
	public void restart(){
		loading.SetActive(true);
		soundPlace();
		won.gameObject.SetActive(false);
		lost.gameObject.SetActive(false);
		Invoke("loadagain",2f);
	}

	/// <summary>
	/// Score is maximumValue times 1000 minus 20 per second, e.g. 3 blocks at 40 s gives 2200; at
	/// 150 s or more it stays at 0.
	/// </summary>
	public int calcScore(int time){
		int retVal=0;
		int max=GameMode.maximumValue*1000;
		int t=time*20;
		retVal=max-t;
		if(retVal<=0){
			retVal=0;
		}
		return retVal;
	}

	void Start(){
		// totalScore is the target each column's sum must reach.
		totalScore=GameMode.maxScor;			//gridin alabileceği maximum degeri alıyoruz
		main=GetComponent<Canvas>();
		lost.gameObject.SetActive(false);
		won.gameObject.SetActive(false);
		havai.gameObject.SetActive(false);
		auplay=GetComponent<AudioSource>();
		setGameMode();
		tutorialStart();
	}

	void win(){
		isPlaying=false;
		won.gameObject.SetActive(true);
		havai.gameObject.SetActive(true);
		won.GetComponent<AudioSource>().Play();
		havai.GetComponent<AudioSource>().Play();

		var current=calcScore(timer.currentSecond);
		var best=GameMode.getBest();

		// The best score is saved only when strictly beaten, and the panel still shows the
		// previous best.
		if(current>best){
			GameMode.saveBest(current);
		}
		score.set(best.ToString(),current.ToString(),timer.currentSecond.ToString());
		score.show();
		foreach(Transform pos in positions){
			pos.gameObject.SetActive(false);
		}
	}

	void tutorialStart(){
		foreach(GameObject tt in tutorials){
			tt.SetActive(false);
		}
		if(isTutorial){
			tutorials[0].SetActive(true);
			// After seven seconds, tutorials[1] is hidden, not tutorials[0]; startGame is what
			// turns tutorials[1] on.
			StartCoroutine(hideTutorial(1,7f));
		}
	}

	IEnumerator hideTutorial(int i, float delayTime){
 		yield return new WaitForSeconds(delayTime);
 		tutorials[i].SetActive(false);
	}

	/// <summary>
	/// Runs once, from the first drawCard. It deals one card to each column, then shows the score
	/// labels of columns 1 onward.
	/// </summary>
	public void startGame(){ //uygulama başlayınca ilk 4 töbekenin dağıtılması
		getDeck();
		dagit();
		soundPlace();
		for(int i=1;i<positions.Length;i++){
			var pos=positions[i];
			var po=pos.GetComponent<PositionManager>();
			if(po!=null){
				po.score.transform.parent.gameObject.SetActive(true);
			}
		}
		tutorials[0].SetActive(false);
		if(isTutorial){
			tutorials[1].SetActive(true);
			Debug.Log("aktif ediliyor");
		}
	}

	public void soundPlace(){
		auplay.Play();
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Only cards whose value is at most maximumValue enter the deck. Later loads copy
	/// GameMode.deck, so RemoveAt in drawCard leaves the stored order intact.
	/// </summary>
	private void getDeck(){ //deckı seçiyoruz (0 - 3 girilen change variable arasındaki sayılar) 
		if(GameMode.deck==null){
			foreach(var c in cards){
				var cc=c.GetComponent<Card>();
				if(cc.value<=GameMode.maximumValue){
						deck.Add(cc);
				}
			}
			deck=checkDeck(deck);
			GameMode.deck=new List<Card>();
			foreach(var cd in deck){
				GameMode.deck.Add(cd);
			}
		}else{
			deck=new List<Card>();
			foreach(var cd in GameMode.deck){
				deck.Add(cd);
			}
		}
	}

	/// <summary>
	/// Reshuffles until no value appears three times in a row. For example, 2,2,2 is rejected,
	/// while 2,2,3,2 passes. flag marks that the last two values were equal.
	/// </summary>
	private List<Card> checkDeck(List<Card> cards){
		bool check=true;
		while(check){
			cards=Randomize(cards);
			foreach(var c in cards){
				print(c.value);
			}
			bool flag=false;
			int prev=-1;
			bool isdone=true;
			int count=0;
			bool ischeck=true;
			while(count<cards.Count && ischeck){
				var c=cards[count];
				count++;
				if(flag){
					if(c.value==prev){
						flag=false;
						print("Aynı kartlar: "+c.value);
						isdone=false;
						ischeck=false;
					}else{flag=false;}
				}else{
					if(prev!=-1){
						if(c.value==prev){
							flag=true;
						}else{flag=false;}
					}
				}
				prev=c.value;
			}
			if(isdone){
				check=false;
				print("Kartlar tamam");
			}
		}
		return cards;
	}

	/// <summary>
	/// Column 0 is skipped because it is the draw spot. Each dealt card gets isPlaced false so
	/// addCard does not try to remove it from a previous owner.
	/// </summary>
	public void dagit(){
		for(int i=1;i<positions.Length;i++){ //ilk kolona kart koymayacağız (drop dögüsü olduğu için)
			var pos=positions[i];
			drawCard();
			var po=pos.GetComponent<PositionManager>();
			if(po!=null){
				current.isPlaced=false;
				po.addCard(current);
			}
		}
		showPlaces();
	}

	/// <summary>
	/// Picks uniformly from what remains and empties the passed list, which is why checkDeck
	/// reassigns cards on every pass.
	/// </summary>
	public static List<T> Randomize<T>(List<T> list){
   		List<T> new_list = new List<T>();

    	while(list.Count > 0){
        	int index = UnityEngine.Random.Range(0, list.Count);
        	new_list.Add(list[index]);
        	list.RemoveAt(index);
    	}
		return new_list;
	}

	public void drawCard(){ //deckdan kart çeken, her colondaki placerın click ile çalışacağı button function
		// isStarted is set before startGame so the nested drawCard calls made by dagit do not deal
		// again.
		if(!isStarted){
			isStarted=true;
			startGame();
		}
		// A drawn card must be placed before the next draw.
		if(current!=null && !current.isPlaced){
			return;
		}
		if(!isPlaying){ //oyun bittiyse artık kart çektirmiyoruz
			foreach(var pos in positions){
				var po=pos.GetComponent<PositionManager>();
				if(po!=null){
					po.hidePlace();
				}
			}
			return;
		}
		placed(); //yerleştiriyoruz
		Debug.Log("draw: "+drawcount);
		drawcount++;			//çekilen kart saysını 1 artırıyoruz
		// sira is the round index; with blockCount 3, draws 1 to 3 give 0, draws 4 to 6 give 1,
		// and draw 7 gives 2.
		if(drawcount % GameMode.blockCount==0){ //şuan hangi colonla oynandığını bulmak için;
			sira=(drawcount/GameMode.blockCount)-1;
		}else{
			var cur=drawcount/(float)GameMode.blockCount;
			Debug.Log("float: "+cur);
			sira=Mathf.FloorToInt(cur);
		}
		Debug.Log("kac: "+sira);
		var c=deck[0]; //çekilen karta atıyu yapıp sonra desteden o ilk kartı silioruz
		c.img=c.GetComponent<RawImage>();
		if(c.img==null){
			Debug.Log("c nullllllllllllll");
		}
		var img=c.img;
		var spot=positions[0];
		// The card image is cloned under the draw spot, and current points at the clone, while the
		// deck entry is removed afterward.
		var instance=Instantiate(img,spot);
		current=instance.GetComponent<Card>();  //destenin son atıyu olan current kartı 
		current.isPlaced=false;
		showPlaces();
		deck.RemoveAt(0);
	}

	

	/// <summary>
	/// panic stays true only when no column shows its marker. A loss is counted only when sira is
	/// above 0, so the first round cannot end the game.
	/// </summary>
	public void showPlaces(){ 	//oynanabilir colonları gösteren (yeşilleri) buton scriptidir
		bool panic=true;				//eger panic true ise oyun bitmiştir
		foreach(var pos in positions){
			var po=pos.GetComponent<PositionManager>();
			if(po!=null){
				po.showPlace();
				if(po.show){
					panic=false;
				}
			}
		}
		if(panic && sira>0){
			Debug.Log("Oyun bittiiiiiiiiiiii");
			isPlaying=false;
			lost.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Refreshes every column's order and total before the deck-empty check, so win sees the final
	/// column sums.
	/// </summary>
	public void placed(){ //yerleştirdikten sonra tekrar ordelerle, colondaki cardları sıralatıyoruz
		foreach(var pos in positions){
			var po=pos.GetComponent<PositionManager>();
			if(po!=null){
				po.orderCards();
			}
		}
		if(deck.Count==0){
			win();
		}
	}

}
