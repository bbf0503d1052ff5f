using UnityEngine;

/// <summary>
/// Resets the level if the player falls off
/// </summary>
public class characterDeath : MonoBehaviour
{

    void Start()
    {
        // Use this for initialization
    }

    /// <summary>
    /// Called when 2d collider enters the trigger
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.gameObject.tag == "killzone")
        {

            // Reloading the current build index restarts the level from its initial state.
            Application.LoadLevel(Application.loadedLevel);
            Debug.Log("works!");

        }
    }
    void Update()
    {
        // Fire3 restarts the level with the same reload as the kill zone.
        if (Input.GetButtonDown("Fire3"))
        {
            Application.LoadLevel(Application.loadedLevel);
        }

    }
}
