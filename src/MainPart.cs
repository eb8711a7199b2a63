/*
 * Ship part that computes its weapon stats from PartInfo and its level, and absorbs hits with an
 * optional shield. For the player's character, GetDamage applies card buffs plus multipliers from
 * the ranks of the equipped ship, tiny ship and power core. GetBulletAmount scales with the
 * current booster instead of the part level. Setup sizes the shield and hands this part to a child
 * CharacterShooting.
 */
using Spine.Unity;
using UnityEngine;

public class MainPart : CharacterPart 
{
    [HideInInspector] public CharacterShooting CharacterShooting;

    public GameObject ShieldPart;

    public float ShieldAmount = 300;
    
    private float _shieldAmount;

    public SkeletonAnimation SkeletonAnimation;

    public float GetDamage()
    {
        // Example: Damage 10, IncreaseDamage 2 and level 5 give 20. A 10 percent card buff makes
        // 22, ship rank 1 doubles it to 44, tiny rank 2 makes 57.2, and power core rank 2 gives
        // 68.64.
        float damage = PartInfo.Damage + PartInfo.IncreaseDamage * PartLevel;

        if (Character.CharacterInfo.CharacterType == CharacterType.MAIN_CHAR)
        {
           
            if (PartInfo.PartType == PartType.MAIN)
            {
                damage += damage * DataManager.Instance.GetTotalBuffCard(CardType.MAIN_SHIP_DAMAGE) / 100;

                if (Preference.Instance.DataGame.PlayerProfile.GetShipInfo(PlayController.Player.CurrentShip).Rank >= 1)
                {
                    damage *= 2;
                }
                
                if (Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(PlayController.Player.CurrentTinyShip).Rank >= 2)
                {
                    damage *= 1.3f;
                }
                
                if (Preference.Instance.DataGame.PlayerProfile.GetPowerCoreInfo(PlayController.Player.CurrentPowerCore).Rank >= 2)
                {
                    damage *= 1.2f;
                }
            }
            else if (PartInfo.PartType == PartType.SUB)
            {
                // Sub parts use the same steps with the ship and tiny ship roles swapped: tiny
                // rank 1 doubles the damage and ship rank 2 adds 30 percent.
                damage += damage * DataManager.Instance.GetTotalBuffCard(CardType.SUB_SHIP_DAMAGE) / 100;
                
                if (Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(PlayController.Player.CurrentTinyShip).Rank >= 1)
                {
                    damage *= 2;
                }
                
                if (Preference.Instance.DataGame.PlayerProfile.GetShipInfo(PlayController.Player.CurrentShip).Rank >= 2)
                {
                    damage *= 1.3f;
                }
                
                if (Preference.Instance.DataGame.PlayerProfile.GetPowerCoreInfo(PlayController.Player.CurrentPowerCore).Rank >= 2)
                {
                    damage *= 1.2f;
                }
            }
        }

        return damage;
    }

    public override void Setup(Character character)
    {
        base.Setup(character);

        // Example: ShieldAmount 300, level 10 and IncreaseHp 50 give a shield of 400.
        _shieldAmount = ShieldAmount + PartLevel * PartInfo.IncreaseHp / 5;

        CharacterShooting = GetComponentInChildren<CharacterShooting>();

        if (CharacterShooting)
        {
            CharacterShooting.Setup(this, Character);
        }
    }

    public override void OnHit(float damage, bool isImpact = false)
    {
        // While the shield lasts it takes the whole hit, even one larger than what is left, and
        // the part itself takes no damage.
        if (ShieldPart && _shieldAmount > 0 && IsInsideCamera())
        {
            _shieldAmount -= damage;

            if (_shieldAmount <= 0)
            {
                ShieldPart.gameObject.SetActive(false);
            }

            return;
        }

        base.OnHit(damage, isImpact);
    }
    
    public int GetBulletAmount()
    {
        if (Character.IsAura)
        {
            return PartInfo.MaxBulletAmount;
        }
        
        // Example: BulletAmount 1 and BulletIncreaseAmount 1 with booster 3 give 4, capped at
        // MaxBulletAmount; the int cast drops any fraction.
        float amount = PartInfo.BulletAmount + PartInfo.BulletIncreaseAmount *
                        (Character.CharacterInfo.CharacterType == CharacterType.MAIN_CHAR
                            ? Character.GetCurrentBooster()
                            : PartLevel);

        return (int) Mathf.Min(amount, PartInfo.MaxBulletAmount);
    }
    
    public float GetFireRate()
    {
        // The value falls with level but never below MaxAttackSpeed. Example: 1.0 minus 5 levels
        // of 0.1 gives 0.5, and an aura halves it to 0.25 for WeaponMainPlayer parts.
        float fireRate = Mathf.Max(PartInfo.AttackSpeed - PartLevel * PartInfo.IncreaseAttackSpeed,
            PartInfo.MaxAttackSpeed);

        if (Character.IsAura && this is WeaponMainPlayer)
        {
            fireRate /= 2;
        }
        
        
        return fireRate;
    }

    public float GetButlletSpeed()
    {
        return PartInfo.BulletSpeed + PartLevel * PartInfo.BulletIncreaseSpeed;
    }
}
