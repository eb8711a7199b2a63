/*
 * Each frame, draws a two-point line from LaserStart to LaserHit and stretches and scrolls its
 * texture so the beam appears to flow.
 */
using UnityEngine;

public class LaserRenderer : MonoBehaviour
{
    public LineRenderer LineRenderer;
    public GameObject LaserHit;
    public GameObject LaserStart;

    public float LaserSize = 0.3f;

    public GameObject EffectHit;

    private float _textureScrollSpeed = 6;
    private float _textureLengthScale = 3;

    private float _specialTime;
    void Start()
    {
        LineRenderer.widthMultiplier = LaserSize;
    }
    void OnEnable()
    {
        LineRenderer.positionCount = 0;
    }
    private void Update()
    {
        LineRenderer.positionCount = 2;
        LineRenderer.SetPosition(0, LaserStart.transform.position);
        LineRenderer.SetPosition(1, LaserHit.transform.position);
        LineRenderer.enabled = true;

        float distance = Vector3.Distance(LineRenderer.GetPosition(0), LineRenderer.GetPosition(1));
        // The texture repeats once every 3 world units, so a 6-unit beam gets scale (2, 1).
        // Because this writes sharedMaterial, every renderer sharing the material changes too.
        LineRenderer.sharedMaterial.mainTextureScale = new Vector2(distance / _textureLengthScale, 1);
        LineRenderer.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * _textureScrollSpeed, 0);
    }

}
