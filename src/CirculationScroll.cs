/*
 * Scrolls its object left at 20 units per second and jumps it back to x = 1503 once it passes x =
 * -565, looping it endlessly.
 */
using UnityEngine;

public class CirculationScroll : MonoBehaviour 
{

    private float speed = -20f;

	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (transform.localPosition.x < -565) 
        {
            transform.localPosition = new Vector3(1503, transform.localPosition.y, transform.localPosition.z);
        }
        transform.localPosition += new Vector3(Time.deltaTime * speed, 0, 0);
	}
}
