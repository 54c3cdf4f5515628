/*
 * Slides a UI menu between two anchor transforms. In the default mode, SwapActive or ForceState
 * starts a timed linear move. Child Buttons stay disabled while the menu travels, and it snaps
 * into place within 5 units. On arrival off-screen it deactivates its GameObject, and on arrival
 * on-screen it re-enables its Buttons. With buttonOperated set, toggle or ForceState only picks a
 * target that Update eases toward, and with dontSnapAtStart set, Update moves nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuTweener : MonoBehaviour
{
    public Transform activePos;
    public Transform deactivePos;
    public float speed = 1;
    private float startTime;
    private float totDist;
    private bool onScreen;
    private bool active;

    public bool onlyOneMenu;
    public GameObject menuToActivate;
    public bool buttonOperated;
    public bool dontSnapAtStart;

    /// <summary>
    /// Each enable flips active, so a menu that starts inactive slides in on its first enable, and
    /// the snap makes that slide begin at deactivePos.
    /// </summary>
    private void OnEnable()
    {
        if (!buttonOperated)
        {
            SwapActive();
        }
        if (!dontSnapAtStart)
        {
            transform.position = deactivePos.position;
        }
    }

    public void SwapActive()
    {
        active = !active;
        startTime = Time.time;
        totDist = Vector3.Distance(activePos.position, deactivePos.position);
        onScreen = false;
        foreach(Button b in transform.GetComponentsInChildren<Button>())
        {
            b.interactable = false;
        }
    }

    /// <summary>
    /// Unlike SwapActive, this sets the direction outright, so repeated calls don't alternate.
    /// </summary>
    public void ForceState(bool state)
    {
        active = state;
        startTime = Time.time;
        totDist = Vector3.Distance(activePos.position, deactivePos.position);
        onScreen = false;
        foreach (Button b in transform.GetComponentsInChildren<Button>())
        {
            b.interactable = false;
        }
    }

    void Update()
    {
        if (dontSnapAtStart)
        {
            return;
        }
        if(!buttonOperated)
        {
            if (!active)
            {
                // The fraction grows with elapsed time: speed 500 and totDist 1000 give 0.5,
                // halfway, after one second, and Lerp clamps values past 1.
                float distCovered = (Time.time - startTime) * speed;
                float distPercentage = distCovered / totDist;
                transform.position = Vector3.Lerp(activePos.position, deactivePos.position, distPercentage);
                if (Vector3.Distance(transform.position, deactivePos.position) < 5)
                {
                    transform.position = deactivePos.position;
                    gameObject.SetActive(false);
                }
            }
            else
            {
                float distCovered = (Time.time - startTime) * speed;
                float distPercentage = distCovered / totDist;
                transform.position = Vector3.Lerp(deactivePos.position, activePos.position, distPercentage);
                // onScreen stops this arrival block from running again on every later frame.
                if (Vector3.Distance(transform.position, activePos.position) < 5 && !onScreen)
                {
                    transform.position = activePos.position;
                    onScreen = true;
                    foreach (Button b in transform.GetComponentsInChildren<Button>())
                    {
                        foreach (MenuTweener t in FindObjectsOfType<MenuTweener>())//Deactivate all other menus if onlyOneMenu is set
                        {
                            if (t != this && onlyOneMenu)
                            {
                                t.gameObject.SetActive(false);
                            }
                        }
                        b.interactable = true;
                    }
                }
            }
        }
        else
        {
            if(active)
            {
                // Each frame covers a fixed share of the remaining gap, so the menu eases out and
                // nears the target without snapping; speed 5 at 60 fps covers about 8% per frame.
                transform.position = Vector3.Lerp(transform.position, activePos.position, speed * Time.deltaTime);
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, deactivePos.position, speed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Only flips the target, with no timer reset and no change to the Buttons.
    /// </summary>
    public void toggle()
    {
        active = !active;
    }
}
