using UnityEngine;

public class player_movement1 : MonoBehaviour
{

    Rigidbody2D r_body;
    Animator anim;

    public GameObject groundcheck;

    public float jump_force;
    public float move_force;
    public float max_speed;

    
    bool isGrounded = true;
    bool facing_right = true;
    bool jump, punch;

    // Use this for initialization
    void Start()
    {
        r_body = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    //use Fixed update as it provides a more accurate measurement on FPS
    void FixedUpdate()
    {
        float move = Input.GetAxis("Horizontal");

        //checks to see if the move is grounded or not, if the player is grounded, the jump animation cannot be activated!
        if (jump && isGrounded == true)
        {
            r_body.AddForce(new Vector2(0, jump_force));
            anim.SetBool("Jump", true);
        }
        else { anim.SetBool("Jump", false); }
        //If the player decides to punch
        if (punch)
        {
            anim.SetTrigger("Attack");
            // Firing zeroes both axes, so a jump or fall stops too.
            r_body.velocity = Vector2.zero;
        }
        jump = punch = false;
        //moving the player through x axis
        r_body.AddForce(new Vector2(move_force * move, 0));
        // Speed follows input size, not velocity, so a blast push leaves it at 0.
        anim.SetFloat("Speed", Mathf.Abs(move));

        //stops the player from going faster than its max speed
        if (r_body.velocity.x > max_speed)
        {
            // Only x is clamped to plus or minus max_speed; y stays free for jumps and falls.
            r_body.velocity = new Vector2(max_speed, r_body.velocity.y);

        }
        else if (r_body.velocity.x < max_speed * -1.0f)
        {
            r_body.velocity = new Vector2(max_speed * -1.0f, r_body.velocity.y);

        }

        //Determines which side the sprite is facing, returning true or false
        if (facing_right && move < 0)
        {
            Flip();
        }
        else if (!facing_right && move > 0)
        {
            Flip();
        }

        //Check whether the feet are on the floor
        RaycastHit2D hit = Physics2D.Linecast(transform.position, groundcheck.GetComponent<Transform>().position, 1 << LayerMask.NameToLayer("Platform"));
        // Ground is any Platform-layer collider on the line to groundcheck; the jump check above
        // uses the previous step's result.
        if (hit.collider != null)
        { isGrounded = true; }
        else { isGrounded = false; }
        Debug.Log(isGrounded);

    }


    //keeps a one-frame press for the next FixedUpdate
    void Update()
    {
        jump |= Input.GetButtonDown("Jump");
        punch |= Input.GetButtonDown("Fire1");
    }

    void Flip()
    {
        facing_right = !facing_right;
        Vector3 scale = transform.localScale;
        scale.x = scale.x * -1;
        transform.localScale = scale;
    }

}
