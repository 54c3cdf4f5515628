/*
 * Reports whether a short ray cast 0.51 units below this tire's centre hits any collider within
 * 0.01 units. TruckController polls this every physics step.
 */
using UnityEngine;

public class Tire : MonoBehaviour
{

    public Vector3 transformOffset = Vector2.zero;

    public bool isGrounded()
    {
        Debug.DrawRay(transform.position + Vector3.down * 0.51f, Vector2.down * 0.01f, Color.red);
        RaycastHit2D rayCastHit = Physics2D.Raycast(transform.position + Vector3.down * 0.51f, Vector2.down, 0.01f);

        if (rayCastHit)
        {
            return true;
        }
        return false;
    }
}
