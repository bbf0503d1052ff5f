using UnityEngine;

/// <summary>
/// Represents the next level
/// Transitions to the next level
/// </summary>
public class Next_Level_script : MonoBehaviour
{
    /// <summary>
    /// Called right at the start of the scene
    /// </summary>
    void Start()
    {

    }

    /// <summary>
    /// Called every frame
    /// </summary>
    void Update()
    {

    }

    /// <summary>
    /// Called when a collider2D enters the trigger
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter2D(Collider2D col)
    {
        // Only colliders tagged nextlevel count, and the tag match is case-sensitive.
        if (col.gameObject.tag == "nextlevel")
        {
            // Assumes the next level is the next scene in build order.
            Application.LoadLevel(Application.loadedLevel + 1);
            Debug.Log("hello");
        }
    }
}
