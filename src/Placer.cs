using UnityEngine;

public class Placer : MonoBehaviour {
	private UIManager ui;
	private PositionManager pos;

	/// <summary>
	/// Order matters: showPlaces uses the current card while it is still unplaced, and the column
	/// then takes it before its stack is redrawn.
	/// </summary>
	public void click(){
		ui.showPlaces();
		pos.addCard(ui.current);
		ui.placed();
		ui.soundPlace();
	}

	// Use this for initialization
	void Start () {
		ui=FindObjectOfType<UIManager>();
		pos=GetComponentInParent<PositionManager>();
	}
	// Update is called once per frame
	void Update () {
		
	}
}
