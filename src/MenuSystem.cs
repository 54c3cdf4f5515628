/*
 * Handles pausing: the pause key toggles the Menu canvas together with Time.timeScale, unless
 * PlayerPrefs marks the level finished. PauseAndUnpause toggles time for a UI button and mutes or
 * restores the Gas audio to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSystem : MonoBehaviour
{
    public GameObject Menu;
    private AudioSource gasNoise;

    public KeyCode PauseButton = KeyCode.Escape;

    // Use this for initialization
    void Start()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Time.timeScale = 1;
        // Clearing the flag that LoseGame sets lets the pause key work again in a newly loaded
        // scene.
        PlayerPrefs.DeleteKey("Finished");
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetInt("Finished") != 1)
        {
            CheckPause();
        }
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void PauseAndUnpause()
    {
        GameObject gasSound = GameObject.Find("Gas");

        if(gasSound != null)
        {
            // Kept in a field, so a volume change can still reach a source found on an earlier
            // call.
            gasNoise = GameObject.Find("Gas").GetComponent<AudioSource>();
        }

        // Only the exact values 1 and 0 toggle; any other timeScale is left unchanged.
        if (Time.timeScale == 1)
        {
            Time.timeScale = 0;

            if(gasNoise != null)
            {
                gasNoise.volume = 0;
            }
        }
        else if (Time.timeScale == 0)
        {
            Time.timeScale = 1;

            if(gasNoise != null)
            {
                // Unpausing restores the engine volume to 0.15.
                gasNoise.volume = 0.15f;
            }
        }
    }

    public void CheckPause()
    {
                if (Input.GetKeyDown(PauseButton) )
        {
            // Turn on Menu canvas
            if (Menu != null && Time.timeScale == 1)
            {
                Menu.SetActive(true);
                Time.timeScale = 0;
            }
            // Turn off menu canvas
            else if (Menu != null && Time.timeScale == 0)
            {
                Menu.SetActive(false);
                Time.timeScale = 1;
            }
        }
    }
}
