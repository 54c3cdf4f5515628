/*
 * Shows or hides the four difficulty lock overlays of one level from GameManager's lock flags, and
 * uses flag index 4 to show or hide an object named Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelUnlock : MonoBehaviour {

    public GameObject lock1;
    public GameObject lock2;
    public GameObject lock3;
    public GameObject lock4;
    public int level;

    // Use this for initialization
    void Start () {

        GameObject scoreButton = GameObject.Find("Start");

        // Throws when level is outside 1 to 10, since getLevelLocks indexes the dictionary
        // directly.
        bool[] curLevelLocks = GameManager.instance.getLevelLocks(level);
        lock1.SetActive(curLevelLocks[0]);
        lock2.SetActive(curLevelLocks[1]);
        lock3.SetActive(curLevelLocks[2]);
        lock4.SetActive(curLevelLocks[3]);
        if (scoreButton) {
            scoreButton.SetActive(curLevelLocks[4]);
        }
        
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
