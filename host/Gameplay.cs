using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The play content: fighters, parts, enemies, bullets, items, effects and stages, each a prefab
/// with its plain numbers given once. This file holds the player's side (ships, tiny ships, power
/// cores, drones, the play stage's Player) and the helpers; GameplayEnemies.cs the enemies,
/// bosses, bullets and meteors; GameplayStages.cs the paths, stages, the endless prefab, the
/// backgrounds, items and effects.
/// </summary>
public sealed partial class Content
{
    // ---- The player's parts, by id ----

    /// <summary>Main ships: the weapon (shooter kind and bullet), its damage and interval, and the
    /// ship's HP.</summary>
    private static readonly (string Shot, string Bullet, int Damage, float Interval, int Hp)[] Ships =
    {
        ("Straight", "PlayerBullet", 10, 0.2f, 100),
        ("Straight", "PlayerHoming", 8, 0.25f, 110),
        ("Laser", null, 4, 0.1f, 120),
        ("Straight", "PlayerRocket", 12, 0.3f, 110),
        ("Straight", "PlayerKunai", 11, 0.25f, 130),
        ("Straight", "PlayerBomb", 14, 0.35f, 140),
    };

    /// <summary>Tiny ships: tiny 1's ExploBullet, 2's lightning and 4's laser are the ids those
    /// classes test; tiny 5 carries the sixth tiny's beam skill.</summary>
    private static readonly (string Shot, string Bullet, int Guns, int Damage, float Interval)[] Tinies =
    {
        ("Straight", "PlayerBullet", 2, 5, 0.4f),
        ("Straight", "PlayerExplo", 1, 7, 0.5f),
        ("Lightning", null, 1, 6, 0.5f),
        ("Straight", "PlayerStun", 1, 6, 0.45f),
        ("Laser", null, 1, 2, 0.1f),
        ("Straight", "PlayerHoming", 1, 5, 0.4f),
    };

    /// <summary>Power cores: 0 regenerates Value2 % HP, 1 fires its missiles, 2 shields for Value2
    /// seconds, 3 blocks Value2 damage of every hit; Value3 is the skill's cooldown.</summary>
    private static readonly (float Value2, float IncreaseValue2, float Cooldown)[] Cores =
    {
        (20, 0.3f, 30), (0, 0, 25), (3, 0.05f, 30), (2, 0.1f, 30),
    };

    /// <summary>Drones, as their skills read: joined to the ship by a line, keeping a bulletproof
    /// shield on it, hunting enemies, their speed and weapon (drone 2's guns sway); Value1 is the
    /// shield, Value2 the lifetime in seconds.</summary>
    private static readonly (bool Connect, bool Shield, bool Hunt, float Speed, string Shot, string Bullet)[] Drones =
    {
        (true, true, false, 2, "Straight", "PlayerBullet"), (false, false, true, 2, "Straight", "PlayerStun"),
        (false, true, false, 4, "Straight", "PlayerBullet"), (true, false, true, 4, "Laser", null),
        (false, false, true, 4, "Straight", "PlayerBullet"),
    };

    private void GameplayValues()
    {
        // The play stage's Player holds a ship, tiny ships and a core from the start: changing a
        // part reads the one it replaces. Its ship counts as at full health.
        Values["Player.MainFighter"] = owner =>
        {
            var ship = Copy(ShipAsset(0), owner, 0, -3).GetComponent<MainFighter>();
            ship.MaxHearth = ship.CurrentHearth = Ships[0].Hp;
            return ship;
        };
        Values["Player.TinyL"] = owner => Copy(TinyAsset(0), owner, -0.9f, -3.3f).GetComponent<MainPart>();
        Values["Player.TinyR"] = owner => Copy(TinyAsset(0), owner, 0.9f, -3.3f).GetComponent<MainPart>();
        Values["Player.PowerCore"] = owner => Copy(CoreAsset(0), owner, 0, -3.6f).GetComponent<PowerCore>();
        Values["Player.MagnetPower"] = owner => MagnetPower(owner.gameObject);
        Values["Player.Shield"] = owner => PlayerShield(owner.gameObject);
        Values["Player.ClearEnemyPrefab"] = owner => ClearEnemyAsset();
        Values["PlayController.Stage0"] = owner => StageAsset(-1);
        Values["PlayController.Warnings"] = owner => Enumerable.Range(0, 3).Select(i => Warning(owner.gameObject, i)).ToArray();
        Values["PrefabController.StunEffect"] = owner => Effect("Stun");
        // Not the drone dialog's list item of the same name.
        Values["PrefabController.DroneItemPrefab"] = owner => ItemAsset(ItemType.DRONE);
    }

