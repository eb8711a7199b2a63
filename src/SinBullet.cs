/*
 * Weaves by steering toward a point at y -10 whose x flips between -8 and 8 every 0.5 s, while
 * always moving along its current up axis.
 */
using DG.Tweening;
using UnityEngine;

public class SinBullet : Bullet
{
    private float _timeSinceFlip = 0;
    private Vector3 _target = new Vector3(-8f, -10, 0);
    private float _rotateSpeed = 6f;

    public SinBullet() : base()
    {
    }
    public override void Update()
    {
        base.Update();

        _timeSinceFlip += Time.deltaTime;
        if (_timeSinceFlip > 0.5f)
        {
            _timeSinceFlip = 0;
            _target = new Vector3(-_target.x, _target.y, _target.z);
        }

        transform.position += transform.up.normalized * BulletSpeed * Time.deltaTime;

        float angle = Utilss.AngleBetweenVectors((_target - transform.position).normalized, Vector2.up);

        // Each frame covers 6 × deltaTime of the remaining turn toward that point.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, angle), _rotateSpeed * Time.deltaTime);

    }
}
