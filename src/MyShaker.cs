/*
 * Shakes a transform around the local position it had at Start: each Shake call starts a coroutine
 * that adds a random X/Y offset every frame, and Update keeps easing the position back toward the
 * start.
 */
using UnityEngine;

using System.Collections;

public class MyShaker : MonoBehaviour
{
    private Vector3 _startPosition;
    public float ReturnToNormalSpeed = 8f;

    void Awake()
    {
    }

    void Start()
    {
        _startPosition = transform.localPosition;
    }

    /// <summary>
    /// Yields once per frame until the summed frame times pass the duration; force is multiplied by
    /// damper each frame, so force 1 with damper 0.98 gives offsets up to 0.98 on the second frame.
    /// </summary>
    IEnumerator _shake(float force, float duration, float damper)
    {
        float time = 0;
        while (time <= duration)
        {
            Vector3 randomOffset = new Vector3(Random.Range(-force, force), Random.Range(-force, force), 0);
            transform.localPosition += randomOffset;
            force *= damper;
            time += Time.deltaTime;
            yield return this;
        }
    }

    public void Shake(float force, float duration, float damper)
    {
        StartCoroutine(_shake(force, duration, damper));
    }

    public void Shake(Parameters parameters)
    {
        Shake(parameters.Force, parameters.Duration, parameters.Damper);
    }

    void Update()
    {
        // Moves a fraction of the remaining distance each frame, which lets the position settle
        // once the shaking ends; shakes running together add their offsets.
        transform.localPosition = Vector3.Lerp(transform.localPosition, _startPosition, Time.deltaTime * ReturnToNormalSpeed);
    }

    [System.Serializable]
    public class Parameters
    {
        public float Force = 1f;
        public float Duration = 0.5f;
        public float Damper = .98f;
    }
}
