/*
 * Base behaviour for everything that takes part in play. Awake caches the scene's PlayController
 * and this object's Collider2D, and subclasses override the empty Init, Reset and OnHit hooks to
 * add health and reactions. IsInsideCamera reads the player's movement borders through the
 * PlayController, so it needs Awake to have run and a player to exist. OnDropItem rolls a random
 * number against cumulative thresholds to pick one pickup. The choice takes into account items
 * already on screen and the player's booster and health, and the result goes into the
 * PlayController's item list.
 */
using System;
using UnityEngine;

public enum IngameType
{
    ENEMY,
    OBSTACLE,
    DESTROYABLE,
    MY_BULLET,
    ENEMY_BULLET,
    HOMING_MISSILE,
    METEORITE,
    NONE,
    MAIN_FIGHTER
}

public class IngameObject : MonoBehaviour
{
    [HideInInspector]
    public Collider2D Collider2D;

    [HideInInspector]
    public float CurrentHearth;

    [HideInInspector]
    public float MaxHearth;

    [HideInInspector] 
    public bool IsDead;

    [HideInInspector] 
    public PlayController PlayController;

    [HideInInspector] 
    public bool IsHideOnRadar;


    /// <summary>
    /// Backing field for the IngameType property; it is public so it can be set per prefab in the
    /// inspector.
    /// </summary>
    public IngameType m_IngameType;
    
    public virtual void Awake()
    {
        // Subclasses that override Awake must call this base version, or PlayController and
        // Collider2D stay null.
        PlayController = FindObjectOfType<PlayController>();
        Collider2D = GetComponent<Collider2D>();
    }

    public virtual void Init()
    {
    }

    public virtual void Reset()
    {
        IsDead = false;
    }

    public virtual void OnHit(float damage, Vector3 hitPos)
    {
    }

    public virtual void OnHit(float damage, bool isImpact = false)
    {
    }

    public virtual void OnHit(float damage, GameObject effect)
    {
    }

    public IngameType IngameType
    {
        get { return m_IngameType; }
        set { m_IngameType = value; }
    }

    /// <summary>
    /// Default for objects that track no health; subclasses with health override it.
    /// </summary>
    public virtual float GetCurrentHpPercentage()
    {
        return 100;
    }

    public bool IsInsideCamera()
    {
        // Any exception while walking the player chain, for example when no player or fighter
        // exists yet, is treated as being outside the camera.
        try
        {
            Rect borderRect = PlayController.Player.MainFighter.PlayerMoving.RealBorders.Rect;

            // Inactive objects count as outside even when their position lies within the border
            // rectangle.
            return borderRect.Contains(transform.position) && gameObject.activeInHierarchy;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public virtual void OnDropItem()
    {
        // Cumulative upper bounds for the roll: regen below 20, power-up or aura below 50, aura
        // below 70, ship below 85, tiny ship below 100, and the last two branches catch whatever
        // falls through.
        int[] thresholds = new int[] {20, 50, 70, 85, 100, 101};

        int[] oldThresholds = new int[] {20, 50, 70, 80, 90, 100};

        int[] rate = thresholds;

        ItemObject item = null;

        int roll = UnityEngine.Random.Range(0, 100);

        // While IsFirstTimeOpen is set, the roll is limited to 0–69, so only the regen, power-up
        // and aura branches can be reached.
        if (Preference.Instance.DataGame.IsFirstTimeOpen)
        {
            roll = UnityEngine.Random.Range(0, 70);
        }

        // Regen needs both a low roll and player health under 80 percent; a roll of 10 at 90
        // percent health falls through to the next branch and yields a power-up or an aura.
        if (roll < rate[0] && Player.Instance.MainFighter.GetCurrentHpPercentage() < 80)
        {
            item = GameController.PrefabController.CreateRegenItem(transform.position);
        }
        else if (roll < rate[1])
        {
            // During the first session, a booster of 6 or more swaps the power-up for an aura.
            if (Preference.Instance.DataGame.IsFirstTimeOpen &&
                Player.Instance.MainFighter.GetCurrentBooster() >= 6)
            {
                item = GameController.PrefabController.CreateAuraItem(transform.position);
            }
            else
            {
                item = GameController.PrefabController.CreatePowerUp(transform.position, true);
            }
        }
        else if (roll < rate[2])
        {
            // Only one aura pickup is allowed at a time; with one already on screen, a roll of
            // 50–69 gives a power-up instead.
            if(!PlayController.HaveItemOnScreen(ItemType.AURA))
            {
                item = GameController.PrefabController.CreateAuraItem(transform.position);
            }
            else
            {
                item = GameController.PrefabController.CreatePowerUp(transform.position, true);
            }
        }
        else if (roll < rate[3] && !PlayController.HaveItemOnScreen(ItemType.SHIP))
        {
            // Reached for rolls 70–84 when no ship item is on screen; without any booster the
            // player gets a power-up instead of a ship.
            if (Player.Instance.MainFighter.GetCurrentBooster() >= 1)
            {
                item = GameController.PrefabController.CreateShipItem(transform.position,
                    DataManager.Instance.RandomShipItemExcept(PlayController.Player.CurrentShip));
            }
            else
            {
                item = GameController.PrefabController.CreatePowerUp(transform.position, true);
            }
        }
        else if (roll < rate[4] && !PlayController.HaveItemOnScreen(ItemType.TINY_SHIP))
        {
            if (Player.Instance.MainFighter.GetCurrentBooster() >= 1)
            {
                // Reached for rolls 85–99 when no tiny ship is on screen; the tiny ship comes from
                // DataManager, which is passed the player's current tiny ship.
                item = GameController.PrefabController.CreateTinyShipItem(transform.position,
                    DataManager.Instance.RandomTinyShipItemExcept(PlayController.Player.CurrentTinyShip));
            }
            else
            {
                item = GameController.PrefabController.CreatePowerUp(transform.position, true);
            }
        }
        else if (roll <= rate[4] && !PlayController.HaveItemOnScreen(ItemType.SHIP))
        {
            // A roll whose preferred pickup is already on screen falls through the remaining
            // branches in order. For example, 75 with a ship showing can still yield a tiny ship,
            // then a ship, a drone, and finally a power-up.
            if (Player.Instance.MainFighter.GetCurrentBooster() >= 1)
            {
                item = GameController.PrefabController.CreateShipItem(transform.position,
                    DataManager.Instance.RandomShipItemExcept(PlayController.Player.CurrentShip));
            }
            else
            {
                item = GameController.PrefabController.CreatePowerUp(transform.position, true);
            }
        }
        else if (roll <= rate[5] && !PlayController.HaveItemOnScreen(ItemType.DRONE))
        {
            item = GameController.PrefabController.CreateDroneItem(transform.position, DataManager.Instance.RandomAvailableDrone());
        }
        else
        {
            item = GameController.PrefabController.CreatePowerUp(transform.position, true);
        }

        // Only a non-null item is added to the PlayController's ListItem.
        if (item)
        {
            PlayController.ListItem.Add(item);
        }
    }

    public float Distance(Vector2 position)
    {
        // Euclidean distance in the XY plane, ignoring z; a point at (3, 4) measured from an
        // object at the origin gives 5.
        return Mathf.Sqrt((position.x - transform.position.x) * (position.x - transform.position.x) +
                          (position.y - transform.position.y) * (position.y - transform.position.y));
    }
}
