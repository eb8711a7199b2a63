/*
 * Homing bullet that always moves along its own up axis and steers only by rotating: for a random
 * 0 to 0.15 s after SetInfo it goes straight, then it turns toward Target while the target's
 * collider is enabled, and otherwise keeps straight if IsDirection is set or turns toward the
 * world point (0, 10, 0).
 */
using DG.Tweening;
using UnityEngine;

public class FollowTargetBullet : Bullet
{
    [HideInInspector]
    public IngameObject Target;
    private Vector3 _dir = Vector3.zero;

    private float _timeTracking;
    private float _rotateSpeed = 20;
    public bool IsDirection = false;


    public FollowTargetBullet() : base()
    {
    }
    public override void SetInfo(MainPart weaponParrent)
    {
        base.SetInfo(weaponParrent);
        _timeTracking = Random.Range(0f, 0.15f);
    }
    public override void Update()
    {
        base.Update();

        if (TimeLife >= _timeTracking)
        {
            if (Target && Target.Collider2D && Target.Collider2D.enabled)
            {
                _dir = Target.transform.position - transform.position;
                // Moves before turning, so each frame's step follows the heading left by the
                // previous frame.
                transform.position += transform.up.normalized * BulletSpeed * Time.deltaTime;

                float angle = Utilss.AngleBetweenVectors(_dir.normalized, Vector2.up);

                // Slerp covers 20 × deltaTime of the remaining turn, e.g. 0.4 at 0.02 s frames;
                // frames of 0.05 s or longer snap straight to the target angle.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, angle), _rotateSpeed * Time.deltaTime);
            }
            else if(IsDirection)
            {
                transform.position += transform.up.normalized * BulletSpeed * Time.deltaTime;
            }    
            else
            {
                _dir = new Vector3(0, 10, 0) - transform.position;
                transform.position += transform.up.normalized * BulletSpeed * Time.deltaTime;

                float angle = Utilss.AngleBetweenVectors(_dir.normalized, Vector2.up);

                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, angle), _rotateSpeed * Time.deltaTime);
            }
        }
        else
        {
            transform.position += transform.up.normalized * BulletSpeed * Time.deltaTime;
        }

        
    }
}
