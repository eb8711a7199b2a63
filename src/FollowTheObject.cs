/*
 * Moves the object toward Target each frame, covering the fraction Smooth of the remaining gap, or
 * snapping onto it when Smooth is negative.
 */
using UnityEngine;

public class FollowTheObject : MonoBehaviour
{
    public Transform Target;
    public float Smooth = 0.5f;

    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        if (Smooth >= 0)
        {
            if (Target != null)
            {
                // Lerping as Vector2 sets z to 0.
                transform.position = Vector2.Lerp(transform.position, Target.transform.position, Smooth);
            }
        }
        else
        {
            if (Target != null)
            {
                transform.position = Target.transform.position;
            }
        }
    }
}
