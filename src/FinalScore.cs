/*
 * Adds up the score of every DestroyBox still in the scene plus the level's time bonus. It shows
 * the total, adds it to the coins and saves.
 */
using UnityEngine;
using UnityEngine.UI;


public class FinalScore : MonoBehaviour {
	public Text finalScore;
	public static int score = 0;
	public static int bonusScore;
	public static int timeDeduction;

	// Use this for initialization
	void Start () {
		finalScore = GetComponent<Text> ();
		bonusScore = EndOfLevel.timeBonus;
		int destructionScore = 0;

        foreach(DestroyBox db in GameObject.FindObjectsOfType<DestroyBox>()){
            destructionScore += db.score;
        }

        score = destructionScore + bonusScore;

		// For example, two boxes worth 10 each and a bonus of -30 give -10, which is clamped to 0.
		if (score < 0) {
			score = 0;
		}

		finalScore.text = "Coins Earned: " + score;

		GameManager.instance.addCoins (score);
		GameManager.instance.Save ();
	}
	
	// Update is called once per frame
	void Update () {

	}
}
