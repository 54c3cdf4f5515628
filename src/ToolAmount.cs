/*
 * Each frame, shows in the Text on this GameObject how many of the chosen tool the GameManager's
 * item list holds, formatted as "x" plus the count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolAmount : MonoBehaviour
{
    public enum ToolType
    {
        Tape,
        Plank,
        Strap
    };

    public ToolType myType;

    Text myText;

    // Start is called before the first frame update
    void Start()
    {
        // GetToolAmount writes to this Text, so it needs Start to have run first.
        myText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        GetToolAmount();
    }

    public void GetToolAmount()
    {
        List<Item> tempList = GameManager.instance.getItems();
        // If no item's name matches the chosen type, the count stays 0 and the label reads "x0".
        int amount = 0;
        foreach (Item i in tempList)
        {
            if(i.itemName == "Tape" && myType == ToolType.Tape)
            {
                // Each matching entry overwrites the count, so if two entries share a name, the
                // later one wins.
                amount = i.itemAmount;
            }
            if (i.itemName == "Plank" && myType == ToolType.Plank)
            {
                amount = i.itemAmount;
            }
            if(i.itemName == "Strap" && myType == ToolType.Strap)
            {
                amount = i.itemAmount;
            }
        }
        myText.text = "x" + amount.ToString();
    }
}
