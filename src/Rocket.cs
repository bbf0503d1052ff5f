/*
 * Pushes a spawned projectile once along a given direction through its 2D rigidbody, while each
 * physics step refreshes cached mouse position, rigidbody, speed and transform fields.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{

    Rigidbody2D r_body;
    float rocket_velocity;
    Transform transform;
    Vector2 direction;
    Vector3 mouse_pos;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {

        mouse_pos = Input.mousePosition;
        r_body = GetComponent<Rigidbody2D>();
        rocket_velocity = 1000.0f;
        transform = GetComponent<Transform>();
    }
    public void ShootDirection(Vector3 dir)
    {
        
        
            Debug.Log(dir);
            // Normalizing happens before z is dropped, so direction (3,4,0) gives force
            // (900,1200).
            GetComponent<Rigidbody2D>().AddForce(dir.normalized * 1500f);
        
    }
}