    /// <summary>The prefab for a GameObject field named ...Prefab; null keeps what the prefab
    /// already holds.</summary>
    private GameObject PlayPrefab(Component owner, string fieldName)
    {
        if (Holds(owner, fieldName))
        {
            return null;
        }
        switch (fieldName)
        {
            case "EndlessPrefabs": return EndlessAsset();
            case "CoinPrefab": return ItemAsset(ItemType.COIN);
            case "PowerUpPrefab": return ItemAsset(ItemType.POWER_UP);
            case "ShipItemPrefab": return ItemAsset(ItemType.SHIP);
            case "TinyItemPrefab": return ItemAsset(ItemType.TINY_SHIP);
            case "AuraItemPrefab": return ItemAsset(ItemType.AURA);
            case "RegenItemPrefab": return ItemAsset(ItemType.REGEN);
            case "BombRocketPrefab": return RocketAsset();
            default: return null;
        }
    }

    private GameObject[] PlayPrefabs(Component owner, string fieldName)
    {
        if (Holds(owner, fieldName))
        {
            return null;
        }
        switch (fieldName)
        {
            case "PrefabMainFightter": return Enumerable.Range(0, Ships.Length).Select(ShipAsset).ToArray();
            case "PrefabTinyShip": return Enumerable.Range(0, Tinies.Length).Select(TinyAsset).ToArray();
            case "PrefabPowercore": return Enumerable.Range(0, Cores.Length).Select(CoreAsset).ToArray();
            case "PrefabDrone":
            case "PrefabDrones": return Enumerable.Range(0, Drones.Length).Select(DroneAsset).ToArray();
            case "StagePrefabs": return Enumerable.Range(0, 50).Select(StageAsset).ToArray();
            default: return null;
        }
    }

    private static bool Holds(Component owner, string fieldName)
    {
        var value = owner.GetType().GetField(fieldName)?.GetValue(owner);
        return value is Object o ? o : value is Array a && a.Length > 0;
    }

    // ---- Building blocks ----

    /// <summary>A play prefab: built once on a new asset of that name, filled by the rule; the
    /// optional objects the rule gave a blank stand-in for (an enemy's or part's shield, a drone's
    /// shield) stay empty.</summary>
    private GameObject Play(string name, Action<GameObject> build)
    {
        bool isNew = !_prefabs.ContainsKey(name);
        var prefab = Asset(name, () =>
        {
            var root = NewAsset(name);
            build(root);
            return root;
        });
        if (isNew)
        {
            ClearBlanks(prefab);
        }
        return prefab;
    }

    private static void ClearBlanks(GameObject go)
    {
        foreach (var enemy in go.GetComponentsInChildren<Enemy>(true))
        {
            enemy.Shield = Unblank(enemy.Shield, "Shield");
        }
        foreach (var part in go.GetComponentsInChildren<MainPart>(true))
        {
            part.ShieldPart = Unblank(part.ShieldPart, "ShieldPart");
        }
        foreach (var drone in go.GetComponentsInChildren<Drone>(true))
        {
            drone.PlayerShield = Unblank(drone.PlayerShield, "PlayerShield");
        }
    }

