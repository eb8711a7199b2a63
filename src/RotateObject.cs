using UnityEngine;

public class RotateObject : MonoBehaviour
{

    public float Speed;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spins about local z at Speed degrees per second.
        transform.Rotate(Vector3.forward * Speed * Time.deltaTime);
    }
}
