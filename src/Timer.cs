/*
 * Counts whole seconds while UIManager.isPlaying is true. It starts at -1, so the first tick shows
 * 0. tick reschedules itself every second even when the count is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
	private UIManager ui;
	private Text timeText;
	public int currentSecond=-1;
	// Use this for initialization
	void Start () {
		ui=GetComponentInParent<UIManager>();
		timeText=GetComponentInChildren<Text>();
		tick();
	}
	
	public void tick(){
		if(ui.isPlaying){
			currentSecond++;
			timeText.text=currentSecond.ToString();
		}
		Invoke("tick",1f);
	}
}
