/*
 * Enemy that spins its first main part about the z axis by SpeedRotate degrees per second.
 */
using UnityEngine;

public class Sphere : Enemy 
{
    public float SpeedRotate = 10;

    void Update()
    {
        MainParts[0].transform.Rotate(Vector3.forward * SpeedRotate * Time.deltaTime);
    }
}
