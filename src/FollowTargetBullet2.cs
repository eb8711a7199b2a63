/*
 * Homing bullet that moves along its up axis and steers toward Target only from a random 0.15 to
 * 0.3 s until TimeFollow, and only while the target's collider is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class FollowTargetBullet2 : Bullet
{
    [HideInInspector]
    public IngameObject Target;
    private Vector3 _dir = Vector3.zero;

    private float _timeTracking;
    private float _rotateSpeed = 20;
    public float TimeFollow = 1.4f;

    public FollowTargetBullet2() : base()
    {
    }
    public override void SetInfo(MainPart weaponParrent)
    {
        base.SetInfo(weaponParrent);
        _timeTracking = Random.Range(0.15f, 0.3f);
    }
    public override void Update()
    {
        base.Update();

        
        if (Target && Target.Collider2D && Target.Collider2D.enabled && TimeLife >= _timeTracking && TimeLife < TimeFollow)
        {
            _dir = Target.transform.position - transform.position;
            transform.position += transform.up.normalized * BulletSpeed * Time.deltaTime;

            float angle = Utilss.AngleBetweenVectors(_dir.normalized, Vector2.up);

            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, angle), _rotateSpeed * Time.deltaTime);
        }
        else
        {
            // Outside that window it keeps its last heading, so after TimeFollow it flies straight
            // even if the target moves.
            transform.position += transform.up.normalized * BulletSpeed * Time.deltaTime;
        }
        
    }
}
