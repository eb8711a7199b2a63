/*
 * Absorbs damage for a Drone; once Shield drops to zero or below, the Drone is marked dead and its
 * OnDestroy runs.
 */
using UnityEngine;

public class BulletproofShield : IngameObject
{
    public float Shield = 0;
    public Drone Parent;


    public override void OnHit(float damage, bool isImpact = false)
    {
        base.OnHit(damage, isImpact);

        if (IsDead)
            return;
        Shield -= damage;
        if (Shield <= 0)
        {
            Parent.IsDead = true;
            Parent.OnDestroy();
        }
    }
}
