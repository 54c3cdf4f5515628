/*
 * Shows each tutorial popup only on its first visit, recording each visit as a PlayerPrefs flag
 * set to 1. Most popups also disable every Button-tagged button. gameStarted pauses time instead,
 * and setDisactive undoes both.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstTimeTutorial : MonoBehaviour {

	public GameObject tutorial;
	public GameObject onGame;
	public GameObject startGame;
	public GameObject storeTutorial;
	bool active = false;

	// Use this for initialization
	void Start () {

		//if tutorial has been visisted then do not activate the first time popup again
		string playerPref = string.Empty;

		// The scene decides which flag guards the first-time popup: the main menu and the first
		// level each have their own.
		if (Application.loadedLevelName == "MenuTest") {
			playerPref = "VisitedMain";
		} 
		else if (Application.loadedLevelName == "Level 1") {
			playerPref = "VisitedLevel";
		} 

		// Buttons are enabled first, so they stay usable unless a popup opens below.
		changeButtons (true);
		
		// The flag is written as soon as the popup shows, so closing the game without dismissing
		// it still counts as a visit.
		if (PlayerPrefs.GetInt (playerPref) != 1) {
			tutorial.SetActive(true);
			changeButtons(false);
			PlayerPrefs.SetInt (playerPref, 1);
		}

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void startingGame(){
		if (PlayerPrefs.GetInt ("VisitedGame") != 1) {
			onGame.SetActive (true);
			changeButtons(false);
			PlayerPrefs.SetInt ("VisitedGame", 1);
		}
	}

	public void gameStarted(){
		if (PlayerPrefs.GetInt ("VisitedMoving") != 1) {
			startGame.SetActive (true);
			active = true;
			// Time stays paused until setDisactive sets timeScale back to 1. While it is paused,
			// ClickAndDrag ignores all drags.
			Time.timeScale = 0; //pause game
			PlayerPrefs.SetInt ("VisitedMoving", 1);
		}
	}

    public void visitStore() {
        if (PlayerPrefs.GetInt("VisitedStore") != 1) {
            storeTutorial.SetActive(true);
            changeButtons(false);
            PlayerPrefs.SetInt("VisitedStore", 1);
        }
    }

	void changeButtons(bool toChange){
		GameObject[] g = GameObject.FindGameObjectsWithTag("Button");


		foreach (GameObject go in g) {
			go.GetComponent<Button>().interactable = toChange;
		}
	}

	/// <summary>
	/// Deleting all five flags makes every popup appear again on the next visit.
	/// </summary>
	public void clear(){
		PlayerPrefs.DeleteKey ("VisitedMain");
		PlayerPrefs.DeleteKey ("VisitedGame");
		PlayerPrefs.DeleteKey ("VisitedLevel");
		PlayerPrefs.DeleteKey ("VisitedMoving");
        PlayerPrefs.DeleteKey("VisitedStore");

    }

	public void setDisactive(){
		active = false;
		changeButtons (true);
		Time.timeScale = 1;

	}



}
