/*
 * Plays a looping three-ring shrink animation on three sprites, restarted by a coroutine while the
 * object stays active in the hierarchy. Each pass resets the rings to nested scales and full
 * transparency; then each ring fades in, shrinks to nothing and fades out, with the largest ring
 * starting last and shrinking slowest.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MagnetEffect : MonoBehaviour
{
    public SpriteRenderer SpriteRenderer1;
    public SpriteRenderer SpriteRenderer2;
    public SpriteRenderer SpriteRenderer3;
    private float _timeScale = 0.5f;
    private float _timefade = 0.2f;

    void Start()
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(StartEffect());
        }
    }

    private IEnumerator StartEffect()
    {
       
        // The reset is needed because the previous pass left every ring at scale 0 and alpha 0.
        SpriteRenderer1.transform.localScale = Vector3.one;
        SpriteRenderer2.transform.localScale = Vector3.one*0.75f;
        SpriteRenderer3.transform.localScale = Vector3.one*0.5f;
        SpriteRenderer1.color =new Color(1f,1f,1f,0f);
        SpriteRenderer2.color =new Color(1f,1f,1f,0f);
        SpriteRenderer3.color =new Color(1f,1f,1f,0f);

       SpriteRenderer1
            .DOFade(1f, _timefade)
            .OnComplete(() =>
            {
                SpriteRenderer1.transform.DOScale(0,_timeScale).OnComplete(() =>
                {
                    SpriteRenderer1.DOFade(0,_timefade);
                });
            }).SetDelay(0.2f);
        SpriteRenderer2
          .DOFade(1f, _timefade)
          .OnComplete(() =>
          {
              SpriteRenderer2.transform.DOScale(0,_timeScale-0.1f).OnComplete(() =>
              {
                  SpriteRenderer2.DOFade(0,_timefade);
              });
          }).SetDelay(0.1f);
        SpriteRenderer3
            .DOFade(1f, _timefade)
            .OnComplete(() =>
            {
                SpriteRenderer3.transform.DOScale(0,_timeScale-0.2f).OnComplete(() =>
                {
                    SpriteRenderer3.DOFade(0,_timefade);
                });
            });
        // Waits 0.5 + 0.5 + 0.4 = 1.4 s; the slowest ring ends at 0.2 delay + 0.2 fade + 0.5
        // shrink + 0.2 fade = 1.1 s, so 0.3 s pass with nothing shown before the next pass.
        yield return new WaitForSeconds(0.5f+_timeScale+_timefade*2);
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(StartEffect());
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
