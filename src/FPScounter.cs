using UnityEngine;
using UnityEngine.UI;

public class FPScounter : MonoBehaviour {

	private Text fpsText;
	private float[] prevFPS;
	private int frameCount;

	// Use this for initialization
	void Start () {
		fpsText = GetComponent<Text>();
		prevFPS = new float[5];
	}
	
	// Update is called once per frame
	void Update () {

		frameCount++;
		// Writes into a 5-slot ring; averaging when frameCount % 5 == 4 shows a new value every 5
		// frames.
		prevFPS[frameCount % 5] = 1f / Time.deltaTime;

		if (frameCount % 5 == 4) //average over 5 frames
		{
			float n = (prevFPS[0] + prevFPS[1] + prevFPS[2] + prevFPS[3] + prevFPS[4]) / 5;
			// "##.#" gives one decimal, e.g. 59.98 shows as "60".
			fpsText.text = n.ToString("##.#");
		}

	}
}
