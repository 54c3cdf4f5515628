/*
 * Counts elapsed time into static minutes and seconds and writes them to a child Text each frame.
 * Other scripts add penalties through addTime and read the values back.
 */
using UnityEngine;
using UnityEngine.UI;
public class Timer : MonoBehaviour
{
	/// <summary>
	/// Min and Sec are static, so addTime and every Timer instance share a single clock.
	/// </summary>
	public static float Min; 
	public static float Sec; 
	private Text timerText;
	private string timeDisplay;
	

	void Start()
	{
		Min = 0;
		Sec = 0;
		timerText = GetComponentInChildren<Text>();
	}
	void Update()
	{
		Sec += Time.deltaTime;
		// Seconds roll over at 59.9 so the "00.0" format never shows 60.0; a penalty's time past 60
		// is kept.
		if(Sec >= 59.9f)
		{
			Sec = Mathf.Max(Sec - 60, 0);
			Min++;
		}
		// After 99 minutes the display stops changing, so getTimeText returns the last text shown.
		if (timerText != null && Min <= 99)
        {
			timeDisplay = "Time: " + Min + ":" + Sec.ToString("00.0");
			timerText.text = timeDisplay;
        }
	}

	public static void addTime()
	{
		Sec += 10;
	}

	public string getTimeText()
    {
		return timerText.text;
    }

	public float getSec()
    {
		return Sec;
    }
	public float getMin()
	{
		return Min;
	}
		
}
