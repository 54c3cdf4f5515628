using UnityEngine;

/// <summary>
/// Sits on a child trigger named "CheatPrevent"; DestroyBox matches that name to break boxes
/// touching another box's trigger.
/// </summary>
public class CheatPrevent : MonoBehaviour {
//Attach to CheatPrevent for each box
	private DestroyBox db;

	// Use this for initialization
	void Start () {
		db = GetComponentInParent<DestroyBox>();
	}
}
