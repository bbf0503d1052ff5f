using UnityEngine;

public class whatIsGround : MonoBehaviour {

	// Use this for initialization
	public static bool Grounded;
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {

	}
    //Checks to see if the player is grounded
	void OnCollisionEnter2D(Collision2D col){

		if (col.gameObject.tag == "surface") 
		{
			Grounded = true;
		}
	}
	void OnCollisionExit2D(Collision2D col)
	{
		// Leaving a surface clears the shared static flag.
		if (col.gameObject.tag == "surface") 
		{
		Grounded = false;
		}
	}
}
