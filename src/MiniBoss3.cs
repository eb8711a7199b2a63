/*
 * Boss that keeps the colliders of parts 1 to 3 off and stops shooting for two seconds after
 * Start, then turns both back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniBoss3 : Boss {

    public override void Start()
    {
        base.Start();
        MainParts[2].Collider2D.enabled = false;
        MainParts[3].Collider2D.enabled = false;
        MainParts[1].Collider2D.enabled = false;
        IsShoot = false;

        StartCoroutine(AppearMainPart());

    }

    IEnumerator AppearMainPart()
    {
        yield return new WaitForSeconds(2);
        
        IsShoot = true;

        MainParts[2].Collider2D.enabled = true;

        MainParts[3].Collider2D.enabled = true;

        MainParts[1].Collider2D.enabled = true;
    }
}
