/*
 * Runs a staged boss fight. Every part after index 0 starts hidden and shrunk to zero, and
 * DeadCallBack handlers on parts 1 to 8 reveal later parts as earlier ones fall. Parts 1 to 4
 * appear after 3 seconds. Whichever of 3 and 4 dies while the other lives brings in 5 and 6, and
 * the same rule on 5 and 6 brings in 7 and 8. When parts 1 to 8 are all dead, AppearTop separates
 * the top from the body and reveals parts 9 and 10, so MainParts needs at least 11 entries.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
public class Boss7 : Boss
{
    public GameObject GoBody;
    public GameObject GoTop;
    public Spine.Unity.SkeletonAnimation SkeletonAnimationTop;

    public override void Start()
    {
        base.Start();
        // Shooting stays off until the first parts appear in AppearMainPart.
        IsShoot = false;
        for (int i = 1; i < MainParts.Count; i++)
        {
            MainParts[i].gameObject.SetActive(false);
            MainParts[i].transform.localScale = Vector2.zero;
        }

        StartCoroutine(AppearMainPart());
        // Checking the partner's IsDead lets only the first death of the pair start the next
        // stage. When the second one dies, the first already reads dead, so 5 and 6 are not
        // revealed twice.
        MainParts[3].DeadCallBack = delegate
        {
            if (!MainParts[4].IsDead)
            {
                StartCoroutine(AppearOtherPart2());
            }
            if (AllMainPartDead())
            {
                StartCoroutine(AppearTop());
            }
        };
        MainParts[4].DeadCallBack = delegate
        {
            if (!MainParts[3].IsDead)
            {
                StartCoroutine(AppearOtherPart2());
            }
            if (AllMainPartDead())
            {
                StartCoroutine(AppearTop());
            }
        };
        MainParts[5].DeadCallBack = delegate
        {
            if (!MainParts[6].IsDead)
            {
                StartCoroutine(AppearOtherPart3());
            }
            if (AllMainPartDead())
            {
                StartCoroutine(AppearTop());
            }
        };
        MainParts[6].DeadCallBack = delegate
        {
            if (!MainParts[5].IsDead)
            {
                StartCoroutine(AppearOtherPart3());
            }
            if (AllMainPartDead())
            {
                StartCoroutine(AppearTop());
            }
        };
        MainParts[1].DeadCallBack = delegate
        {
            if (AllMainPartDead())
            {
                StartCoroutine(AppearTop());
            }
        };
        MainParts[2].DeadCallBack = delegate
        {
            if (AllMainPartDead())
            {
                StartCoroutine(AppearTop());
            }
        };
        MainParts[7].DeadCallBack = delegate
        {
            if (AllMainPartDead())
            {
                StartCoroutine(AppearTop());
            }
        };
        MainParts[8].DeadCallBack = delegate
        {
            if (AllMainPartDead())
            {
                StartCoroutine(AppearTop());
            }
        };
    }
    /// <summary>
    /// Parts 9 and 10 are not counted, since they appear only after this returns true.
    /// </summary>
    bool AllMainPartDead()
    {
        for (int i = 1; i < 9; i++)
        {
            if (!MainParts[i].IsDead)
            {
                return false;
            }
        }
        return true;
    }
    IEnumerator AppearMainPart()
    {
        yield return new WaitForSeconds(3);
        IsShoot = true;
        AppearMainPart(1);
        AppearMainPart(2);
        AppearMainPart(3);
        AppearMainPart(4);

    }
    IEnumerator AppearOtherPart2()
    {
        yield return new WaitForSeconds(1);
        AppearMainPart(5);
        AppearMainPart(6);
    }
    IEnumerator AppearOtherPart3()
    {
        yield return new WaitForSeconds(1);
        AppearMainPart(7);
        AppearMainPart(8);
    }
    IEnumerator AppearTop()
    {
        // Path following and the body animation stay frozen while the top rises to local y 1 over
        // 1 second and then sinks to -2 over 2 seconds.
        GetComponent<FollowThePath>().enabled = false;
        SkeletonAnimation.AnimationState.TimeScale = 0;
        GoTop.transform.DOLocalMoveY(1, 1).OnComplete(() =>
        {
            GoTop.transform.DOLocalMoveY(-2, 2);
        });

        yield return new WaitForSeconds(1);
        SkeletonAnimationTop.AnimationState.SetAnimation(0, "flying", true);
        // The body tween starts at 1 second and ends at 6, so the body is deactivated after parts
        // 9 and 10 have already appeared at 3 seconds.
        GoBody.transform.DOLocalMoveY(-15, 5).OnComplete(() =>
        {
            GoBody.gameObject.SetActive(false);
        });

        yield return new WaitForSeconds(2);
        GetComponent<FollowThePath>().enabled = true;
        AppearMainPart(9);
        AppearMainPart(10);


    }
}
