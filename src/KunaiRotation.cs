/*
 * Spins the object each frame by per-axis rates in degrees per second, independent of frame rate.
 */
using UnityEngine;

public class KunaiRotation : MonoBehaviour
{
    public float xSpeed;
    public float ySpeed;
    public float zSpeed;
    // Use this for initialization
    void Start()
    {

    }


    void Update()
    {
        transform.Rotate(xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, zSpeed * Time.deltaTime);
    }
}
