using UnityEngine;

/// <summary>
/// Joins this object to any box it touches with a FixedJoint2D, while canTape is true.
/// </summary>
public class Tape : MonoBehaviour
{
   
    public bool canTape = true;
    private void CollisionAll(Collision2D other)
    {
        if (other.gameObject.tag == "Box")
        {
            if (canTape)
            {
                FixedJoint2D conn = GetComponent<FixedJoint2D>();
                // Only the first FixedJoint2D is checked, so touching a second box adds another
                // joint each contact frame.
                if (conn == null || conn.connectedBody != other.gameObject.GetComponent<Rigidbody2D>())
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
    /// <summary>
    /// Stay is handled too, so a box already in contact when taping starts still gets joined.
    /// </summary>
    private void OnCollisionStay2D(Collision2D other)
    {
        CollisionAll(other);
    }
}
