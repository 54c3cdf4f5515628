/*
 * Shows this object when the inventory holds an item named like myItem's ItemData item, and hides
 * it otherwise.
 */
using UnityEngine;

public class SoldOut : MonoBehaviour {

    public GameObject myItem;

	// Use this for initialization
	void Start () {
        CheckSoldStatus();
    }

    public void CheckSoldStatus() {

        foreach (Item item in GameManager.instance.getItems()) {
            // Matches by name only, the same key GameManager.addItem uses.
            if (item.itemName == myItem.GetComponent<ItemData>().item.itemName) {
                gameObject.SetActive(true);
                return;
            }
        }
        gameObject.SetActive(false);
    }
}
