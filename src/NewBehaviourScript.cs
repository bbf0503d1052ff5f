using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {


	// Use this for initialization
	void Start () {
        // Removes this object 0.8 seconds after it starts.
        Destroy(gameObject, 0.8f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
       
}
