/*
 * Works out how many boxes were delivered and shows it. It finds the level index from the digits
 * in the scene name and updates the stored best count for that level, saving it only when the
 * count improves.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxesDelivered : MonoBehaviour {

    public Text boxesText;
    public static int boxesInitial;
    public static int boxesFinal;

    //Use this for initialization
    void Start () {
        boxesText = GetComponent<Text>();

        // The count covers every object tagged Box when this starts. The text shows the raw count,
        // and only the stored value is capped at 10 below.
        boxesFinal = GameObject.FindGameObjectsWithTag("Box").Length;
        boxesInitial = PhaseManager.initialBoxes;
        
        boxesText.text = "Boxes Delivered: " + boxesFinal;

        string levelname = Application.loadedLevelName;
        string levelDigits = string.Empty;

        foreach (char chr in levelname) {
            if (char.IsDigit(chr)) {
                levelDigits += chr;
            }
        }

        // For example, "Level 3" gives the digits "3", which becomes index 2. A name with no
        // digits makes int.Parse throw.
        int lvl = int.Parse(levelDigits) - 1;

        if(boxesFinal > 10){
           boxesFinal = 10;
        }

        // This keeps the best result per level. An equal or lower count neither overwrites it nor
        // triggers a save.
        if (GameManager.instance.levelBoxes[lvl] < boxesFinal){
            GameManager.instance.levelBoxes[lvl] = boxesFinal;
            GameManager.instance.Save();
        }

    }

    // Update is called once per frame
    void Update () {
        
    }

}
