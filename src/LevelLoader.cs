/*
 * Records the active scene name in the static curLevel and loads the scene named in LevelToLoad.
 * The difficulty methods write the choice to PersistentData.instance and also store it as the
 * number dif, from 0 for Easy to 3 for Custom, following the enum order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    /// <summary>
    /// Left empty, LoadLevel does nothing.
    /// </summary>
    public string LevelToLoad = string.Empty;
    public static string curLevel = null;

    // Use this for initialization
    void Start()
    {
        curLevel = SceneManager.GetActiveScene().name;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public enum Difficulty
    {
        Easy,
        Medium,
        Hard,
        Custom
    }

    public static int dif;

    public void DifficultyToEasy() {
        PersistentData.instance.SelectedDifficulty = Difficulty.Easy;
        dif = 0;

    }

    public void DifficultyToMedium() {
        PersistentData.instance.SelectedDifficulty = Difficulty.Medium;
        dif = 1;
    }

    public void DifficultyToHard() {
        PersistentData.instance.SelectedDifficulty = Difficulty.Hard;
        dif = 2;
    }

    public void DifficultyToCustom() {
        PersistentData.instance.SelectedDifficulty = Difficulty.Custom;
        dif = 3;
    }

    public void LoadLevel() {
        if (LevelToLoad == string.Empty) {
            return;
        }
            

        // curLevel is updated before the load starts, and the new scene's LevelLoader sets it
        // again in Start.
        curLevel = LevelToLoad;
        SceneManager.LoadScene( LevelToLoad, LoadSceneMode.Single );
    }
}
