using UnityEngine;

/// <summary>
/// Follows the player, zooms in while loading and feeds camera movement to parallax layers.
/// </summary>
public class CameraController : MonoBehaviour
{

	public GameObject player;			//player
	private Vector3 lastFrame;			//worked out postion of the camera last frame
	public Vector3 smallOffset = Vector3.zero;

	private GameObject[] parallaxListeners;

	private bool zoom;
	private float smallSize = 5;
	private float defaultSize;
	private float zoomOutTime = 1;
	private float timeSinceZoom;

	void Start ()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		lastFrame = transform.position;

		parallaxListeners = GameObject.FindGameObjectsWithTag("Parallax");
		defaultSize = Camera.main.orthographicSize; //initialize to original zoom
	}

	void Update() {
		//check if player exists
		if(!player) {
			player = GameObject.FindGameObjectWithTag("Player");
		}

		// Keeps the camera's own z so the orthographic view stays in front of the scene.
		Vector3 worldHit = new Vector3(player.transform.position.x, player.transform.position.y, transform.position.z);

		if (zoom) { //zoom the camera in, centering the ground
			// Lerp with 3 * deltaTime eases toward the target at a frame-rate-scaled rate and
			// never lands exactly, which is why the zoom-out branch keeps running.
			Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, smallSize, 3 * Time.deltaTime);
			transform.position = Vector3.Lerp(transform.position, worldHit + smallOffset, 3 * Time.deltaTime);
		} else if (Camera.main.orthographicSize != defaultSize) { //if still modified, return the zoom to normal
			Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, defaultSize, 3 * Time.deltaTime);
			// timeSinceZoom is never reset here, so the 1-second eased follow applies only to the
			// first zoom-out.
			if (timeSinceZoom < zoomOutTime) { //wait for animations to end...
				timeSinceZoom += Time.deltaTime;
				transform.position = Vector3.Lerp(transform.position, worldHit, 15 * Time.deltaTime);
			} else {
				transform.position = worldHit;
			}
		} else { //zoom isn't modified and we're done zooming, camera is locked on player
			transform.position = worldHit;
		}

		//work out the change in position between the current frame and the last frame
		Vector3 difference = lastFrame - transform.position;

		//cycle through all objects listening for camera movement
		foreach (GameObject g in parallaxListeners){
			//send the position change to the parallax script
			g.GetComponent<Parallax>().cameraMoved(difference.x, -difference.y);
		}

		// Stored after the parallax update so the next frame's difference is one frame's movement.
		lastFrame = transform.position;
	}

	public void startDriving() {
		zoom = false;
	}

	public void startLoading() {
		zoom = true;
	}
}
