using UnityEngine;

/// <summary>
/// Flips the player
/// </summary>
public class Player_Flip : MonoBehaviour
{
    /// <summary>
    /// If the sprite is facing right or not, default to facing right
    /// </summary>
    bool facing_right = true;

    // Use this for initialization
    /// <summary>
    /// Called at the start of the scene
    /// </summary>
    void Start()
    {

    }

    // Update is called once per frame
    /// <summary>
    /// Called every frame
    /// </summary>
    void Update()
    {
        //Determines which side the sprite is facing, returning true or false
        float move = Input.GetAxis("Horizontal");
        // Flips only when input points away from the facing, and zero input never flips.
        if (facing_right && move < 0)
        {
            Flip();
        }
        else if (!facing_right && move > 0)
        {
            Flip();
        }
    }

    /// <summary>
    /// Flips the player game
    /// </summary>
    void Flip()
    {
        facing_right = !facing_right;
        Vector3 scale = transform.localScale;
        // Negating x mirrors the sprite and its children; y and z keep their values.
        scale.x = scale.x * -1;
        transform.localScale = scale;
    }
}
