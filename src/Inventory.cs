/*
 * Draws an immediate-mode inventory with OnGUI, re-reading GameManager's item list on every call.
 * A clear button empties the inventory and saves at once. When the tools panel is active, Tool
 * items are laid out in one row with their amounts; otherwise, when the trucks panel is active,
 * Truck items are. Item is the serializable record stored in GameManager, saved with its data and
 * read back through SaveDataBinder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour {

    public Texture2D tapeIcon;
    public Texture2D truckIcon;
    public List<Item> items = new List<Item>();
    public GameObject toolsPanel;
    public GameObject trucksPanel;

    void OnGUI() {
        items = GameManager.instance.getItems();
        // Without a tape icon nothing is drawn, not even the clear button.
        if (!tapeIcon) {
            Debug.LogError("Assign a Texture in the inspector.");
            return;
        }
        if(GUI.Button(new Rect(360, 350, 120, 50), "clear inventory")) {
            GameManager.instance.clearItems();
            GameManager.instance.Save();
        }
        #region Panel Toggles
        // The tools panel wins when both panels are active.
        if (toolsPanel.activeSelf) {
            // Set position of items
            int xPos = 80;
            int yPos = 120;
            // Each shown item moves 150 pixels right of the last: the first at x 80, the second at
            // 230, the third at 380.
            foreach (Item item in items) {
                if (item.itemType == Item.ItemType.Tool) {
                    Texture2D temp = tapeIcon;
                    if (item.itemName == "tape") {
                        temp = tapeIcon;
                    }
                    // Create panel
                    GUI.Button(new Rect(xPos, yPos, 120, 120), new GUIContent(temp));
                    // The amount label starts 100 pixels into the 120-pixel button, near its lower
                    // right corner.
                    GUI.Label(new Rect(xPos + 100, yPos + 100, 100, 100), "x" + item.itemAmount);
                    // Prepare for next item
                    xPos += 150;
                }
                
            }
        } else if(trucksPanel.activeSelf) {
            int xPos = 80;
            int yPos = 120;
            foreach (Item item in items) {
                if (item.itemType == Item.ItemType.Truck) {
                    Texture2D temp = truckIcon;
                    if (item.itemName == "truck1") {
                        temp = truckIcon;
                    }
                    // Create panel
                    GUI.Button(new Rect(xPos, yPos, 120, 120), new GUIContent(temp));
                    // Prepare for next item
                    xPos += 150;
                }

            }
        }
        #endregion
        
    }
}

/// <summary>
/// Marked Serializable so BinaryFormatter can save it inside SaveData.
/// </summary>
[Serializable]
public class Item {

    public string itemName;
    public int itemID;
    public int itemPrice;
    public string itemDesc;
    public ItemType itemType;
    /// <summary>
    /// Starts at 1, so a newly bought item counts as one.
    /// </summary>
    public int itemAmount = 1;

    public enum ItemType {
        Tool, Truck
    }


}
