/*
 * Loops a background vertically while other code moves it down. Once it falls below -verticalSize,
 * it jumps up by twice verticalSize. With verticalSize 10, a piece at y -10.5 moves to 9.5.
 */
using UnityEngine;

public class RepeatingBackground : MonoBehaviour { 
    [Tooltip("vertical size of the sprite in the world space. Attach box collider2D to get the exact size")]
    public float verticalSize;


    void Update()
    {
        if (transform.position.y < -verticalSize)
        {
            RepositionBackground();
        }
    }

    void RepositionBackground()
    {
        Vector2 distance = new Vector2(0, verticalSize * 2f);
        transform.position = (Vector2)transform.position + distance;
    }
}
