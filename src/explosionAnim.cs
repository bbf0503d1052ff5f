using UnityEngine;

public class explosionAnim : MonoBehaviour {

	public GameObject explosion;
    bool hascollided;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// Instantiate the particle explosion
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter2D(Collider2D col)
    {
        // hascollided allows only one explosion per object, even when several surfaces are
        // touched.
        if (col.tag == "surface" && hascollided == false)
        {
			Instantiate(explosion, this.gameObject.transform.position, this.gameObject.transform.rotation);
            hascollided = true;
        }
    }
}
