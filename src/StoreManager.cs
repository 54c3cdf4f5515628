/*
 * Runs the shop: while activated it shows the current coin count each frame. clickOnItem fills in
 * the confirmation box, either refusing or asking to confirm, and remembers the item.
 * confirmPurchase then charges, stores and saves it. instance is set in Start so ItemData can
 * forward purchase clicks here.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour {

    // store items
    string[] oneTimeItems = { "Tape" };

    Text coins;
    public GameObject ConfirmationBox;
    public static StoreManager instance;
    private Item itemBought;

    public bool storeActivated = false;
    public AudioSource Purchased;
    public AudioSource Declined;
	// Use this for initialization
	void Start () {

        instance = this;
    }

    // Update is called once per frame
    void Update() {
        if (storeActivated) {
            // Looked up again each frame while the store is active.
            coins = GameObject.Find("Canvas/StoreMenu/CurrentCoins").GetComponent<Text>();
            coins.text = "Current coins: $" + GameManager.instance.getCoin();
        }
    }

    public void activateStore() {
        storeActivated = !storeActivated;
    }
    
    public void clickOnItem(Item item) {

            string name = item.itemName;
            int cost = item.itemPrice;

            // Kept for confirmPurchase, which has to come after a clickOnItem call.
            itemBought = item;
            ConfirmationBox.SetActive(true);
            Text conText = GameObject.Find("ConfirmationCanvas/Panel/ConfirmationText").GetComponent<Text>();
            GameObject yesObj = ConfirmationBox.transform.Find("Panel/yes").gameObject;
            
            if( GameManager.instance.getItems() == null) {
                Debug.Log("null");
            }
            int index = GameManager.instance.getItems().FindIndex(f => f.itemName == item.itemName);
        // Only trucks count as owned once; a tool can be bought again, and addItem then raises its
        // amount.
        if(item.itemType == Item.ItemType.Truck && index >= 0) {
            conText.text = "Sorry, but you already own this item!";
            yesObj.SetActive(false);
            Declined.Play();
        } else if (cost > GameManager.instance.getCoin()) {
                conText.text = "Sorry, but you do not have enough coins!";
                yesObj.SetActive(false);
                Declined.Play();

            } else {
                conText.text = "Are you sure you want to spend " + cost + " coins to purchase " + name + " ?";
                yesObj.SetActive(true);
            }
    }

    public void confirmPurchase() {
        int cost = itemBought.itemPrice;
        // Coins are taken, the item is added and the save is written, in that order, so the
        // purchase persists.
        GameManager.instance.deductCoins(cost);
        GameManager.instance.addItem(itemBought);
        GameManager.instance.Save();
        Purchased.Play();
    }

    public void clearInventory() {
        GameManager.instance.clearItems();
        GameManager.instance.Save();
    }

}
