using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Spawns boxes at spawnLocation up to a tag-count limit, shows the count on screen and gives each
/// new box its own sorting layer.
/// </summary>
public class BoxSpawn : MonoBehaviour {

    //stores boxes that should be spawned
    GameObject boxToSpawn;

    public Transform spawnLocation;
    public Text boxesInLevel;
    private int boxCount;

    List<SpriteRenderer> SpawnedBoxes = new List<SpriteRenderer>();

    // Use this for initialization
    void Start () {
        boxCount = 0;
        boxesInLevel.text = "Boxes: 0/10";
	}

    //sets the box to spawn
    public void SetBox(GameObject box)
    {
        boxToSpawn = box;
    }

    public void SpawnBox()
    {
        //cannot spawn boxes in excess of 10
        if (GameObject.FindGameObjectsWithTag("Box").Length <= 10)
        {

            //instantiate box and explosion
            GameObject newBox = Instantiate(boxToSpawn);

            newBox.GetComponent<ClickAndDrag>().isDraggable = true;

            GameObject newExplosion = Instantiate(newBox.GetComponent<DestroyBox>().explosion);

            //set positions and parents
            newBox.transform.position = spawnLocation.position;
            // Parenting under spawnLocation keeps the new box attached to that transform until it
            // is moved elsewhere.
            newBox.transform.parent = spawnLocation.transform;

            newExplosion.transform.position = spawnLocation.position;

            //destroy explosion after 5 seconds
            Destroy(newExplosion, 5);

            //update box count in screen
            //"-1" to neglect GroundLeft
            boxCount = GameObject.FindGameObjectsWithTag("Box").Length - 1;
            boxesInLevel.text = "Boxes: " + boxCount + "/10";


            //set sorting layers
            SpriteRenderer sp = newBox.GetComponent<SpriteRenderer>();

            // Boxes that broke by themselves are dropped first, so they take no layer number.
            SpawnedBoxes.RemoveAll(s => s == null);
            SpawnedBoxes.Add(sp);
            // Sorting layers are named "1", "2", ... by spawn order, so later boxes draw on top;
            // those layer names must exist in the project.
            sp.sortingLayerName = SpawnedBoxes.Count.ToString();

        }
    }


    public void RemoveBox(DestroyBox box)
    {
        //"-2" to neglect GroundLeft "-1" because box is still present
        boxCount = GameObject.FindGameObjectsWithTag("Box").Length - 2;
        boxesInLevel.text = "Boxes: " + boxCount + "/10";

        SpriteRenderer sprite = box.gameObject.GetComponent<SpriteRenderer>();

        SpawnedBoxes.Remove(sprite);
        SpawnedBoxes.RemoveAll(s => s == null);

        //reorder sprites
        int count = 1;

        // Renumbering from 1 keeps layer names contiguous after a removal, e.g. removing the
        // second of three boxes turns "3" into "2". Boxes that broke by themselves are dropped too.
        foreach (SpriteRenderer sr in SpawnedBoxes)
        {
            sr.sortingLayerName = count.ToString();
            count++;
        }

        // Breaking comes last because the count above assumes the box is still tagged and present.
        box.BreakBox();

    }

}
