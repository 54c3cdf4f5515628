using UnityEngine;

public class Strap : MonoBehaviour {

    void OnCollisionEnter2D(Collision2D other) {
        if (other.gameObject.tag == "Player") {
            // Each collision with a Player-tagged object adds another joint to that object's body.
            FixedJoint2D fixedJoint = gameObject.AddComponent<FixedJoint2D>();
            fixedJoint.connectedBody = other.gameObject.GetComponent<Rigidbody2D>();
        }
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
