using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

    AsyncOperation loadingOp;

    public Slider slider;

	// Use this for initialization
	void Start () {
        // Starts loading the MenuTest scene as soon as this scene starts.
        loadingOp = Application.LoadLevelAsync("MenuTest");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
