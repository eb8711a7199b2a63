/*
 * Boss that hides its parts after the first, reveals parts 3 and 4 after two seconds and parts 1
 * and 2 half a second later, and brings in parts 5 and 6 one second after both 3 and 4 have died.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniBoss2 : Boss
{
    public override void Start()
    {
        base.Start();
        for (int i = 1; i < MainParts.Count; i++)
        {
            MainParts[i].gameObject.SetActive(false);
            MainParts[i].transform.localScale = Vector2.zero;
        }

        StartCoroutine(AppearMainPart());

        // Each callback checks the other part, so whichever of the two dies last triggers the
        // reveal.
        MainParts[3].DeadCallBack = () =>
        {
            if (MainParts[4].IsDead)
            {
                StartCoroutine(AppearOtherPart());
            }
        };
        
        MainParts[4].DeadCallBack = () =>
        {
            if (MainParts[3].IsDead)
            {
                StartCoroutine(AppearOtherPart());
            }
        };
    }

    IEnumerator AppearMainPart()
    {
        yield return new WaitForSeconds(2);

        AppearMainPart(3);
        AppearMainPart(4);
        
        yield return new WaitForSeconds(0.5f);
        
        AppearMainPart(1);
        AppearMainPart(2);
    }

    IEnumerator AppearOtherPart()
    {
        yield return new WaitForSeconds(1);
       
        AppearMainPart(5);
        AppearMainPart(6);
    }
}
