using UnityEngine;

public class TruckRumble : MonoBehaviour
{
    public Vector3 RumbleSpeed;
    public float RumbleThreshold;
    float initialHeight;
    // Start is called before the first frame update
    void Start()
    {
        initialHeight = gameObject.transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        // Stops rumbling while the game is paused at time scale zero.
        if (Time.timeScale == 0)
        {
            return;
        }
        // Reverses direction once the object moves more than RumbleThreshold from its start
        // height.
        if (gameObject.transform.position.y > initialHeight + RumbleThreshold || gameObject.transform.position.y < initialHeight - RumbleThreshold)
        {
            RumbleSpeed *= -1;
        }
        gameObject.transform.Translate(RumbleSpeed);
    }
}
