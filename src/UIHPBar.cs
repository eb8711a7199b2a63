/*
 * Drives an in-play HUD bar. It tweens an HP fill image, shows a row of power pips and blinks a
 * newly lit top pip, and drains an aura fill over a given time. Callers pass percentages, counts
 * and durations. Each setter kills the earlier tweens on its image before starting a new one, so
 * repeated calls never stack animations. The x2 HP label is shown once in Start, from booster flag
 * index 3.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIHPBar : BaseController
{
    #region PUBLIC MEMBERS

    public Image ImageHp;
    public Image[] ImagePower;
    public Image ImageAura;
    public Text TextX2HP;

    #endregion

    #region PRIVATE METHODS

    private void Start()
    {
        TextX2HP.gameObject.SetActive(DataManager.Instance.ListBoosters[3]);
    }

    private void Update()
    {
    }

    #endregion

    #region PUBLIC METHODS

    public void SetHPPercent(float percent)
    {
        ImageHp.DOKill();
        // percent runs from 0 to 100, so 75 tweens the fill to 0.75 over 0.2 s. SetUpdate(true)
        // runs the tween on unscaled time, so it still moves while Time.timeScale is 0 or 0.2.
        ImageHp.DOFillAmount(percent / 100f, 0.2f).SetUpdate(true);
    }

    public void SetBoostNum(int boostCount)
    {
        // Counts above the pip count clamp to it: 5 with 3 pips lights all 3.
        if (boostCount > ImagePower.Length)
        {
            boostCount = ImagePower.Length;
        }

        // True when the top pip for boostCount was already visible (or boostCount is 0), so only a
        // newly lit pip blinks.
        var wasTopPipShown = boostCount < 1 || ImagePower[boostCount - 1].gameObject.activeInHierarchy;

        for (var i = 0; i < boostCount; i++)
        {
            ImagePower[i].DOKill();
            ImagePower[i].color = Color.white;
            ImagePower[i].gameObject.SetActive(true);
        }

        if (!wasTopPipShown && boostCount >= 1)
        {
            ImagePower[boostCount - 1].DOKill();
            ImagePower[boostCount - 1].color = Color.white;
            // Fades alpha to 0.2 and back with 6 yoyo loops, which gives three blinks over about
            // 0.6 s and ends at full alpha.
            ImagePower[boostCount - 1].DOFade(0.2f, 0.1f).SetLoops(6, LoopType.Yoyo);
        }

        // Pips above the count are hidden, so a lower count turns earlier pips off.
        for (var i = boostCount; i < ImagePower.Length; i++)
        {
            ImagePower[i].gameObject.SetActive(false);
        }
    }

    public void SetAura(float time)
    {
        // The fill restarts from full every call and empties over time seconds on the default
        // scaled clock.
        ImageAura.DOKill();
        ImageAura.fillAmount = 1;
        ImageAura.DOFillAmount(0, time);
    }

    #endregion
}
