/*
 * Runs a power core's active skill chosen by Id: core 0 heals, core 1 fires its shooting component
 * and core 2 makes the fighter immortal for a while, showing the time left as a percentage. Update
 * counts down the cooldown and shield timers and handles core 0's passive regeneration. Value1 to
 * Value3 combine PartInfo base values with per-level increases; Value3 sets the cooldown and
 * shrinks as the level rises.
 */
using UnityEngine;

public class PowerCore : MainPart
{
    public GameObject EffectBuff;
    public GameObject Shield;

    public TextMesh TextPerCent;

    public int Id;

    private float _cooldownTime;
    private float _blockTime;


    private float _regenTimer;

    // Update is called once per frame
    void Update()
    {
        // The UI gets the cooldown as a fraction of Value3, or of the 10 s floor that ActiveSkill sets.
        if (_cooldownTime > 0)
        {
            _cooldownTime -= Time.deltaTime;
            if (_cooldownTime <= 0)
            {
                _cooldownTime = 0;
            }
            PlayController.UIPlay.SetSkillCooldownTime(_cooldownTime / Mathf.Max(Value3, 10));
        }

        if (_blockTime > 0)
        {
            _blockTime -= Time.deltaTime;

            // Shows the time left as a share of the full duration: 2 of 5 seconds reads "40%".
            TextPerCent.text = (int)((_blockTime / Value2) * 100) + "%";

            if (_blockTime <= 0)
            {
                _blockTime = 0;
                if (Shield)
                {
                    Shield.gameObject.SetActive(false);
                }
                if (TextPerCent)
                {
                    TextPerCent.gameObject.SetActive(false);
                }
                PlayController.Player.MainFighter.IsImmortal = false;
            }
        }

        // Core 0 at level 10 or more regenerates 1 percent each second of game time.
        if (Id == 0 && PartLevel >= 10)
        {
            _regenTimer += Time.deltaTime;
            if (_regenTimer >= 1)
            {
                RegenOnePercent();
                _regenTimer = 0;
            }
        }

    }

    /// <summary>
    /// Only core 3 blocks damage, by Value2; every other Id returns 0.
    /// </summary>
    public float BlockDamage
    {
        get
        {
            if (Id == 3)
            {
                return Value2;
            }
            return 0;
        }
    }

    void Regen()
    {
        // Heals Value2 percent of HP.
        Character.AddPercentHp(Value2, true);
    }
    void RegenOnePercent()
    {
        Character.AddPercentHp(1,false);
    }

    public void Shoot()
    {
        if (CharacterShooting)
        {
            CharacterShooting.ActiveShoot();
        }
    }

    public void ActiveShield()
    {
        _blockTime = Value2;
        PlayController.Player.MainFighter.IsImmortal = true;
        if (Shield)
        {
            Shield.gameObject.SetActive(true);
        }
        if (TextPerCent)
        {
            TextPerCent.gameObject.SetActive(true);
        }
    }

    float Value1
    {
        get
        {
            // The level counts from 0, so it adds one increment: base 10, increase 2 at level 0
            // gives 12.
            return this.PartInfo.Value1 + (this.PartLevel + 1) * this.PartInfo.IncreaseValue1;
        }
    }
    float Value2
    {
        get
        {
            return this.PartInfo.Value2 + (this.PartLevel + 1) * this.PartInfo.IncreaseValue2;
        }
    }
    float Value3
    {
        get
        {
            // The cooldown falls with level: base 30, decrease 1 at level 4 gives 25. ActiveSkill
            // raises anything under 10 to 10.
            return this.PartInfo.Value3 - (this.PartLevel + 1) * this.PartInfo.IncreaseValue3;
        }
    }
    public void ActiveSkill()
    {
        // Sets the time scale back to 1 before starting the cooldown.
        Time.timeScale = 1;
        _cooldownTime = Value3;
        if (_cooldownTime < 10)
        {
            _cooldownTime = 10;
        }

        if (EffectBuff && transform.parent)
        {
            // The effect is spawned under the core's parent at the core's position, so it does not
            // move with the core.
            var buffEffect = Instantiate(EffectBuff, transform.parent);
            buffEffect.transform.position = transform.position;
        }

        switch (Id)
        {
            case 0:
                Regen();
                break;
            case 1:
                Shoot();
                break;
            case 2:
                ActiveShield();
                break;
            default:
                break;
        }
    }
}
