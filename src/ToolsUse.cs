/*
 * Builds the tool bar from the inventory counts and applies tape, straps or a plank to the level.
 * Each apply call plays the tool sound and spends one tool through GameManager.useTool. It then
 * updates that tool's button count, marks ToolUsed in PlayerPrefs and saves. restart clears that
 * flag and hides the plank again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolsUse : MonoBehaviour
{
    public GameObject tapePrefab;
    public GameObject plankPrefab;
    public GameObject strapPrefab;
    public GameObject truck;
    private AudioSource toolSound;

    // Start is called before the first frame update
    void Start()
    {
        truck = GameObject.FindGameObjectWithTag("Player");
        createPanel();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void createPanel()
    {
        // If an item name appears more than once, the last entry wins. A tool missing from the
        // list shows as x0.
        List<Item> itemList = GameManager.instance.getItems();
        int tapeAmount = 0;
        int plankAmount = 0;
        int strapAmount = 0;
        foreach (Item I in itemList)
        {
            if (I.itemName == "Tape")
            {
                tapeAmount = I.itemAmount;
            }
            if (I.itemName == "Plank")
            {
                plankAmount = I.itemAmount;
            }
            if (I.itemName == "Strap")
            {
                strapAmount = I.itemAmount;
            }
        }
        createIcon(tapePrefab, tapeAmount);
        createIcon(plankPrefab, plankAmount);
        createIcon(strapPrefab, strapAmount);
    }
    void createIcon(GameObject go, int itemAmount)
    {
        // Child 0 of this object holds the buttons. The counter Text must be the first grandchild
        // of each prefab.
        GameObject toolButton = Instantiate(go, transform.GetChild(0).transform);
        toolButton.transform.SetParent(transform.GetChild(0).transform, false);
        Text text = toolButton.transform.GetChild(0).GetChild(0).GetComponent<Text>();
        text.text = "x" + itemAmount.ToString();
    }
    public void applyTape()
    {
        if (!toolSound)
        {
            toolSound = GameObject.Find("ToolUse").GetComponent<AudioSource>();
        }
        toolSound.Play();
        // Only the first Box found is checked. If it already has Tape, nothing is spent, but the
        // sound above has still played.
        Tape tape = GameObject.FindGameObjectWithTag("Box").GetComponent("Tape") as Tape;
        if (tape == null)
        {
            // Only a non-negative result goes on to show the new count and tape every box.
            int tool = GameManager.instance.useTool("Tape");
            if (tool >= 0)
            {
                // This path relies on the tape prefab being instantiated as "tape(Clone)" under
                // the Tools container.
                GameObject go = GameObject.Find("/AllMenus/MenuCanvas/UsingTool/Tools/tape(Clone)");
                go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "x" + tool;
                GameObject[] boxes = GameObject.FindGameObjectsWithTag("Box");
                foreach (GameObject box in boxes)
                {
                    Tape newTape = box.AddComponent<Tape>();
                    newTape.enabled = true;
                    var s = box.GetComponent<SpriteRenderer>().sprite;
                    // A box that already shows the strap sprite switches to the combined sprite,
                    // so both tools stay visible.
                    if (s == box.GetComponent<DestroyBox>().strapSprite)
                    {
                        box.GetComponent<SpriteRenderer>().sprite = box.GetComponent<DestroyBox>().bothSprite;
                    }
                    else
                    {
                        box.GetComponent<SpriteRenderer>().sprite = box.GetComponent<DestroyBox>().tapeSprite;
                    }
                }
                // restart deletes this key again.
                PlayerPrefs.SetInt("ToolUsed", 1);
                GameManager.instance.Save();
            }
        }
    }

    public void applyStrap()
    {
        if (!toolSound)
        {
            toolSound = GameObject.Find("ToolUse").GetComponent<AudioSource>();
        }
        toolSound.Play();
        // This mirrors applyTape: one check on the first Box, then every box gets a Strap and a
        // matching sprite.
        Strap strap = GameObject.FindGameObjectWithTag("Box").GetComponent("Strap") as Strap;
        if (strap == null)
        {
            int tool = GameManager.instance.useTool("Strap");
            if (tool >= 0)
            {
                GameObject go = GameObject.Find("/AllMenus/MenuCanvas/UsingTool/Tools/strap(Clone)");
                go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "x" + tool;
                GameObject[] boxes = GameObject.FindGameObjectsWithTag("Box");
                foreach (GameObject box in boxes)
                {

                    Strap newStrap = box.AddComponent<Strap>();
                    newStrap.enabled = true;
                    var s = box.GetComponent<SpriteRenderer>().sprite;
                    // A taped box switches to the combined sprite. Any other box shows the strap
                    // sprite.
                    if (s == box.GetComponent<DestroyBox>().tapeSprite)
                    {
                        box.GetComponent<SpriteRenderer>().sprite = box.GetComponent<DestroyBox>().bothSprite;
                    }
                    else
                    {
                        box.GetComponent<SpriteRenderer>().sprite = box.GetComponent<DestroyBox>().strapSprite;
                    }

                }
                PlayerPrefs.SetInt("ToolUsed", 1);
                GameManager.instance.Save();
            }
        }
    }

    public void applyPlank()
    {
        if (!toolSound)
        {
            toolSound = GameObject.Find("ToolUse").GetComponent<AudioSource>();
        }
        toolSound.Play();
        truck = GameObject.FindGameObjectWithTag("Player");
        // The plank is a child of the truck that starts hidden. Showing it is the whole effect, so
        // a visible plank blocks a second use.
        GameObject plank = truck.transform.Find("plankOnTruck").gameObject;
        if (!plank.activeSelf)
        {
            int tool = GameManager.instance.useTool("Plank");
            if (tool >= 0)
            {
                GameObject go = GameObject.Find("/AllMenus/MenuCanvas/UsingTool/Tools/plank(Clone)");
                go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "x" + tool;
                plank.SetActive(true);
                PlayerPrefs.SetInt("ToolUsed", 1);
                GameManager.instance.Save();
            }
        }
    }

    /// <summary>
    /// Tool counts already spent are not restored here. Only the plank and the ToolUsed flag are
    /// reset.
    /// </summary>
    public void restart()
    {
        truck = GameObject.FindGameObjectWithTag("Player");
        GameObject plank = truck.transform.Find("plankOnTruck").gameObject;
        PlayerPrefs.DeleteKey("ToolUsed");
        plank.SetActive(false);
    }

}
