/*
 * Moves a level from box loading into driving. startLoadingBoxes makes every ClickAndDrag box
 * draggable and shows the truck's loading sprite. BeginDrivingPhase tells GameManager and the
 * camera that driving started, counts the boxes, and makes the truck and boxes physics-driven. It
 * also removes the drag components. A short coroutine then puts back the normal truck sprite,
 * destroys the CheatPrevent objects and stops tape use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhaseManager : MonoBehaviour {

    private ClickAndDrag[] boxes;
    private GameObject[] cheatPreventers;
    private TruckController truck;

    public static int initialBoxes;

    public void BeginDrivingPhase() {
        GameManager.instance.startDriving();
        // Static count of boxes at the start of driving.
        initialBoxes = GameObject.FindGameObjectsWithTag("Box").Length;
        boxes = FindObjectsOfType<ClickAndDrag>();
        cheatPreventers = GameObject.FindGameObjectsWithTag("CheatPrevent");


        truck = FindObjectOfType<TruckController>();
        // Switching to Dynamic lets physics move the truck from now on.
        truck.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GameObject.Find("TruckFacade").GetComponent<SpriteRenderer>().sortingLayerName = "Default";
        truck.gameObject.layer = LayerMask.NameToLayer("Player");
        // Each box falls under gravity 1.1 and is drawn on the Default sorting layer; only the
        // ClickAndDrag component is destroyed, so the box itself stays.
        foreach (ClickAndDrag box in boxes) {
            Rigidbody2D rb = box.gameObject.GetComponent<Rigidbody2D>();
            if (rb != null) {
                rb.bodyType = RigidbodyType2D.Dynamic;
                rb.gravityScale = 1.1f;
            }
            

            if(box.gameObject.GetComponent<SpriteRenderer>() != null)
            {
                box.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
            }
            Destroy(box);
        }

        // Runs after the boxes are already dynamic.
        StartCoroutine(DelayedDrivingPhaseResponse());
    }


    public void startLoadingBoxes() {
        boxes = FindObjectsOfType<ClickAndDrag>();
        foreach(ClickAndDrag box in boxes) {
            box.setDraggable();
        }
        TruckController.truck.GetComponent<SpriteRenderer>().sprite = TruckController.truck.loadingSprite;
    }

    IEnumerator DelayedDrivingPhaseResponse() {

        TruckController.truck.GetComponent<SpriteRenderer>().sprite = TruckController.truck.normalSprite;
        // The CheatPrevent objects are destroyed and taping is turned off 0.05 seconds of scaled
        // time after the swap to the normal sprite.
        yield return new WaitForSeconds(0.05f);
        foreach (GameObject cp in cheatPreventers) {
            Destroy(cp.gameObject);
        }

        Tape[] tapes = FindObjectsOfType<Tape>();
        foreach (Tape tape in tapes) {
            if (tape != null) {
                tape.canTape = false;
            }
        }
    }

}
