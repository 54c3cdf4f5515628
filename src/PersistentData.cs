/*
 * Holds the selected difficulty in a single object kept across scene loads. The first instance
 * becomes PersistentData.instance and later copies destroy their GameObject. Every frame it finds
 * the Difficulties object and shows only the child matching SelectedDifficulty; LevelLoader's
 * difficulty methods change that choice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PersistentData : MonoBehaviour {

    public static PersistentData instance;

    public LevelLoader.Difficulty SelectedDifficulty;
    [HideInInspector]
    public eTruckPick validTruck;
    [HideInInspector]
    public bool facebooked;
    // Use this for initialization
    void Start () {
        // The first instance wins; a later one removes its whole GameObject.
        if (instance == null)
        {
            instance = this;
        } else {
            Destroy(this.gameObject);

        }

        DontDestroyOnLoad(this);
	}

    public void ActivateDifficulty()
    {
        GameObject myDifficulties = GameObject.Find("Difficulties");

        if(myDifficulties == null)
        {
            return;
        }
        
        // Relies on child order 0 Easy, 1 Medium, 2 Hard, 3 Custom, and on at least four children.
        GameObject Easy = myDifficulties.transform.GetChild(0).gameObject;
        GameObject Medium = myDifficulties.transform.GetChild(1).gameObject;
        GameObject Hard = myDifficulties.transform.GetChild(2).gameObject;
        GameObject Custom = myDifficulties.transform.GetChild(3).gameObject;

        if (SelectedDifficulty == LevelLoader.Difficulty.Easy)
        {
            Easy.SetActive(true);
            Medium.SetActive(false);
            Hard.SetActive(false);
            Custom.SetActive(false);
        }
        else if (SelectedDifficulty == LevelLoader.Difficulty.Medium)
        {
            Medium.SetActive(true);
            Easy.SetActive(false);
            Hard.SetActive(false);
            Custom.SetActive(false);
        }
        else if (SelectedDifficulty == LevelLoader.Difficulty.Hard)
        {
            Hard.SetActive(true);
            Easy.SetActive(false);
            Medium.SetActive(false);
            Custom.SetActive(false);
        } else
        {
            Hard.SetActive(false);
            Easy.SetActive(false);
            Medium.SetActive(false);
            Custom.SetActive(true);
        }

    }
	
    /// <summary>
    /// Runs the lookup every frame, so the shown child follows difficulty changes made anywhere.
    /// </summary>
    void Update()
    {

        ActivateDifficulty();

    }
}
