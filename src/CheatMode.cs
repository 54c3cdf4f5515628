/*
 * Grants coins from a number typed into this object's Text, but only when the toggle switches on.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatMode : MonoBehaviour {
	public int coins = -1;
	public bool activated;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// The value -1 means no value has been parsed, so it adds nothing. A typed "-1" is also
	/// ignored.
	/// </summary>
	void cheatMode(int coin){
		if (coins != -1) {
			GameManager.instance.editCoins(coin);			
		}
	}

	public void activateCheat(){
		activated = !activated;

		if (activated && this.GetComponent<Text>() != null) {
				// On failure TryParse leaves coins at 0, and no coins are added.
				bool isdigit = int.TryParse(this.GetComponent<Text>().text, out coins);

				if (isdigit) {
						cheatMode (coins);
				}
		}

	}

}
