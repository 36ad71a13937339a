/*
 * Carries a card's value, placement flag, image and the PositionManager column that owns it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour {
	public int value;
	public bool isPlaced;
	public RawImage img;
	public PositionManager owner;

	// Use this for initialization
	void Start () {
		img=GetComponent<RawImage>();
	}
}
