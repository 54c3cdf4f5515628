/*
 * Shows one level's saved best time, delivered box count and truckee rating, reading GameManager's
 * per-level arrays at index Level minus one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStats : MonoBehaviour {

    public Text Time;
    public Text Boxes;

    public GameObject OneTruckee;
    public GameObject TwoTruckee;
    public GameObject ThreeTruckee;
    public int Level;

	// Use this for initialization
	void Start () {
        Time.text = GameManager.instance.levelTimes[Level-1];
        Boxes.text = "Delivered: " + GameManager.instance.levelBoxes[Level - 1];
        // Determine which truckee to display on the list.
        if (GameManager.instance.levelTruckee[Level - 1] == 1) {
            SetTruckee(OneTruckee);           
        } else if (GameManager.instance.levelTruckee[Level - 1] == 2) {
            SetTruckee(TwoTruckee);
        } else if (GameManager.instance.levelTruckee[Level - 1] == 3) {
            SetTruckee(ThreeTruckee);
        }
	}

    /// <summary>
    /// Hides all three first so exactly one stays visible.
    /// </summary>
    void SetTruckee(GameObject truckee) {
        OneTruckee.SetActive(false);
        TwoTruckee.SetActive(false);
        ThreeTruckee.SetActive(false);

        truckee.SetActive(true);
    }
}
