using UnityEngine;

/// <summary>
/// The play camera: the world size of the view, and a shake handed on to its MyShaker (on this
/// object or a child).
/// </summary>
public class CameraController : MonoBehaviour
{
    private MyShaker _shaker;

    public float Height
    {
        get { return Camera.main.orthographicSize * 2; }
    }

    public float Width
    {
        get { return Height * Camera.main.aspect; }
    }

    void Awake()
    {
        _shaker = GetComponentInChildren<MyShaker>();
    }

    /// <summary>
    /// Shakes with the given force, for MyShaker's usual duration and damping.
    /// </summary>
    public void Shake(float force)
    {
        _shaker.Shake(new MyShaker.Parameters { Force = force });
    }
}
