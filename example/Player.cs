using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's hands and the physics step: clicks on buttons, mouse drags, pedal touches, and
/// the truck moved by its tires, with the contacts the engine would send.
/// </summary>
public static class Player {

    static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    /// <summary>Clicks an active, interactable button that no lock covers; false if it can't be clicked.</summary>
    public static bool Click(string path) {
        GameObject button = GameObject.Find(path);
        if (button == null || !button.GetComponent<Button>().interactable) {
            return false;
        }
        Transform cover = button.transform.Find("Lock");
        if (cover != null && cover.gameObject.activeSelf) {
            return false;
        }
        Scenes.handlers[path]();
        return true;
    }

    /// <summary>Presses the mouse on an object and drags it to a world point over some frames.</summary>
    public static void Drag(GameObject target, Vector3 to, int steps = 10) {
        Vector3 from = Camera.main.WorldToScreenPoint(target.transform.position);
        Host.MousePosition = from;
        target.SendMessage("OnMouseDown");
        for (int i = 1; i <= steps; i++) {
            Host.Frame();
            Host.MousePosition = Vector3.Lerp(from, Camera.main.WorldToScreenPoint(to), i / (float)steps);
            target.SendMessage("OnMouseDrag");
        }
    }

    /// <summary>A finger put on or lifted from a pedal.</summary>
    public static void Touch(string pedal, bool down) {
        GameObject g = GameObject.Find("AllMenus/MenuCanvas/" + pedal);
        if (down) {
            g.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData());
        } else {
            g.GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData());
        }
    }

    /// <summary>
    /// Runs frames as the physics would: a dynamic truck rolls on its tires, carrying the boxes on
    /// it, and whatever meets the road's colliders is told so, on both sides: a collision with the
    /// ground or a Lose object, a trigger for the rest.
    /// </summary>
    public static void Drive(int frames) {
        for (int i = 0; i < frames; i++) {
            Host.Frame();
            TruckController truck = TruckController.truck;
            Rigidbody2D body = truck.GetComponent<Rigidbody2D>();
            if (body.bodyType == RigidbodyType2D.Dynamic) {
                // Tires of radius 0.5 turning at angularVelocity degrees a second.
                body.velocity = new Vector2(-truck.tires[0].GetComponent<Rigidbody2D>().angularVelocity * (float)Math.PI / 360, 0);
                Vector3 move = new Vector3(body.velocity.x * Time.deltaTime, 0);
                float x = truck.transform.position.x;
                foreach (GameObject box in GameObject.FindGameObjectsWithTag("Box")) {
                    if (Mathf.Abs(box.transform.position.x - x) < 2 && box.transform.position.y > truck.transform.position.y) {
                        box.transform.Translate(move);
                    }
                }
                truck.transform.Translate(move);
            }
            Contacts(truck.gameObject);
            Contacts(GameObject.Find("Bird"));
        }
    }

    static void Contacts(GameObject mover) {
        BoxCollider2D mine = mover.GetComponent<BoxCollider2D>();
        foreach (BoxCollider2D other in UnityEngine.Object.FindObjectsOfType<BoxCollider2D>()) {
            if (other.transform.parent == null || other.transform.parent.name != "Road" && other.name != "WaitArea") {
                continue;
            }
            if (!other.enabled || !Overlap(mine, other)) {
                touching.Remove((mine, other));
            } else if (!touching.Add((mine, other))) {
                continue;
            } else if (other.gameObject.CompareTag("Lose") || other.gameObject.CompareTag("Ground")) {
                Host.Collide(other.gameObject, mover);
                Host.Collide(mover, other.gameObject);
            } else {
                Host.Trigger(other.gameObject, mine);
                Host.Trigger(mover, other);
            }
        }
    }

    static bool Overlap(BoxCollider2D a, BoxCollider2D b) {
        Vector3 d = a.transform.position - b.transform.position;
        return Mathf.Abs(d.x) * 2 < a.size.x + b.size.x && Mathf.Abs(d.y) * 2 < a.size.y + b.size.y;
    }
}