    private static GameObject Unblank(GameObject go, string name)
    {
        if (go && go.name == name && go.GetComponents<Component>().Length == 1 && go.transform.childCount == 0)
        {
            Object.DestroyImmediate(go);
            return null;
        }
        return go;
    }

    private static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float angle = 0, bool active = true)
    {
        var go = SceneFiller.NewObject(name, parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.transform.localEulerAngles = new Vector3(0, 0, angle);
        go.SetActive(active);
        return go;
    }

    /// <summary>An instance of a prefab inside the scene object being built.</summary>
    private static GameObject Copy(GameObject prefab, Component owner, float x, float y)
    {
        var go = Object.Instantiate(prefab, owner.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    private static SpriteRenderer Art(GameObject go, float width = 1, float height = 1)
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { name = go.name };
        renderer.size = new Vector2(width, height);
        return renderer;
    }

    /// <summary>A trigger box (or circle with height 0); tagged, and on the Enemy layer when asked.</summary>
    private static Collider2D Trigger(GameObject go, string tag, float width, float height = 0, bool enemyLayer = false)
    {
        Collider2D collider;
        if (height <= 0)
        {
            collider = go.AddComponent<CircleCollider2D>();
            ((CircleCollider2D)collider).radius = width;
        }
        else
        {
            collider = go.AddComponent<BoxCollider2D>();
            ((BoxCollider2D)collider).size = new Vector2(width, height);
        }
        collider.isTrigger = true;
        if (tag != null)
        {
            go.tag = tag;
        }
        if (enemyLayer)
        {
            go.layer = LayerMask.NameToLayer("Enemy");
        }
        return collider;
    }

    private static LineRenderer Line(GameObject parent, string name)
    {
        var line = Child(parent, name).AddComponent<LineRenderer>();
        line.sharedMaterial = new Material((Shader)null) { name = name };
        return line;
    }

    private static SkeletonAnimation Skeleton(GameObject parent, string name = "Body")
    {
        return Child(parent, name).AddComponent<SkeletonAnimation>();
    }

    /// <summary>A weapon's numbers: damage grows a tenth a level (an enemy's a twentieth), the
    /// interval shrinks 1% a level down to half, a player's weapon fires more bullets with each
    /// power-up (an enemy's one more each 33 levels).</summary>
    private static PartInfo Weapon(int id, PartType type, bool player, int damage, float interval, int bullets, float speed, int hp = 100)
    {
        return new PartInfo
        {
            Id = id,
            PartType = type,
            EnemyTarget = player ? IngameType.ENEMY : IngameType.MAIN_FIGHTER,
            Damage = damage,
            IncreaseDamage = damage * (player ? 0.1f : 0.05f),
            Hp = hp,
            IncreaseHp = hp / 10,
            BulletAmount = bullets,
            BulletIncreaseAmount = player ? (type == PartType.MAIN ? 0.5f : 0.25f) : 0.03f,
            MaxBulletAmount = bullets + (player ? 5 : 2),
            BulletSpeed = speed,
            BulletIncreaseSpeed = speed * 0.005f,
            BulletMinSpeed = speed * 0.5f,
            BulletMaxSpeed = speed * 2,
            AttackSpeed = interval,
            IncreaseAttackSpeed = interval * 0.01f,
            MaxAttackSpeed = interval * 0.5f,
        };
    }

    /// <summary>A part's shooter child: StraightShooting with its bullet and guns, or a laser or
    /// lightning drawing its beam. Its up is the way it fires.</summary>
    private CharacterShooting Shooter(GameObject part, string shot, string bullet, int guns = 1, float angle = 0, float gunSpacing = 0.5f)
    {
        var go = Child(part, "Shooter", 0, 0, angle);
        CharacterShooting shooting;
        if (shot == "Laser" || shot == "Lightning")
        {
            var line = Line(go, "Beam");
            var hit = Child(go, "LaserHit", 0, 20);
            var start = Child(go, "LaserStart", 0, 0.4f);
            Art(hit);
            Art(start);
            if (shot == "Laser")
            {
                var laser = go.AddComponent<LaserShooting>();
                (laser.LineRenderer, laser.LaserHit, laser.LaserStart, laser.EffectHit) = (line, hit, start, Effect("Hit"));
                shooting = laser;
            }
            else
            {
                var lightning = go.AddComponent<LightningShooting>();
                (lightning.LineRenderer, lightning.LaserHit, lightning.LaserStart, lightning.EffectHit) = (line, hit, start, Effect("Hit"));
                shooting = lightning;
            }
        }
        else
        {
            shooting = go.AddComponent<StraightShooting>();
            shooting.BulletPrefab = BulletAsset(bullet);
        }
        shooting.Guns = Enumerable.Range(0, guns)
            .Select(i => Child(go, "Gun" + i, (i - (guns - 1) / 2f) * gunSpacing, 0.3f).transform).ToArray();
        return shooting;
    }

    private static HPBar HpBar(GameObject parent, float y)
    {
        var go = Child(parent, "HPBar", 0, y);
        var bar = go.AddComponent<HPBar>();
        bar.SpriteRenderer = Art(go, 1, 0.12f);
        return bar;
    }

    // ---- The player ----

    /// <summary>A main ship: MainParts [0] its weapon, [1] and [2] the tiny ships' slots, [3] the
    /// wing guns that open at level 10.</summary>
    private GameObject ShipAsset(int id)
    {
        return Play("Ship" + id, root =>
        {
            var spec = Ships[id];
            Trigger(root, "Player", 0.6f, 0.8f);
            var fighter = root.AddComponent<MainFighter>();
            var moving = root.AddComponent<PlayerMoving>();
            var body = Skeleton(root);
            moving.Skeleton = body;
            moving.Borders = new Borders();
            moving.RealBorders = new Borders { MinXOffset = 0, MaxXOffset = 0, MinYOffset = 0, MaxYOffset = 0 };

            var weaponGo = Child(root, "Weapon");
            var weapon = weaponGo.AddComponent<WeaponMainPlayer>();
            weapon.PartInfo = Weapon(id, PartType.MAIN, true, spec.Damage, spec.Interval, 1, 14, 100);
            weapon.SkeletonAnimation = body;
            Shooter(weaponGo, spec.Shot, spec.Bullet);

            var wingGo = Child(root, "Wing");
            var wing = wingGo.AddComponent<MainPart>();
            wing.PartInfo = Weapon(id, PartType.MAIN, true, 5, 0.5f, 1, 12, 0);
            wing.SkeletonAnimation = body;
            Shooter(wingGo, "Straight", "PlayerBullet", 2, 0, 0.9f);

            fighter.MainParts = new List<MainPart> { weapon, null, null, wing };
            fighter.CharacterInfo = new CharacterInfo { Id = id, Name = "Ship " + id, Hp = spec.Hp, IncreaseHp = 10, CharacterType = CharacterType.MAIN_CHAR };
            fighter.TinyL = Child(root, "TinyL", -0.9f, -0.3f).transform;
            fighter.TinyR = Child(root, "TinyR", 0.9f, -0.3f).transform;
            fighter.HpBar = HpBar(root, -0.7f);
            fighter.ImpactEffect = Effect("Hit");
            fighter.DestructionVFX = Effect("BigExplosion");

            var magnet = Child(root, "Magnet");
            magnet.AddComponent<Magnet>().MagnetCollider = (CircleCollider2D)Trigger(magnet, "Magnet", 0.7f);

            var aura = Child(root, "Aura", active: false);
            Art(aura, 1.6f, 1.6f);
            aura.AddComponent<RotateObject>().Speed = 120;
            var sparkles = Child(aura, "Sparkles").AddComponent<MagicArsenal.MagicLoopScript>();
            (sparkles.chosenEffect, sparkles.loopTimeLimit) = (Effect("Sparkle"), 1);
            fighter.AuraEffect = aura;
        });
    }

    private GameObject TinyAsset(int id)
    {
        return Play("Tiny" + id, root =>
        {
            var spec = Tinies[id];
            var part = root.AddComponent<MainPart>();
            part.PartInfo = Weapon(id, PartType.SUB, true, spec.Damage, spec.Interval, 1, 12, 50);
            if (id == 3)
            {
                // Its shots stun for Value3 seconds, 0.02 s more each level.
                (part.PartInfo.Value3, part.PartInfo.IncreaseValue3) = (0.6f, 0.02f);
            }
            part.SkeletonAnimation = Skeleton(root);
            root.AddComponent<FollowTheObject>().Smooth = 0.35f;
            if (id != 5)
            {
                var rotate = root.AddComponent<RandomRotate>();
                (rotate.From, rotate.To, rotate.Speed) = (-10, 10, 0.5f);
            }
            Shooter(root, spec.Shot, spec.Bullet, spec.Guns, 0, 0.3f);
            if (id == 5)
            {
                var skillGo = Child(root, "Skill");
                var skill = skillGo.AddComponent<Tiny6Skill>();
                skill.LineRenderer = Line(skillGo, "Beam");
                skill.LaserHit = Child(skillGo, "LaserHit", 0, 12);
                skill.LaserStart = Child(skillGo, "LaserStart", 0, 0.3f);
                skill.EffectHit = Effect("Hit");
                skill.WeaponParent = part;
                skill.NormalWidth = 0.25f;
            }
        });
    }

    private GameObject CoreAsset(int id)
    {
        return Play("Core" + id, root =>
        {
            var spec = Cores[id];
            Art(root, 0.5f, 0.5f);
            var core = root.AddComponent<PowerCore>();
            core.Id = id;
            core.PartInfo = new PartInfo
            {
                Id = id, PartType = PartType.COREPOWER, EnemyTarget = IngameType.ENEMY, Damage = 20, IncreaseDamage = 2,
                BulletAmount = 4, MaxBulletAmount = 8, BulletSpeed = 10, BulletMinSpeed = 5, BulletMaxSpeed = 20,
                AttackSpeed = 1, MaxAttackSpeed = 1,
                Value2 = spec.Value2, IncreaseValue2 = spec.IncreaseValue2, Value3 = spec.Cooldown, IncreaseValue3 = 0.2f,
            };
            root.AddComponent<FollowTheObject>().Smooth = 0.5f;
            var shield = Child(root, "CoreShield", active: false);
            Art(shield, 1.8f, 1.8f);
            shield.AddComponent<MagicArsenal.MagicRotation>().rotateVector = new Vector3(0, 0, 90);
            core.Shield = shield;
            core.TextPerCent = Child(root, "TextPerCent", 0, 1.1f, active: false).AddComponent<TextMesh>();
            core.EffectBuff = Effect("Buff");
            if (id == 1)
            {
                // Core 1's skill: a volley of missiles that clear small enemies and shots.
                Shooter(root, "Straight", "PlayerMissile", 4, 0, 0.4f);
            }
        });
    }

    private GameObject DroneAsset(int id)
    {
        return Play("Drone" + id, root =>
        {
            var spec = Drones[id];
            Art(root, 0.6f, 0.6f);
            Trigger(root, "Drone", 0.4f);
            var drone = root.AddComponent<Drone>();
            (drone.IsConnectPlayer, drone.IsAutoFindEnemy, drone.Speed) = (spec.Connect, spec.Hunt, spec.Speed);
            drone.MainParts = Enumerable.Range(0, 2).Select(i =>
            {
                var go = Child(root, "Gun" + i, i == 0 ? -0.3f : 0.3f);
                var part = go.AddComponent<MainPart>();
                part.PartInfo = Weapon(10 + id, PartType.SUB, true, 4 + id, 0.4f, 1, 12, 0);
                // Value3: how long drone 1's shots stun.
                (part.PartInfo.Value1, part.PartInfo.IncreaseValue1, part.PartInfo.Value2, part.PartInfo.IncreaseValue2, part.PartInfo.Value3) = (200, 20, 12, 1, 0.5f);
                Shooter(go, spec.Shot, spec.Bullet);
                if (id == 2)
                {
                    var sway = go.AddComponent<RandomRotate>();
                    (sway.From, sway.To, sway.Speed) = (-35, 35, 0.3f);
                }
                return part;
            }).ToArray();
            if (spec.Connect)
            {
                drone.LineRendererConnect1 = Line(root, "Connect1");
                drone.LineRendererConnect2 = Line(root, "Connect2");
                drone.Start1 = Child(root, "Start1");
                drone.Start2 = Child(root, "Start2");
            }
            if (spec.Shield)
            {
                var shieldGo = Child(root, "BulletproofShield");
                Art(shieldGo, 2, 2);
                Trigger(shieldGo, "BulletproofShield", 0.9f);
                shieldGo.AddComponent<BulletproofShield>().Parent = drone;
                drone.PlayerShield = shieldGo;
            }
        });
    }

    /// <summary>The magnet booster: a wide magnet trigger that follows the ship, with its rings.</summary>
    private FollowTheObject MagnetPower(GameObject player)
    {
        var go = Child(player, "MagnetPower", active: false);
        go.AddComponent<Magnet>().MagnetCollider = (CircleCollider2D)Trigger(go, "Magnet", 2.2f);
        var effect = Child(go, "MagnetEffect").AddComponent<MagnetEffect>();
        effect.SpriteRenderer1 = Art(Child(effect.gameObject, "Ring1"), 4.4f, 4.4f);
        effect.SpriteRenderer2 = Art(Child(effect.gameObject, "Ring2"), 4.4f, 4.4f);
        effect.SpriteRenderer3 = Art(Child(effect.gameObject, "Ring3"), 4.4f, 4.4f);
        var follow = go.AddComponent<FollowTheObject>();
        follow.Smooth = -1;
        return follow;
    }

    private Shield PlayerShield(GameObject player)
    {
        var go = Child(player, "Shield", active: false);
        var shield = go.AddComponent<Shield>();
        shield.TextValue = Child(go, "TextValue", 0, 1.2f).AddComponent<TextMesh>();
        var ring = Child(go, "Ring");
        Art(ring, 2, 2);
        ring.AddComponent<MagicArsenal.MagicRotation>().rotateVector = new Vector3(0, 0, -120);
        var fade = ring.AddComponent<FadeObject>();
        (fade.Speed, fade.FadeTo) = (0.4f, 0.5f);
        return shield;
    }

    /// <summary>A rocket strike's warning at the top of the screen, shown over the rocket's x.</summary>
    private GameObject Warning(GameObject stage, int index)
    {
        var go = Child(stage, "Warning" + index, 0, 5.6f, active: false);
        Art(go, 0.8f, 0.8f);
        var fade = go.AddComponent<FadeObject>();
        (fade.Speed, fade.FadeTo) = (0.15f, 0.2f);
        var arrow = Child(go, "Arrow", 0, -0.6f);
        Art(arrow, 0.4f, 0.4f);
        var yoyo = arrow.AddComponent<YoyoScaleObject>();
        (yoyo.TimeScale, yoyo.ScaleTo) = (0.2f, 1.3f);
        return go;
    }

    /// <summary>What the play stage adds after the rule: its Player's parts keep no blank
    /// shields, the boss warning waits hidden for its boss, and a shine sweeps over the power
    /// core's skill button.</summary>
    private static void FinishPlayStage(GameObject stage)
    {
        ClearBlanks(stage);
        stage.GetComponent<PlayController>().UIPlay.BossIncoming.gameObject.SetActive(false);
        var button = stage.GetComponent<PlayController>().UIPlay.ButtonActivePowercore;
        var go = SceneFiller.NewObject("Flash", button.transform, true);
        var flash = go.AddComponent<FlashEfffect>();
        flash.Image = button.GetComponent<Image>();
        flash.Flash = go.AddComponent<Image>();
    }
}
