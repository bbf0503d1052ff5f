using UnityEngine;

public class Player_Shoot : MonoBehaviour {

    Vector3 mouse_pos;
    Transform target;
    Vector3 object_pos;
    float angle;
    public GameObject projectile;
    GameObject projectile_dupe;
    Renderer dupe_render;
    public GameObject rocketspawn;
    Vector3 rocket_spawn;
    Rigidbody2D r_body;
	bool fired;

    // Use this for initialization
    void Start () {
	target = GetComponent<Transform> ();
	r_body = GetComponent<Rigidbody2D> ();
}
	
	// Update is called once per frame
	void Update () {
//This grabs location of the mouse
	mouse_pos = Input.mousePosition;
	mouse_pos.z = 5.23f; //camera space and world space for z are the same (distance from camera to projected plane)
	object_pos = Camera.main.WorldToScreenPoint (target.position);
	mouse_pos.x = mouse_pos.x - object_pos.x;
	mouse_pos.y = mouse_pos.y - object_pos.y;
		// Pointer angle around the player in degrees, from screen offsets; an offset of (10, 10)
		// gives 45.
		angle = Mathf.Atan2 (mouse_pos.y, mouse_pos.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler (new Vector3 (0, 0, angle));
  
		// fired blocks another shot until Fire_Delay clears it 0.33 seconds later, about three
		// rockets a second at most.
		if (Input.GetButtonDown("Fire1") && fired == false)
		{
            rocket_spawn = rocketspawn.transform.position;
        GameObject rocket = Instantiate(projectile, rocket_spawn, Quaternion.Euler(new Vector3(0, 0, angle))) as GameObject;
			rocket.GetComponent<Rocket>().ShootDirection(mouse_pos);

			fired = true;
			Debug.Log (fired);
			this.Invoke ("Fire_Delay", 0.33f);
		}
	}

	void Fire_Delay()
	{
		fired = false;
	}	

}
