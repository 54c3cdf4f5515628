/*
 * Ends a level when the player enters this trigger: it hides the gas display, plays the victory
 * sound, rates the run by elapsed time, unlocks further levels or difficulties through
 * GameManager, shows the victory menu and freezes time. Start must run first, because it caches
 * the level index and the audio source that the trigger handler uses. getTimeBonus turns the timer
 * into one, two or three stars from per-level thresholds. It raises the stored best rating if that
 * rating is lower, shows the matching star object and returns a bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndOfLevel : MonoBehaviour
{

    public GameObject Menu;
    public GameObject pausButton;
    public GameObject oneStarObj;
    public GameObject twoStarObj;
    public GameObject threeStarObj;
    /// <summary>
    /// These flags are reset on every call to getTimeBonus, and the branches are exclusive, so at
    /// most one is set per call.
    /// </summary>
    private bool oneStar;
    private bool twoStars;
    private bool threeStars;
    /// <summary>
    /// Holds LevelStats.Level minus one, which is used to index levelTruckee. It stays -1 until
    /// Start runs.
    /// </summary>
    private int levNum = -1;

    private AudioSource victorySound;

    /// <summary>
    /// Static, so it is shared by all instances and keeps the last bonus until the next level end
    /// overwrites it.
    /// </summary>
    public static int timeBonus = 0;


    void Start()
    {
        levNum = FindObjectOfType<LevelStats>().Level - 1;
        victorySound = GameObject.Find("Victory").GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {

        // Only an object tagged Player ends the level.
        if (col.gameObject.tag == "Player")
        {
            // Если касается игрок, то закачивает уровень
            // Отключает функцию движения бензина
            GameObject gasImage = GameObject.Find("Gas");
            
            // GameObject.Find returns only active objects, so after the first hide it finds
            // nothing. The null check keeps a repeated trigger from throwing.
            if (gasImage != null) 
            { 
                gasImage.SetActive(false);
            }
            victorySound.Play();
            // getTimeBonus also shows the star object and unlocks levels as side effects, besides
            // returning the bonus.
            timeBonus = getTimeBonus();
            GameManager.instance.reachEnd();
            // Открывает меню победы
            Menu.SetActive(true);
            // Останавливается игра
            Time.timeScale = 0;
            //конец уровня, фиксируем завершение уровня
            PlayerPrefs.SetInt("Finished", 1);
            //конец уровня, прячем кнопку паузы
            pausButton.SetActive(false);
        }
    }

    /// <summary>
    /// Removes only the Finished key; star ratings in GameManager are left as they are.
    /// </summary>
    public void ClearPrefs()
    {
        //отладка - обнулением
        PlayerPrefs.DeleteKey("Finished");
    }

    public int getTimeBonus()
    {
        threeStars = false;
        twoStars = false;
        oneStar = false;
        // Total elapsed seconds, e.g. 1 min 5 s gives 65.
        float time = Timer.Min * 60f + Timer.Sec;
        string level = LevelLoader.curLevel;
        int difficulty = LevelLoader.dif;

        // In each level branch, time below the first threshold gives three stars and time in the
        // next band gives two. Anything later gives one. For example, Level 1 finished in 35 s
        // gives two stars.
        if (level == "Level 1")
        {
            if (time < 30f)
            {
                threeStars = true;
            }
            else if (time >= 30f && time < 40f)
            {
                twoStars = true;
            }
            else if (time >= 40f)
            {
                oneStar = true;
            }
            // On difficulty 0 the next level opens at difficulty 0, and any difficulty below 3
            // opens this level one step harder. Finishing Level 1 on difficulty 0 unlocks (2,0)
            // and (1,1); on difficulty 2 it unlocks only (1,3).
            if (difficulty == 0)
            {
                GameManager.instance.unlockLevel(2, 0);
            }
            if (difficulty < 3)
            {
                GameManager.instance.unlockLevel(1, difficulty + 1);
            }
        }
        else if (level == "Level 2") 
        {
            if (time < 45f)
            {
                threeStars = true;
            }
            else if (time >= 45f && time < 55f)
            {
                twoStars = true;
            }
            else if (time >= 55f)
            {
                oneStar = true;
            }
            if (difficulty == 0)
            {
                GameManager.instance.unlockLevel(3, 0);
            }
            if (difficulty < 3)
            {
                GameManager.instance.unlockLevel(2, difficulty + 1);
            }
        }
        else if(level == "Level 3")
        {
            if (time < 35f)
            {
                threeStars = true;
            }
            else if (time >= 35f && time < 45f)
            {
                twoStars = true;
            }
            else if (time >= 45f)
            {
                oneStar = true;
            }
            if (difficulty == 0)
            {
                GameManager.instance.unlockLevel(4, 0);
            }
            if (difficulty < 3)
            {
                GameManager.instance.unlockLevel(3, difficulty + 1);
            }
        }
        else if (level == "Level 4")
        {
            if (time < 50f)
            {
                threeStars = true;
            }
            else if (time >= 50f && time < 60f)
            {
                twoStars = true;
            }
            else if (time >= 60f)
            {
                oneStar = true;
            }
            if (difficulty == 0)
            {
                GameManager.instance.unlockLevel(5, 0);
            }
            if (difficulty < 3)
            {
                GameManager.instance.unlockLevel(4, difficulty + 1);
            }
        }
        else if (level == "Level 5")
        {
            if (time < 45f)
            {
                threeStars = true;
            }
            else if (time >= 45f && time < 55f)
            {
                twoStars = true;
            }
            else if (time >= 55f)
            {
                oneStar = true;
            }
            if (difficulty == 0)
            {
                GameManager.instance.unlockLevel(6, 0);
            }
            if (difficulty < 3)
            {
                GameManager.instance.unlockLevel(5, difficulty + 1);
            }
        }
        else if (level == "Level 6")
        {
            if (time < 55f)
            {
                threeStars = true;
            }
            else if (time >= 55f && time < 65f)
            {
                twoStars = true;
            }
            else if (time >= 65f)
            {
                oneStar = true;
            }
            if (difficulty == 0)
            {
                GameManager.instance.unlockLevel(7, 0);
            }
            if (difficulty < 3)
            {
                GameManager.instance.unlockLevel(6, difficulty + 1);
            }
        }
        else if (level == "Level 7")
        {
            if (time < 60f)
            {
                threeStars = true;
            }
            else if (time >= 60f && time < 70f)
            {
                twoStars = true;
            }
            else if (time >= 70f)
            {
                oneStar = true;
            }
            if (difficulty == 0)
            {
                GameManager.instance.unlockLevel(8, 0);
            }
            if (difficulty < 3)
            {
                GameManager.instance.unlockLevel(7, difficulty + 1);
            }
        }
        else if (level == "Level 8")
        {
            if (time < 85f)
            {
                threeStars = true;
            }
            else if (time >= 85f && time < 95f)
            {
                twoStars = true;
            }
            else if (time >= 95f)
            {
                oneStar = true;
            }
            if (difficulty == 0)
            {
                GameManager.instance.unlockLevel(9, 0);
            }
            if (difficulty < 3)
            {
                GameManager.instance.unlockLevel(8, difficulty + 1);
            }
        }
        else if (level == "Level 9")
        {
            // Level 9 has a 15-second two-star band instead of 10.
            if (time < 110f)
            {
                threeStars = true;
            }
            else if (time >= 110f && time < 125f)
            {
                twoStars = true;
            }
            else if (time >= 125f)
            {
                oneStar = true;
            }
            if (difficulty == 0)
            {
                GameManager.instance.unlockLevel(10, 0);
            }
            if (difficulty < 3)
            {
                GameManager.instance.unlockLevel(9, difficulty + 1);
            }
        }
        else if (level == "Level 10")
        {
            // Level 10 also has a 15-second band, and it has no next level to unlock.
            if (time < 85f)
            {
                threeStars = true;
            }
            else if (time >= 85f && time < 100f)
            {
                twoStars = true;
            }
            else if (time >= 100f)
            {
                oneStar = true;
            }
            if (difficulty < 3)
            {
                GameManager.instance.unlockLevel(10, difficulty + 1);
            }
        }


        // The stored rating only ever rises: if levelTruckee already holds 3 and this run earns 1,
        // it stays 3.
        if (oneStar == true)
        {
            oneStarObj.SetActive(true);
            if (GameManager.instance.levelTruckee[levNum] < 1)
                GameManager.instance.levelTruckee[levNum] = 1;

            // One star earns no time bonus.
            return 0;
        }
        if (twoStars == true)
        {
            twoStarObj.SetActive(true);
            if (GameManager.instance.levelTruckee[levNum] < 2)
                GameManager.instance.levelTruckee[levNum] = 2;

            // Two stars earn a bonus of 10.
            return 10;
        }
        if (threeStars == true)
        {
            threeStarObj.SetActive(true);
            if (GameManager.instance.levelTruckee[levNum] < 3)
                GameManager.instance.levelTruckee[levNum] = 3;

            // Three stars earn a bonus of 20.
            return 20;
        }
        // This is reached only when curLevel matches none of the named levels. In that case no
        // star is shown, nothing is unlocked and the stored rating is unchanged.
        return 23;
    }
}
