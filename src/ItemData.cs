using UnityEngine;
using UnityEngine.UI;

public class ItemData : MonoBehaviour {


    public Item item;
    public string description;
    public GameObject descCanvas;

    public void clickOnItem() {
        // Set up the description panel to display the items info
        descCanvas.SetActive(true);
        Text temp = GameObject.Find("DescriptionCanvas/Panel/DescriptionText").GetComponent<Text>();
        temp.text = item.itemName + ": " + description;
    }
    public void purchaseItem() {
        // Send this item to be purchased
        StoreManager.instance.clickOnItem(item);
    }
}
