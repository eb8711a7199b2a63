/*
 * Sets this object's Light to intensity 5, dims it each frame by an amount scaled by the signed
 * square of that value, and destroys the object at zero, about 1.1 seconds later.
 */
using UnityEngine;

public class lightScriptLong : MonoBehaviour
{	bool Impact;
	public float Sqr;
	void Start () 
	{
        Impact = true;
		gameObject.GetComponent<Light>().intensity = 5;
		Sqr = gameObject.GetComponent<Light>().intensity*
			  gameObject.GetComponent<Light>().intensity* 
			 (gameObject.GetComponent<Light>().intensity<0?-1:1);  
		
	}

	void Update ()
	{
		if (Impact) {
			// 3600 × deltaTime × 25 × 0.00005 = 4.5 intensity a second; at 60 fps each frame removes
			// 60 × 25 × 0.00005 = 0.075.
			gameObject.GetComponent<Light>().intensity -= 3600 * Time.deltaTime * Sqr * 0.00005f;
			if (gameObject.GetComponent<Light>().intensity <= 0) {	
				Destroy (gameObject);
			}
		}
    }
}
