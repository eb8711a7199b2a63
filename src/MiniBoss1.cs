/*
 * Boss whose main parts after the first start hidden at zero scale and are revealed in two steps
 * through ScaleMainPart: parts 3 and 4 after two seconds, then parts 1 and 2 half a second later.
 * Shots from parts 3 and 4 play the fire animation once, then switch back to the looping taunt
 * animation if the game is still playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniBoss1 : Boss
{
    private string _fireName = "fire";

    private string _normalName = "taunt";

    private IEnumerator _Fire()
    {
        SkeletonAnimation.AnimationState.SetAnimation(0, _fireName, false);

        // Waits for the full length of the fire animation just set on track 0.
        yield return new WaitForSeconds(SkeletonAnimation.AnimationState.GetCurrent(0).Animation.Duration);

        if (GameController.ScreenManager.PlayController.GameStatus == PlayController.Game_Status.PLAYING)
        {
            SkeletonAnimation.AnimationState.SetAnimation(0, _normalName, true);
        }
    }

    public override void Start()
    {
        base.Start();

        // Starting at index 1 leaves part 0 visible.
        for (int i = 1; i < MainParts.Count; i++)
        {
            MainParts[i].gameObject.SetActive(false);

            MainParts[i].transform.localScale = Vector2.zero;
        }
        StartCoroutine(AppearMainPart());

        MainParts[3].CharacterShooting.ShootCallBack = () =>
        {
            StartCoroutine(_Fire());
        };

        MainParts[4].CharacterShooting.ShootCallBack = () =>
        {
            StartCoroutine(_Fire());
        };
    }

    public IEnumerator AppearMainPart()
    {
        yield return new WaitForSeconds(2);

        MainParts[3].gameObject.SetActive(true);

        MainParts[4].gameObject.SetActive(true);

        ScaleMainPart(MainParts[3].transform);

        ScaleMainPart(MainParts[4].transform);

        yield return new WaitForSeconds(0.5f);

        MainParts[1].gameObject.SetActive(true);

        MainParts[2].gameObject.SetActive(true);

        ScaleMainPart(MainParts[1].transform);

        ScaleMainPart(MainParts[2].transform);
    }
}
