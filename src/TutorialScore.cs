using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the target total in the tutorial text.
/// </summary>
public class TutorialScore : MonoBehaviour {
	private Text text;

	// Use this for initialization
	void Start () {
		text=GetComponentInChildren<Text>();
		text.text="Reach "+GameMode.maxScor.ToString()+" at 4rd card for each block";
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
