/*
 * Hides one panel, then shows the other.
 */
using UnityEngine;

public class SwitchPanel : MonoBehaviour
{
    public GameObject panelToActive;
    public GameObject panelToDiactive;

    public void SetPanelActive()
    {
        panelToDiactive.SetActive(false);
        panelToActive.SetActive(true);
    }
}
