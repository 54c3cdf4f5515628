/*
 * Labels this Text "Owned" when the player's items include a Truck whose itemName equals the name
 * field. The items are checked every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CheckOwned : MonoBehaviour {

    public string name;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        List<Item> items = GameManager.instance.getItems();
        foreach (Item it in items) {

            if(it.itemType == Item.ItemType.Truck){

                if (it.itemName == name){
                    Text txt = GetComponent<Text>();

                    txt.text = "Owned";
                    // The first match is enough, and the label is never reset.
                    break;
                }
            }
        }

    }
}
