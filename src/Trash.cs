/*
 * Passes the DestroyBox of any colliding object to the spawner's RemoveBox. Collisions with
 * objects that have no DestroyBox are ignored.
 */
using UnityEngine;

public class Trash : MonoBehaviour
{
    public BoxSpawn spawner;
    private void OnCollisionEnter2D(Collision2D col)
    {
        DestroyBox box = col.gameObject.GetComponent<DestroyBox>();
        if (box != null)
        {
            spawner.RemoveBox(box);
        }

    }
}
