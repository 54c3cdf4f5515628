using UnityEngine;
using UnityEngine.UI;

public class Parallax : MonoBehaviour {

    public float distance;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void cameraMoved(float movementX, float movementY) {
        // Only X is scaled by time. With distance 2, movementX 10 and 0.02 s per frame, it moves
        // 0.2 units. Y is applied as given.
        transform.Translate(new Vector3(movementX * 0.5f*distance * Time.deltaTime, movementY), Space.World);
    }
}
