/*
 * Shows the finish time and the bonus taken from EndOfLevel, then stores that time as the level's
 * record when it beats the saved one. The level index comes from the digits in the scene name. The
 * comparison reads the minutes and seconds from Timer.
 */
using UnityEngine;
using UnityEngine.UI;
public class TimeBonus : MonoBehaviour
{

    public Text timeBonus;
    public static int bonusScore;
    // Use this for initialization
    void Start()
    {
        timeBonus = GetComponent<Text>();
        bonusScore = EndOfLevel.timeBonus;
        Timer clock = UnityEngine.Object.FindObjectOfType<Timer>();
        timeBonus.text = clock.getTimeText() + "   Bonus: " + bonusScore;
        string compareString = Application.loadedLevelName;
        string numbersOnly = string.Empty;
        foreach (char c in compareString)
        {
            if (char.IsDigit(c))
            {
                numbersOnly += c;
            }
        }
        // All digits in the scene name are joined, so "Level3" gives "3" and index 2, and
        // "Level12" gives index 11.
        int level = int.Parse(numbersOnly) - 1;
        string[] compareTime = GameManager.instance.levelTimes[level].Split(':');

        // Checking the placeholder first matters because || stops there, so its "--" parts are
        // never parsed. For a saved "Time: 1:23.4", the split gives " 1" and "23.4", so a run of
        // 1:20.0 wins on seconds.
        if (GameManager.instance.levelTimes[level] == "Time: --:--:-" || clock.getMin() < float.Parse(compareTime[1]) || (clock.getMin() == float.Parse(compareTime[1]) && clock.getSec() < float.Parse(compareTime[2])))
        {
            GameManager.instance.levelTimes[level] = clock.getTimeText();
            GameManager.instance.Save();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
