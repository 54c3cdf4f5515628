/*
 * Shows exactly one child of Content at a time, starting with index 0, and steps through the array
 * with wraparound in both directions.
 */
using UnityEngine;

public class ContentCycle : MonoBehaviour {

	public GameObject[] Content;
	int counter;

	// Use this for initialization
	void Start () {
		ActivateCorrectContent(0);
	}
	
	void ActivateCorrectContent(int i){
		foreach (GameObject g in Content) {
			g.SetActive(false);
		}

		Content[i].SetActive(true);
	}

	public void CycleForward(){
		// With three entries, going forward from index 2 wraps to 0, and going backward from 0
		// wraps to 2. An empty array makes Content[i] throw.
		if (counter < Content.Length - 1) {
			counter++;
		} else {
			counter = 0;
		}

		ActivateCorrectContent(counter);
	}

	public void CycleBackward(){
		if (counter > 0) {
			counter--;
		} else {
			counter = Content.Length - 1;
		}
		ActivateCorrectContent (counter);
	}

}
