using UnityEngine;

public class lightScriptLong : MonoBehaviour
{	bool Impact;
	public float Sqr;
	void Start () 
	{
        Impact = true;
		gameObject.GetComponent<Light>().intensity = 5;
		// 5 gives Sqr 25.
		Sqr = gameObject.GetComponent<Light>().intensity*
			  gameObject.GetComponent<Light>().intensity* 
			 (gameObject.GetComponent<Light>().intensity<0?-1:1);  
		
	}

	void Update ()
	{
		if (Impact) {
			// At 60 fps each frame removes 60 × 25 × 0.00005 = 0.075 intensity.
			gameObject.GetComponent<Light>().intensity -= 1 / Time.deltaTime * Sqr * 0.00005f;
			if (gameObject.GetComponent<Light>().intensity <= 0) {	
				Destroy (gameObject);
			}
		}
    }
}
