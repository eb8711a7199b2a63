using UnityEngine;

/// <summary>
/// The path of a wave: its child transforms are the path points, in order.
/// </summary>
public class WaveLine : MonoBehaviour
{
    public bool IsBoss;

    public bool RotationByPath;

    public bool Loop;
}
