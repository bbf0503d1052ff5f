using UnityEngine;

public class explode : MonoBehaviour {


    public float current_radius;

	public float explosion_delay = 1f;

	public float explosion_rate = 1f;
	public float explosion_max_size = 10f;

	public float explosion_speed = 1f;
    public float explosion_multi = 300f;

	public GameObject self;

	bool exploded = false;
    CircleCollider2D explosion_radius;
	// Use this for initialization
	void Start () {
        //grabs the circle collider 
        explosion_radius = this.gameObject.GetComponent<CircleCollider2D>();
	}

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Explodes the rocket projectile
    /// </summary>
	void FixedUpdate(){
		// Starting from 0 with rate 1 and max 10, the trigger reaches full size in ten physics
		// steps and then stays there.
		if (exploded) {
			if (current_radius < explosion_max_size) {
				current_radius += explosion_rate;
			} 
            explosion_radius.radius = current_radius;
		}
	}

    /// <summary>
    /// Checks to see if the collider has entered the explosion radius
    /// Checks whether the projectile has touched the surface area
    /// If the projectile detects a hit, begin to explode adding velocity to the player
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter2D(Collider2D col)
    {
        // After a surface is touched, every body the growing trigger reaches is pushed.
        if (col.tag == "surface") { exploded = true; }

            if (exploded)
            {
                if (col.gameObject.GetComponent<Rigidbody2D>() != null)
                {
                    Vector2 collider_position = col.gameObject.transform.position;
                    Vector2 rocket_position = this.gameObject.transform.position;
                    Vector2 direction = 140 * (collider_position - rocket_position);
                    // The push is always explosion_multi whatever the distance, because
                    // normalising cancels the 140 factor.
                    col.gameObject.GetComponent<Rigidbody2D>().AddForce(direction.normalized * explosion_multi);

                }
                // The short delay keeps the growing trigger alive for a few more physics steps.
                Destroy(this.gameObject, 0.1f);
            }
	}

}
