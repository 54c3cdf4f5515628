/*
 * Drives the player truck. Button state from setGas and setBreaks becomes wheel torque in
 * FixedUpdate, and device tilt spins the body. Each frame it also sets GameManager's warning for a
 * traffic light just off-screen to the right. Contact with a Lose object ends the game, and box
 * triggers break boxes that are not being dragged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Rigidbody2D))]
public class TruckController : MonoBehaviour
{
    /// <summary>
    /// TruckPicker replaces this static reference when it swaps in a different truck.
    /// </summary>
    public static TruckController truck;

    private Rigidbody2D _rigidbody;
    public GameObject[] tires;

    public float truckSpeed = 100.0f;
    public float truckReverse = 50.0f;
    public float maxSpeed = 20.0f;

    private bool gas;
    private bool breaks;

    public bool grounded;
    private float airTiltFactor = 100.0f;
    private float rotateImpulse;

    private GameObject traffLightWarn;

    private bool overrideAD;
    public Text androidDebug;

    private AudioSource truckHorn;

    public Sprite loadingSprite;
    [HideInInspector]
    public Sprite normalSprite;

    // Use this for initialization
    void Awake()
    {
        truck = this;
        _rigidbody = GetComponent<Rigidbody2D>();
        traffLightWarn = GameObject.FindGameObjectWithTag("TraffLightWarn");
        // The horn is optional; if it is missing, clicking the truck plays nothing.
        if (GameObject.Find("TruckHorn") != null)
        {
            truckHorn = GameObject.Find("TruckHorn").GetComponent<AudioSource>();
        }
        // The starting sprite is kept so that code switching to loadingSprite can switch back.
        normalSprite = GetComponent<SpriteRenderer>().sprite;
    }

    private void OnMouseDown()
    {
        if (truckHorn != null)
            truckHorn.Play();
    }

    // Update is called once per frame
    void Update()
    {

        if (androidDebug)
            androidDebug.text = "" + Input.acceleration.ToString() + " " + grounded + " " + rotateImpulse;
        rotateImpulse = Input.acceleration.x;
        // Casts a circle of radius 30 rightward for 20 units on the TrafficLight layer only. The
        // warning is on only while the hit light is past the right screen edge.
        RaycastHit2D ray = Physics2D.CircleCast(transform.position, 30, Vector2.right, 20, 1 << LayerMask.NameToLayer("TrafficLight"));
        if (ray.collider)
        {
            if (Camera.main.WorldToScreenPoint(ray.transform.position).x > Screen.width)
            {
                GameManager.instance.setWarning(true);
            }
            else
            {
                GameManager.instance.setWarning(false);
            }
        }
        else
            GameManager.instance.setWarning(false);

        // Tilt below 0.1 is a dead zone. A tilt of 0.3 sets the angular velocity to -30, turning
        // the truck clockwise while driving.
        if (Mathf.Abs(rotateImpulse) > 0.1f && GameManager.instance.drivingPhase)
        {
            _rigidbody.angularVelocity = airTiltFactor * -rotateImpulse;
        }
    }

    void FixedUpdate()
    {
        // The truck counts as grounded if any single tire is grounded.
        grounded = false;
        for (int i = 0; i < tires.Length; i++)
        {
            if (tires[i].GetComponent<Tire>().isGrounded())
            {
                grounded = true;
            }
        }
        // Gas takes priority over brakes. Torque is added only while the horizontal speed is under
        // maxSpeed in that direction.
        if (gas && _rigidbody.velocity.x < maxSpeed)
        {
            for (int i = 0; i < tires.Length; i++)
            {
                tires[i].GetComponent<Rigidbody2D>().AddTorque(-truckSpeed);
            }
        }
        else if (breaks && _rigidbody.velocity.x > -maxSpeed)
        {
            for (int i = 0; i < tires.Length; i++)
            {
                tires[i].GetComponent<Rigidbody2D>().AddTorque(truckReverse);
                
            }
        }
        else
        {
            // With no input, the wheel spin halves each step, for example 100 to 50 to 25, which
            // slows the truck.
            for (int i = 0; i < tires.Length; i++)
            {
                tires[i].GetComponent<Rigidbody2D>().angularVelocity *= 0.5f;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Lose"))
        {
            GameManager.instance.LoseGame();
        }
    }

    public void setGas(bool g)
    {
        gas = g;
    }

    public void setBreaks(bool b)
    {
        breaks = b;
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        // Only boxes without a ClickAndDrag component break. The inner check skips colliders that
        // are the truck's own parent or its siblings.
        if (col.transform.parent.tag == "Box" && col.transform.parent.transform.GetComponent<ClickAndDrag>() == null)
        {
            DestroyBox box = col.GetComponentInParent<DestroyBox>();
            if (col.transform != transform.parent && col.transform.parent != transform.parent)
                box.BreakBox();
        }

    }

    /// <summary>
    /// Repeating the check while in contact means a box that stays inside the trigger after
    /// ClickAndDrag is removed still breaks.
    /// </summary>
    public void OnTriggerStay2D(Collider2D col)
    {
        if (col.transform.parent.tag == "Box" && col.transform.parent.transform.GetComponent<ClickAndDrag>() == null)
        {
            DestroyBox box = col.GetComponentInParent<DestroyBox>();
            if (col.transform != transform.parent && col.transform.parent != transform.parent)
                box.BreakBox();
        }

    }
}
