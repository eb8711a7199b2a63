/*
 * Sizes the CircleCollider2D on this object: Awake caches it and InitMagnetRange sets its radius,
 * so Awake must run first.
 */
using UnityEngine;

public class Magnet : MonoBehaviour
{
    public CircleCollider2D MagnetCollider;

    void Awake()
    {
        MagnetCollider = GetComponent<CircleCollider2D>();   
    }

    void Update()
    {
        
    }

    public void InitMagnetRange(float range)
    {
        MagnetCollider.radius = range;
    }
}
