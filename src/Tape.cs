/*
 * Joins this object to every Box-tagged body it touches by adding a FixedJoint2D for each one.
 * Collision enter and stay both go through CollisionAll. So a box that is already touching while
 * canTape is false still gets joined once canTape turns true, as long as the contact lasts.
 */
using UnityEngine;

public class Tape : MonoBehaviour
{
   
    public bool canTape = true;
    private void CollisionAll(Collision2D other)
    {
        if (other.gameObject.tag == "Box")
        {
            if (canTape)
            {
                // Every FixedJoint2D is checked, so each touching box is joined once.
                FixedJoint2D conn = System.Array.Find(GetComponents<FixedJoint2D>(), j => j.connectedBody == other.gameObject.GetComponent<Rigidbody2D>());
                if (conn == null)
                {
                    FixedJoint2D add = gameObject.AddComponent<FixedJoint2D>();
                    add.connectedBody = other.gameObject.GetComponent<Rigidbody2D>();
                }
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        CollisionAll(other);
    }
    private void OnCollisionStay2D(Collision2D other)
    {
        CollisionAll(other);
    }
}
