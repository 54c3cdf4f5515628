using UnityEngine;

/// <summary>
/// Breaks a box with an explosion and optional sound when it hits the ground, a Lose object or
/// another box's CheatPrevent trigger.
/// </summary>
public class DestroyBox : MonoBehaviour {

	public GameObject explosion;

    //stores different textures for boxes
    public Sprite tapeSprite;
    public Sprite strapSprite;
    public Sprite bothSprite;

    public bool silentBreak;

    AudioSource breakSound;
    public int score = 10;

	// Use this for initialization
	void Start () {
		breakSound = GameObject.Find("BreakBox").GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update () {}
	
	public void BreakBox(){
		GameObject exp = Instantiate (explosion);

        if (!silentBreak)
        {
            breakSound.Play();
        }

		exp.transform.position = gameObject.transform.position;
		Destroy (exp, 5);
		Destroy (gameObject);
	}

	public void OnCollisionEnter2D(Collision2D col){
		// Boxes still carrying ClickAndDrag are exempt from breaking on Ground.
		if ((col.gameObject.tag == "Ground") && (GetComponent<ClickAndDrag>() == null))
        {
			BreakBox ();
		} 
		if (col.gameObject.tag == "Lose") {
			BreakBox();
		}
	}

	/// <summary>
	/// The Stay handlers repeat the Enter checks so a box already touching breaks once the
	/// ClickAndDrag condition holds.
	/// </summary>
	public void OnCollisionStay2D(Collision2D col){

		if ((col.gameObject.tag == "Ground") && (GetComponent<ClickAndDrag>() == null))
        {
			BreakBox ();
		} 
		if (col.gameObject.tag == "Lose") {
			BreakBox();
		}
	}

	public void OnTriggerEnter2D(Collider2D col){

		// makes sure that box doesn't break immediately when the box on top is breaking
		if (col.name == "CheatPrevent" && (GetComponent<ClickAndDrag>() == null))
        {
			// Ignores its own trigger and those of siblings under the same parent.
			if (col.transform.parent != transform && col.transform.parent != transform.parent) {
				BreakBox();
			}
		} 
	}
	
	public void OnTriggerStay2D(Collider2D col){

		// makes sure that box doesn't break immediately when the box on top is breaking
		if (col.name == "CheatPrevent" && (GetComponent<ClickAndDrag>() == null))
        {
			if (col.transform.parent != transform && col.transform.parent != transform.parent) {
				BreakBox();
			}
		} 
	}
}
