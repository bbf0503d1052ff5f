using UnityEngine;

public class gotoLevel : MonoBehaviour
{

    public int level;
    // Use this for initialization
    void Start()
    {
        // Switches to build index level as soon as this starts.
        Application.LoadLevel(level);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
