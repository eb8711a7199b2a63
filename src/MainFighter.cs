/*
 * Player's fighter. It layers damage reduction, power-core reactions, booster loss, UI updates and
 * tutorial prompts over the Character hit logic, runs a timed aura, and ends the game when
 * destroyed. SetAura starts the timer, and Update counts it down each frame and turns the aura and
 * its effect off at zero. Many steps reach the HP bar and the game state through PlayController,
 * which the base Awake fills, so Awake must run before any hit, reset or UI update.
 */
using DG.Tweening;
using UnityEngine;

public class MainFighter : Character 
{
    public Transform TinyL;

    public Transform TinyR;

    public PowerCore PowerCore;

    [HideInInspector] 
    public PlayerMoving PlayerMoving;

    /// <summary>
    /// Duration given to the last SetAura call; _auraTime holds the time that remains.
    /// </summary>
    [HideInInspector] 
    private float _maxAuraTime;

    [HideInInspector] 
    private float _auraTime;

    [HideInInspector] 
    public Magnet Magnet;

    public GameObject AuraEffect;
    
    /// <summary>
    /// Calling this again while an aura runs restarts the countdown at the new time rather than
    /// adding to it.
    /// </summary>
    public void SetAura(float time)
    {
        _maxAuraTime = time;

        _auraTime = time;

        IsAura = true;
        
        AuraEffect.gameObject.SetActive(true);
        
        PlayController.UIPlay.UIHPBar.SetAura(time);
    }

    void Update()
    {
        if (IsAura)
        {
            // Example: SetAura(5) turns the aura off on the first frame after five seconds of
            // accumulated deltaTime.
            _auraTime -= Time.deltaTime;

            if (_auraTime <= 0)
            {
                IsAura = false;
                
                AuraEffect.gameObject.SetActive(false);
            }

            
        }
    }

    public override void Awake()
    {
        base.Awake();

        PlayerMoving = GetComponent<PlayerMoving>();

        Magnet = GetComponentInChildren<Magnet>();
    }

    public override void OnHit(float damage, bool isImpact = false)
    {
        // The power core block is subtracted first, so damage 30 with BlockDamage 10 continues as
        // 20, and any hit at or below BlockDamage is ignored.
        damage = damage - PowerCore.BlockDamage;

        // Hits are also ignored off camera, while immortal, or outside the PLAYING state, before
        // any power-core effect or booster loss happens.
        if (!IsInsideCamera() || IsImmortal || (damage <= 0) ||
            PlayController.GameStatus != PlayController.Game_Status.PLAYING)
            return;

        // Power cores 1 and 2 at level 10 or more give a 20 percent chance to cancel the hit by
        // firing the core or raising its shield instead; none of this applies during the first
        // session.
        if (!Preference.Instance.DataGame.IsFirstTimeOpen
            && PlayController.Player.CurrentPowerCore == 1
            && Preference.Instance.DataGame.PlayerProfile.GetPowerCoreInfo(1).Level >= 10
            && Random.Range(0, 100) < 20)
        {
            if (PowerCore)
            {
                PowerCore.Shoot();
            }

            return;
        }
        else if (!Preference.Instance.DataGame.IsFirstTimeOpen
                 && PlayController.Player.CurrentPowerCore == 2
                 && Preference.Instance.DataGame.PlayerProfile.GetPowerCoreInfo(2).Level >= 10
                 && Random.Range(0, 100) < 20)
        {
            if (PowerCore)
            {
                PowerCore.ActiveShield();
            }

            return;
        }
        else if (!Preference.Instance.DataGame.IsFirstTimeOpen
                 && PlayController.Player.CurrentPowerCore == 3 
                 && Preference.Instance.DataGame.PlayerProfile.GetPowerCoreInfo(3).Level >= 10
                 && damage >= CurrentHearth
                 &&PlayController.IsFirstFatalDamaged
                 )
        {
            // Power core 3 saves the player once per IsFirstFatalDamaged flag: a hit that would
            // empty health activates the player shield and clears the flag.
            PlayController.IsFirstFatalDamaged = false;

            PlayController.Player.Shield.ActiveShield();

            return;
        }

        // The health UI is refreshed after the base hit handling so it shows the reduced health.
        base.OnHit(damage, isImpact);

        PlayController.UIPlay.UIHPBar.SetHPPercent(GetCurrentHpPercentage());

        DataManager.Instance.MatchData.IsUndamaged = false;

        DataManager.Instance.MatchData.DamagedCount++;

        // Each hit that lands costs one booster level, and the HP bar then shows the new count.
        SubtractBooster(1);
        
        PlayController.UIPlay.UIHPBar.SetBoostNum(GetCurrentBooster());

        if (isImpact && ImpactEffect)
        {
            Instantiate(ImpactEffect, transform.position, Quaternion.identity);
        }
        
        GameController.AudioController.PlayOneShot("Audios/Effect/playerhit");

        GameController.AudioController.PlayVibrate();

        // The first-damage tutorial plays once, because clearing the flag blocks replays; it waits
        // while the player dialog is active.
        if (!Preference.Instance.DataGame.IsFirstTimeOpen
            && Preference.Instance.DataGame.TutorialInfo.FirstDamaged
            && PlayController.GameStatus == PlayController.Game_Status.PLAYING
            && !GameController.DialogManager.DialogPlayerSaid.gameObject.activeInHierarchy)
        {
            Preference.Instance.DataGame.TutorialInfo.FirstDamaged = false;
            PlayController.PlayTutorial(TextData.FIRST_DAMAGED);
        }


    }

