/*
 * Drives the result panel: show and hide toggle go, and set writes the best score, the current
 * score and the elapsed time into its three texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {
	public Text tbest, tcurrent,ttime;
	public GameObject go;

	public void show(){
		go.SetActive(true);
	}

	public void hide(){
		go.SetActive(false);
	}

	public void set(string best, string current, string time){
		tbest.text=best;
		tcurrent.text=current;
		ttime.text=time;
	}
}
