/*
 * Moves three background layers horizontally, opposite to the player fighter's x position. The far
 * layer moves least: land by x/20, Cloud1 by x/15, Cloud2 by x/10. Each layer eases toward its
 * target.
 */
using UnityEngine;

public class ParallaxBackground : MonoBehaviour
{
    MainFighter _mainFighter;

    public Transform Land;
    public Transform Cloud1;
    public Transform Cloud2;

    Vector2 _screenSize;

    public Color BorderColor;

    float _smooth = 0.3f;

    // Use this for initialization
    void Start()
    {
        // Looked up only once. If no MainFighter exists at Start, Update leaves every layer in
        // place.
        _mainFighter = FindObjectOfType<MainFighter>();
        _screenSize = new Vector2(Camera.main.orthographicSize, (float)Screen.height / (float)Screen.width * Camera.main.orthographicSize);
    }

    // Update is called once per frame
    void Update()
    {
        if (_mainFighter)
        {
            if (Land)
            {
                // Lerp with 0.3 closes 30% of the gap each frame, so the easing speed depends on
                // frame rate. For example, fighter x = 4 gives a land target of -0.2, and the land
                // layer moves from 0 to -0.06 on the first frame.
                Land.position = new Vector3(Mathf.Lerp(Land.position.x, Clamp(-_mainFighter.transform.position.x / 20)
                    , _smooth), Land.position.y, Land.position.z);
            }
            if (Cloud1)
            {
                Cloud1.position = new Vector3(Mathf.Lerp(Cloud1.position.x, Clamp(-_mainFighter.transform.position.x / 15)
                    , _smooth), Cloud1.position.y, Cloud1.position.z);
            }
            if (Cloud2)
            {
                Cloud2.position = new Vector3(Mathf.Lerp(Cloud2.position.x, Clamp(-_mainFighter.transform.position.x / 10)
                    , _smooth), Cloud2.position.y, Cloud2.position.z);
            }
        }
    }

    /// <summary>
    /// Returns its input unchanged, so the targets are not bounded.
    /// </summary>
    float Clamp(float x)
    {
        return x;
    }
}
