/*
 * Stages a boss by hiding every part after index 0, showing parts 1 to 6 after 5 seconds and part
 * 7 one second later. DeadCallBack then chains the reveals: 7 reveals 8, 8 reveals 9, 9 reveals
 * 10, and 10 reveals 11 to 13 at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class Boss8 : Boss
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

        StartCoroutine(AppearMainPart());
        for (int i = 7; i < 10; i++)
        {
            // The per-iteration copy is needed because a for loop shares one i across iterations;
            // capturing i directly would make all three callbacks pass 11.
            int partIndex = i;
            MainParts[i].DeadCallBack = delegate
            {
                AppearMainPart(partIndex + 1);
            };
        }
        MainParts[10].DeadCallBack = delegate
        {
            AppearMainPart(11);
            AppearMainPart(12);
            AppearMainPart(13);
        };
    }
    IEnumerator AppearMainPart()
    {
        yield return new WaitForSeconds(5);
        IsShoot = true;
        for (int i = 0; i < 6; i++)
        {
            AppearMainPart(1 + i);
        }
        yield return new WaitForSeconds(1);
        AppearMainPart(7);
    }
}
