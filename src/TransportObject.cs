/*
 * Moves the object by MoveVect every physics step in its local space. It jumps back to
 * Transport1's position when it enters Transport2's trigger, which loops it along the same path.
 */
using UnityEngine;

public class TransportObject : MonoBehaviour {
	public Vector3 MoveVect;
	public GameObject Transport1;
	public GameObject Transport2;

    private void FixedUpdate()
    {
    	gameObject.transform.Translate(MoveVect);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
    	
    	if (other.gameObject == Transport2) 
    	{
    		gameObject.transform.position = Transport1.transform.position;
    	}
    }
}
