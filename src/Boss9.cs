/*
 * Stages a boss with parts after index 0 hidden at first and parts 1 to 5 shown after 8 seconds.
 * The first of parts 1 and 2 to die brings in 6 and 7. Part 6 reveals 8, whose death reveals 10,
 * and part 7 reveals 9, whose death reveals 11.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Boss9 : Boss
{
    public override void Start()
    {
        base.Start();
        IsShoot = false;

        for (int i = 1; i < MainParts.Count; i++)
        {
            MainParts[i].gameObject.SetActive(false);
            MainParts[i].transform.localScale = Vector2.zero;
        }

        // The IsDead check on the partner keeps 6 and 7 from being revealed a second time when the
        // other part of the pair dies.
        MainParts[1].DeadCallBack = delegate
        {
            if (!MainParts[2].IsDead)
            {
                AppearMainPart(6);
                AppearMainPart(7);
            }
        };
        MainParts[2].DeadCallBack = delegate
        {
            if (!MainParts[1].IsDead)
            {
                AppearMainPart(6);
                AppearMainPart(7);
            }
        };
        MainParts[6].DeadCallBack = delegate
        {
            AppearMainPart(8);
        };
        MainParts[7].DeadCallBack = delegate
        {
            AppearMainPart(9);
        };
        MainParts[8].DeadCallBack = delegate
        {
            AppearMainPart(10);
        };
        MainParts[9].DeadCallBack = delegate
        {
            AppearMainPart(11);
        };
        StartCoroutine(AppearMainPart());
    }
    IEnumerator AppearMainPart()
    {
        yield return new WaitForSeconds(8);
        IsShoot = true;
        for (int i = 0; i < 5; i++)
        {
            AppearMainPart(1 + i);
        }
    }
}