    public override void AddHp(float hp, bool showHpBar = true)
    {
        base.AddHp(hp, showHpBar);
        
        PlayController.UIPlay.UIHPBar.SetHPPercent(GetCurrentHpPercentage());
    }

    public override void Destruction()
    {
        if (IsInsideCamera() && DestructionVFX)
        {
            Instantiate(DestructionVFX, transform.position, Quaternion.identity);
        }

        IsDead = true;

        IsShoot = false;
        
        // The whole Player object is deactivated, not just this fighter.
        PlayController.Player.gameObject.SetActive(false);

        PlayController.CameraController.Shake(.1f);
        
        GameController.AudioController.PlayDeadVibrate();

        GameController.AudioController.PlayOneShot("Audios/Effect/player_dead");
        
        // GameOver is called only while playing, so a destruction after the match has ended does
        // not trigger it.
        if (PlayController.GameStatus == PlayController.Game_Status.PLAYING)
        {
            PlayController.GameOver();
        }
    }

    public override void Reset()
    {
        base.Reset();

        UpdateUI();

        Magnet.InitMagnetRange(DataManager.Instance.GetMagnetRange());

        // When a fourth main part is assigned, it is shown only while the first part is at level
        // 10 or above.
        if (MainParts[3])
        {
            MainParts[3].gameObject.SetActive(MainParts[0].PartLevel >= 10);
        }
    }
    
    public void UpdateUI()
    {
        PlayController.UIPlay.UIHPBar.SetHPPercent(GetCurrentHpPercentage());

        PlayController.UIPlay.UIHPBar.SetBoostNum(GetCurrentBooster());
    }

    public void OnWin()
    {
        PlayerMoving.SetAnim("fly");

        // Tweens the fighter up to world y 8 over 0.8 seconds with an InBack ease.
        transform.DOMoveY(8, 0.8f).SetEase(Ease.InBack);
    }

    public override void AddBooster(int amount = 1)
    {
        base.AddBooster(amount);
    }

   

    /// <summary>
    /// Raises the booster by one and refreshes the HP bar count; outside the first session, the
    /// first power-up also plays its tutorial once.
    /// </summary>
    public void TransformToNextBooster()
    {
        AddBooster(1);
        
        PlayController.UIPlay.UIHPBar.SetBoostNum(GetCurrentBooster());

        if (!Preference.Instance.DataGame.IsFirstTimeOpen
            && Preference.Instance.DataGame.TutorialInfo.FirstPowerUp
            && PlayController.GameStatus == PlayController.Game_Status.PLAYING
            && !GameController.DialogManager.DialogPlayerSaid.gameObject.activeInHierarchy)
        {
            Preference.Instance.DataGame.TutorialInfo.FirstPowerUp = false;
            PlayController.PlayTutorial(TextData.FIRST_POWERUP);
        }
    }

  
}
