using UnityEngine;

public class DirectMoving : MonoBehaviour
{
    public float speed;

    // Update is called once per frame
    void Update()
    {
        // Translate defaults to local space, so this follows the object's own up axis.
        transform.Translate(Vector3.up * speed * Time.deltaTime);
    }
}
