/*
 * Sets this object's Light to intensity 7, dims it each frame by an amount scaled by the signed
 * square of that value, and destroys the object at zero, about 0.4 seconds later.
 */
using UnityEngine;

public class lightScript : MonoBehaviour
{
    bool Impact;
    public float Sqr;
    void Start()
    {
        Impact = true;
        gameObject.GetComponent<Light>().intensity = 7;
        // Signed square: 7 gives 49; a negative intensity would give a negative Sqr.
        Sqr = gameObject.GetComponent<Light>().intensity*
              gameObject.GetComponent<Light>().intensity* 
             (gameObject.GetComponent<Light>().intensity<0?-1:1);  

    }

    void Update()
    {
        if (Impact)
        {
            // The drop is 3600 × deltaTime × Sqr × 0.0001, about 17.6 a second; at 60 fps each frame
            // removes 60 × 49 × 0.0001 ≈ 0.29.
            gameObject.GetComponent<Light>().intensity -= 3600 * Time.deltaTime * Sqr * 0.0001f;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
