/*
 * Calls GameManager.reachEnd whenever this collider receives a 3D collision.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour {

	private void OnCollisionEnter() {
		GameManager.instance.reachEnd();
	}
}
