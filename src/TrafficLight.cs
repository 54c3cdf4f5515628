/*
 * Penalizes the player truck for driving through this light. On the first contact it adds time to
 * the clock, deducts 5 coins, saves, plays a sound and shows a ticket for DisplayTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrafficLight : MonoBehaviour
{
    public GameObject TicketUI;
    public float DisplayTime = 1.0f;

    private bool penalized = false;
    private AudioSource ranSound;

    // Start is called before the first frame update
    void Start()
    {
        TicketUI = GameObject.Find("TrafficLightUI");
        ranSound = GameObject.Find("RanLight").GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.tag == "Player" && !penalized)
        {
            // The flag and the disabled collider together ensure the penalty is applied only once
            // per light.
            penalized = true;
            GetComponent<Collider2D>().enabled = false;
            // addTime adds 10 seconds to the shared Timer seconds.
            Timer.addTime();
            GameManager.instance.deductCoins(5);
            GameManager.instance.Save();
            ranSound.Play();
            StartCoroutine(DisplayTicket());
        }

    }

    /// <summary>
    /// The image and text are enabled one by one as well as the root, because they may start
    /// disabled. Afterwards only the root is hidden.
    /// </summary>
    IEnumerator DisplayTicket()
    {
        TicketUI.SetActive(true);
        TicketUI.GetComponent<Image>().enabled = true;
        TicketUI.transform.GetChild(0).GetComponent<Text>().enabled = true;

        yield return new WaitForSeconds(DisplayTime);

        TicketUI.SetActive(false);
    }

}
