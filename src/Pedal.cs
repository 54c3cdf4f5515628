/*
 * A UI pedal that works as gas or brake depending on the gas flag. Pressing swaps in altImg and
 * turns the matching input on in TruckController.truck; releasing restores the sprite and turns it
 * off. Start needs TruckController.truck and an object named Brake to exist.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class Pedal : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public bool gas = true;
    public Sprite altImg;

    private Sprite originalImg;
    private Image image;

    private Rigidbody2D _rigidbody;
    private AudioSource brakeSound;
	void Start () {
        image = GetComponent<Image>();
        originalImg = image.sprite;
        _rigidbody = TruckController.truck.GetComponent<Rigidbody2D>();
        brakeSound = GameObject.Find("Brake").GetComponent<AudioSource>();
    }


    public void OnPointerDown(PointerEventData eventData) {
        image.sprite = altImg;

        if (gas) {
            TruckController.truck.setGas(true);

            // Plays the brake sound when gas is pressed while grounded and rolling backward fast:
            // with maxSpeed 20, any x velocity below -10.
            if (_rigidbody.velocity.x < -TruckController.truck.maxSpeed + 10 && TruckController.truck.grounded)
            {
                brakeSound.Play();
            }
        } else {
            TruckController.truck.setBreaks(true);

            // Braking while grounded and moving forward faster than maxSpeed minus 10 also plays
            // it.
            if (_rigidbody.velocity.x > TruckController.truck.maxSpeed - 10 && TruckController.truck.grounded)
            {
                brakeSound.Play();
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        image.sprite = originalImg;
        if(gas) {
            TruckController.truck.setGas(false);
        } else {
            TruckController.truck.setBreaks(false);
        }
    }
}
