using UnityEngine;

public class WaitArea : MonoBehaviour
{
    float currentTime;
    bool waiting;
    public float timeToWait = 2.0f;
    public Sprite GreenLight;

    /// <summary>
    /// Any collider entering starts the wait, with no tag check.
    /// </summary>
    void OnTriggerEnter2D()
    {
        waiting = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (waiting == true)
        {
            currentTime += Time.deltaTime;
        }
        // Once waiting has gone past timeToWait, the parent light's collider turns off and it
        // shows green; currentTime is never reset.
        if (currentTime > timeToWait)
        {
            transform.parent.GetComponent<BoxCollider2D>().enabled = false;
            transform.parent.GetComponent<SpriteRenderer>().sprite = GreenLight;
            waiting = false;
        }
    }
}
