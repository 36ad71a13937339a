using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Raycast-driven draw and place on 3D objects, found by their object names.
/// </summary>
public class GameEngine : MonoBehaviour {
	public GameObject[] cards;
	public GameObject[] spots;
	private int count;
	private int count2;
	// Use this for initialization
	void Start () {
		// Height and width of the view in world units; the results are not stored.
		float height = Camera.main.orthographicSize *2;
		float width = height * Screen.width / Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)){
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hit, 100))
			{
				Debug.Log("You selected the " + hit.transform.name); // ensure you picked right object
				string name=hit.transform.name;
				// Matches on object name, so a renamed object stops responding to clicks.
				if(name=="DrawCards"){ //destenin yerine tıklayınca yeni kart çekilir
					drawCard();
				}else if(name=="playcard"){ //yeni çekilen karta tıklayınca o kart yerletiriliyor
					// Spots fill in draw order, one per placed card, whichever card was clicked.
					moveCard(count2,hit.transform);
					count2=count2+1;
				}
			}
		}
	}

	/// <summary>
	/// Throws once count passes the end of the cards array.
	/// </summary>
	public void drawCard(){
		var cur=cards[count];
		count++; 
		// Each draw sits 0.001 higher than the last so newer cards stack on top, e.g. the third
		// draw is 0.003 up.
		var instance=Instantiate(cur,spots[10].transform.position+new Vector3(0,count*0.001f,0),cur.transform.rotation);
		instance.transform.name="playcard"; //çekilen kartın gameobject isimini değiştiriyoruz böylece yerleştirmek için kart seçebiliriz
	}

	public void moveCard(int i, Transform card){ //istenen yere, istenene karttı koyma işlemi
		var spot=spots[i];
		card.transform.position=spot.transform.position;
	}
}
