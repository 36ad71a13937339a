/*
 * Manages one board column. It keeps the placed cards in order, stacks their images downward,
 * shows their running sum, and toggles placeImage to say whether the current drawn card may go
 * here. orderCards recomputes reached, and showPlace reads it, so orderCards must run first for
 * showPlace to see the current total.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PositionManager : MonoBehaviour {
	public Image placeImage;
	public List<Card> cards=new List<Card>();
	private float space_Y=50f;
	private int kalan;
	public Text score;
	public bool show=true;
	public UIManager ui;
	private int reached;
	// Use this for initialization
	void Start () {
		hidePlace();
		orderCards();
		score.text="0";
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void showPlace(){
		show=true;
		// Holds what is left of the target after adding the drawn card; for example, target 8,
		// reached 5 and card 3 give 0.
		var kalankontrol=ui.totalScore-(ui.current.value+reached);
		log("sonraki: "+kalankontrol);
		// A column that already holds more cards than the current round index is closed for this
		// draw.
		if(cards.Count>ui.sira){
			show=false;
		}
		// While sira is below 3, hitting the target exactly is refused; from then on a remainder
		// of exactly 0 is allowed.
		if(ui.sira<3){
			if(kalankontrol<=0){		//ilk 3 kartta hedef ile aynı olmamalı
				show=false;
			}
		}else{
			if(kalankontrol<0){
				show=false;
			}
		}
		if(show){
			placeImage.gameObject.SetActive(true);
		}else{
			placeImage.gameObject.SetActive(false);
		}
	}

	public void hidePlace(){
		placeImage.gameObject.SetActive(false);
	}
	public void orderCards(){
		reached=0;
		float currt=0f;
		foreach (Card card in cards)
		{
			var img=card.img;
			// Each card sits space_Y (50) below the previous one, and the marker goes just below
			// the last card.
			img.transform.localPosition=new Vector2(3.84f,currt);
			currt-=space_Y;
			reached+=card.value;
		}
		score.text=reached.ToString();
		placeImage.transform.localPosition=new Vector2(0,currt);
		placeImage.transform.SetAsLastSibling();
	}

	/// <summary>
	/// A card moved from another column is first taken off that column, and that column's marker is
	/// refreshed.
	/// </summary>
	public void addCard(Card card){
		if(card.isPlaced){
			Debug.Log("placed");
			card.owner.removeCard(card);
			card.owner.showPlace();
		}
		card.isPlaced=true;
		cards.Add(card);
		card.owner=this;
		ui.current.transform.SetParent(this.transform);//cardları kolonlara reference yapıyoruz böylece uı ile bu scriptten ulaşabilirim
		hidePlace();
		log("added -> "+card.transform.name+" "+cards.Count);
	}
	public void removeCard(Card card){
		// Drops the column's last entry without looking up card, so the moved card must be the
		// topmost one.
		cards.RemoveAt(cards.Count-1);
		orderCards();
	}
	private void log(string s){
		Debug.Log(this.transform.name+": "+s);
	}

}
