/*
 * Lets the mouse drag an object while time is running. A press records the offset between the grab
 * point and the object. Each drag frame turns the mouse position back into world space, adds that
 * offset, and moves the object so it does not jump to the cursor. If the parent has a draggable
 * ClickAndDrag, the child turns its own dragging off and moves the parent instead, so a grabbed
 * child carries its whole group.
 */
using UnityEngine;

public class ClickAndDrag : MonoBehaviour {

	private Vector3 screenPoint;
	private Vector3 offset;
	public bool isDraggable;

	void OnMouseDown()
    {

        //if time is stopped, boxes can't be dragged
        if(Time.timeScale == 0)
        {
            return;
        }

        if(transform.parent != null){
            ClickAndDrag cnd = transform.parent.GetComponent<ClickAndDrag>();

            if (cnd != null)
            {
                if (cnd.isDraggable)
                {
                    // Turning the child off here stops the later isDraggable block from also
                    // moving the child on its own.
                    isDraggable = false;
                    //resolve the screen position of the boxes
                    screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.parent.position);

                    // The screenPoint depth is reused so that ScreenToWorldPoint maps the mouse
                    // onto the same plane as the object being dragged.
                    offset = gameObject.transform.parent.position - 
                             Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
                }
            }
        }

        if (isDraggable)
        {
            //resolve the screen position of the boxes
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        }
    }


	void OnMouseDrag()
    {
        if (Time.timeScale == 0)
        {
            return;
        }

        if (transform.parent != null)
        {
            ClickAndDrag cnd = transform.parent.GetComponent<ClickAndDrag>();
            //make boxes draggable
            if (cnd != null)
            {
                if (cnd.isDraggable)
                {
                    isDraggable = false;
                    // screenPoint was set in OnMouseDown, so dragging relies on that press having
                    // run first.
                    Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

                    Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
                    transform.parent.position = curPosition;
                }
            }
        }

        if (isDraggable)
        {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            transform.position = curPosition;
        }

    }

	/// <summary>
	/// Flips the flag, so two calls bring it back to where it started.
	/// </summary>
	public void setDraggable(){
		isDraggable = !isDraggable;
	}
}
