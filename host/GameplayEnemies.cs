/*
 * Builds the play assets for bullets, rockets, enemies, bosses and meteors. Each builder passes a
 * name and a setup callback to Play, and the callback adds components and child objects to the
 * root it is given. Enemy, boss and meteor builders read their numbers from the static tables by
 * index, while bullets are chosen by key string, so an index must match a table row and a key must
 * match a switch case. Builders call one another: bombs, big bullets and mines build the bullets
 * they release, a carrier builds a Fighter, and every enemy and boss weapon comes from EnemyPart.
 * BossAsset lays out the parts and fills MainParts before BossExtras reaches into them by index.
 */
using UnityEngine;

/// <summary>
/// The play content's enemies, bosses, bullets, rockets and meteors.
/// </summary>
public sealed partial class Content
{
    // Enemy kinds, as indexed by the stage rule and the endless prefab.
    private const int Fighter = 0, Raider = 1, Shielded = 2, Mine = 3, Plane = 4, Tower = 5, Orb = 6, Carrier = 7,
        Gunship = 8, FlameTower = 9, TwinTower = 10;

    /// <summary>Enemy kinds: class, type, HP (a tenth more each level), gold, path speed, body
    /// size, drop rate on death (%), damage when rammed.</summary>
    private static readonly (string Name, Type Class, CharacterType Type, int Hp, int Gold, float Speed, float Size, int Drop, int Impact)[] EnemyKinds =
    {
        ("Fighter", typeof(Enemy), CharacterType.ENEMY_SMALL, 30, 2, 2.4f, 0.8f, 6, 20),
        ("Raider", typeof(Enemy), CharacterType.ENEMY_SMALL, 40, 3, 2.6f, 0.8f, 7, 20),
        ("Shielded", typeof(Enemy), CharacterType.ENEMY_SMALL, 35, 3, 2.2f, 0.9f, 8, 20),
        ("Mine", typeof(DeadBulletEnemy), CharacterType.ENEMY_SMALL, 35, 3, 2.0f, 0.8f, 6, 25),
        ("Plane", typeof(Enemy), CharacterType.ENEMY_PLANE_MEDIUM, 220, 8, 1.8f, 1.4f, 25, 30),
        ("Tower", typeof(Enemy), CharacterType.ENEMY_TOWER, 240, 8, 0.9f, 1.2f, 25, 30),
        ("Orb", typeof(Sphere), CharacterType.ENEMY_MEDIUM, 260, 10, 1.2f, 1.3f, 30, 30),
        ("Carrier", typeof(DeadSummonEnemy), CharacterType.ENEMY_MEDIUM, 200, 9, 1.4f, 1.4f, 30, 30),
        ("Gunship", typeof(Enemy), CharacterType.ENEMY_MEDIUM, 300, 12, 1.3f, 1.6f, 35, 30),
        ("FlameTower", typeof(Enemy), CharacterType.ENEMY_TOWER, 260, 9, 0.9f, 1.2f, 25, 30),
        ("TwinTower", typeof(Enemy), CharacterType.ENEMY_TOWER, 200, 12, 0.8f, 0.8f, 30, 30),
    };

    /// <summary>Bosses and mini bosses: class and number of parts (the counts their classes index).</summary>
    private static readonly (Type Class, int Parts)[] BossKinds =
    {
        (typeof(MiniBoss1), 5), (typeof(MiniBoss2), 7), (typeof(MiniBoss3), 4), (typeof(MiniBoss4), 4),
        (typeof(Boss7), 11), (typeof(Boss8), 14), (typeof(Boss9), 12),
    };

    /// <summary>Boss parts' weapons in turn: bullet, bullets a shot, interval.</summary>
    private static readonly (string Bullet, int Bullets, float Interval)[] BossGuns =
    {
        ("EnemyBullet", 3, 1.8f), ("EnemyHoming", 1, 2.8f), ("EnemyBig", 1, 3.2f), ("EnemySin", 2, 2.4f),
    };

    /// <summary>Meteorites (brown, small, purple, in MateoriteGroupType order): HP, speed,
    /// acceleration, damage, radius.</summary>
    private static readonly (int Hp, float Speed, float Acceleration, int Damage, float Radius)[] Meteors =
    {
        (30, 2.2f, 0.2f, 20, 0.5f), (12, 3f, 0.4f, 10, 0.3f), (45, 1.8f, 0.3f, 25, 0.45f),
    };

    // ---- Bullets ----

    private GameObject BulletAsset(string key)
    {
        // The switch picks the bullet component from the key. Any key not listed, such as
        // PlayerShard, falls to a plain StraightBullet, so a new key needs a case here to get any
        // other behaviour. The default size of 0.15 changes only for EnemyBig.
        return Play(key, root =>
        {
            // Only the Player prefix decides this flag, and it sets the collider shape and the
            // lifetime below. PlayerShard, for example, counts as a player bullet even though it
            // has no case of its own.
            bool player = key.StartsWith("Player");
            Bullet bullet;
            float size = 0.15f;
            switch (key)
            {
                case "PlayerHoming":
                    bullet = root.AddComponent<FollowTargetBullet2>();
                    break;
                case "PlayerRocket":
                    var rocket = root.AddComponent<FollowTargetBulletAdvance>();
                    rocket.OtherHit = Effect("Hit");
                    bullet = rocket;
                    break;
                case "PlayerKunai":
                    bullet = root.AddComponent<ReturnBullet>();
                    bullet.IsThrough = true;
                    var spin = Child(root, "Blade").AddComponent<KunaiRotation>();
                    spin.zSpeed = 720;
                    break;
                case "PlayerBomb":
                    var bomb = root.AddComponent<AutoExploBullet>();
                    // The bomb builds its shards through this same method. The recursion stops
                    // because PlayerShard lands in the default case and builds nothing further.
                    bomb.SubBulletPrefab = BulletAsset("PlayerShard");
                    (bomb.IsGrowSizeBullet, bomb.FromSize, bomb.MaxSize, bomb.SpeedGrow) = (true, 0.6f, 1.4f, 1.5f);
                    bullet = bomb;
                    break;
                case "PlayerExplo":
                    var explo = root.AddComponent<ExploBullet>();
                    explo.SubBulletPrefab = BulletAsset("PlayerShard");
                    bullet = explo;
                    break;
                case "PlayerStun":
                    bullet = root.AddComponent<FollowTargetBullet>();
                    bullet.IsStun = true;
                    break;
                case "PlayerMissile":
                    bullet = root.AddComponent<FollowTargetBullet>();
                    bullet.IsClear = true;
                    break;
                case "EnemyBig":
                    var big = root.AddComponent<BigBullet>();
                    // A big bullet carries plain enemy bullets as its sub bullets, so building
                    // EnemyBig also builds EnemyBullet.
                    big.SubBulletPrefab = BulletAsset("EnemyBullet");
                    bullet = big;
                    size = 0.3f;
                    break;
                case "EnemySin":
                    bullet = root.AddComponent<SinBullet>();
                    break;
                case "EnemyHoming":
                    bullet = root.AddComponent<FollowTargetBullet2>();
                    break;
                case "EnemyBullet":
                    bullet = root.AddComponent<EnemyStraightBullet>();
                    break;
                default:
                    bullet = root.AddComponent<StraightBullet>();
                    break;
            }
            if (key == "PlayerHoming" || key == "PlayerRocket" || key == "PlayerMissile")
            {
                // A trail: these are destroyed when done instead of going back to the pool.
                Child(root, "Trail").AddComponent<TrailRenderer>();
            }
            // Art gets twice and three times the size: 0.3 by 0.45 for the default 0.15, and 0.6
            // by 0.9 for EnemyBig's 0.3.
            bullet.SpriteRenderer = Art(root, size * 2, size * 3);
            // Player bullets get a tall box, size by three times size (0.15 by 0.45), while enemy
            // bullets pass Trigger a single size.
            bullet.BoxCollider2D = player ? Trigger(root, "Projectile", size, size * 3) : Trigger(root, "Projectile", size);
            bullet.BulletExplo = Effect("Hit");
            // A bomb bursts after 0.6 s into shards that reach a few units.
            bullet.TimeAlive = key == "PlayerBomb" ? 0.6f : key == "PlayerShard" ? 0.3f : key == "PlayerKunai" ? 2 : player ? 1 : 5;
        });
    }

    /// <summary>The rocket of a strike: it falls from above the screen onto the player.</summary>
    private GameObject RocketAsset()
    {
        return Play("Rocket", root =>
        {
            Art(root, 0.3f, 0.8f);
            Trigger(root, "Projectile", 0.3f, 0.8f);
            root.AddComponent<Projectile>();
            var rocket = root.AddComponent<RocketBullet>();
            rocket.PartInfo = new PartInfo
            {
                EnemyTarget = IngameType.MAIN_FIGHTER, Damage = 25, IncreaseDamage = 1, BulletSpeed = 6, BulletIncreaseSpeed = 0.05f,
                BulletMinSpeed = 4, BulletMaxSpeed = 14, BulletAccelSpeed = 4,
            };
            rocket.BulletExplo = Effect("Explosion");
            rocket.TimeAlive = 4;
            // The flame child sits 0.6 up from the rocket's middle, so its 0.5 tall art spans 0.35
            // to 0.85, just past the body's top edge at 0.4, which is the tail of a rocket falling
            // down. It fades at speed 0.1 towards 0.4.
            var flame = Child(root, "Flame", 0, 0.6f);
            Art(flame, 0.3f, 0.5f);
            var fade = flame.AddComponent<FadeObject>();
            (fade.Speed, fade.FadeTo) = (0.1f, 0.4f);
        });
    }

    // ---- Enemies ----

    private GameObject EnemyAsset(int kind)
    {
        // kind indexes EnemyKinds directly and also names the asset, so it must be one of the
        // constants 0 to 10. Any other value throws before Play is reached.
        var spec = EnemyKinds[kind];
        return Play(spec.Name, root =>
        {
            Art(root, spec.Size, spec.Size);
            // The collider is four fifths of the body: 0.64 for a Fighter's 0.8, and 1.28 for a
            // Gunship's 1.6.
            Trigger(root, "Enemy", spec.Size * 0.8f, spec.Size * 0.8f, true);
            // The row's Class is added as the component and cast to Enemy, so every class listed
            // in EnemyKinds must derive from Enemy, or this cast throws.
            var enemy = (Enemy)root.AddComponent(spec.Class);
            bool small = spec.Type == CharacterType.ENEMY_SMALL;
            // IncreaseHp uses integer division: 30 gives 3 for a Fighter, 35 gives 3 for a Mine,
            // and 300 gives 30 for a Gunship. Small enemies get DamagedDropRate 0 and no camera
            // shake; every other type gets 1 and the shake.
            enemy.CharacterInfo = new CharacterInfo
            {
                Id = kind, Name = spec.Name, Hp = spec.Hp, IncreaseHp = spec.Hp / 10, GoldEarn = spec.Gold, Speed = spec.Speed,
                DeadDropRate = spec.Drop, DamagedDropRate = small ? 0 : 1, CharacterType = spec.Type, IsShakeCamDead = !small,
            };
            enemy.ImpactDamage = spec.Impact;
            enemy.ImpactEffect = Effect("Hit");
            enemy.DestructionVFX = Effect(small ? "Explosion" : "BigExplosion");
            // The medium plane's bar is fixed at 0.85, where its size of 1.4 would otherwise give
            // 0.98. Every other kind takes 0.7 of its size, for example 0.56 for a Fighter or 1.12
            // for a Gunship.
            enemy.HpBar = HpBar(root, spec.Type == CharacterType.ENEMY_PLANE_MEDIUM ? 0.85f : spec.Size * 0.7f);
            var parts = enemy.MainParts;
            // Each case adds the kind's weapons using EnemyPart's argument order: name, x, y,
            // damage, interval, bullets a shot, bullet key. Every kind from 0 to 10 has a case, so
            // a new EnemyKinds row needs one too, or it gets no weapon.
            switch (kind)
            {
                case Fighter:
                    parts.Add(EnemyPart(root, "Gun", 0, -0.2f, 10, 2.2f, 1, "EnemyBullet"));
                    break;
                case Raider:
                    enemy.IsRotateBegin = true;
                    parts.Add(EnemyPart(root, "Gun", 0, -0.2f, 10, 2.5f, 1, "EnemySin"));
                    break;
                case Shielded:
                    var shield = Child(root, "EnemyShield");
                    Art(shield, 1.2f, 1.2f);
                    var fade = shield.AddComponent<FadeObject>();
                    (fade.Speed, fade.FadeTo) = (0.5f, 0.6f);
                    (enemy.Shield, enemy.ShieldAmount) = (shield, 40);
                    parts.Add(EnemyPart(root, "Gun", 0, -0.2f, 10, 2.4f, 2, "EnemyBullet"));
                    break;
                case Mine:
                    // This cast holds only while the Mine row names DeadBulletEnemy. The row and
                    // this case, with its eight death bullets, must change together.
                    var mine = (DeadBulletEnemy)enemy;
                    (mine.BulletPrefab, mine.BulletNum) = (BulletAsset("EnemyBullet"), 8);
                    parts.Add(EnemyPart(root, "Gun", 0, -0.2f, 8, 3f, 1, "EnemyBullet"));
                    break;
                case Plane:
                    parts.Add(EnemyPart(root, "Launcher", 0, -0.4f, 14, 2f, 1, "EnemyHoming"));
                    break;
                case Tower:
                    var turret = EnemyPart(root, "Turret", 0, 0, 12, 1.2f, 2, "EnemyBullet");
                    turret.gameObject.AddComponent<RotateFollowTarget>();
                    parts.Add(turret);
                    break;
                case Orb:
                    ((Sphere)enemy).SpeedRotate = 90;
                    parts.Add(EnemyPart(root, "Core", 0, 0, 10, 0.3f, 1, "EnemyBullet"));
                    break;
                case Carrier:
                    // The same rule ties this case to the Carrier row and DeadSummonEnemy. The
                    // carrier builds a Fighter asset through this method to summon two of them;
                    // that recursion ends because the Fighter case builds no enemy.
                    var carrier = (DeadSummonEnemy)enemy;
                    (carrier.EnemyPrefab, carrier.NumEnemy) = (EnemyAsset(Fighter), 2);
                    parts.Add(EnemyPart(root, "Gun", 0, -0.5f, 16, 2.2f, 1, "EnemyBig"));
                    break;
                case Gunship:
                    // The gunship's two parts are mirrored at x -0.6 and 0.6. The cannon fires one
                    // big bullet every 2.5 s, and the guns fire three plain bullets every 1.5 s.
                    parts.Add(EnemyPart(root, "Cannon", -0.6f, -0.3f, 14, 2.5f, 1, "EnemyBig"));
                    parts.Add(EnemyPart(root, "Guns", 0.6f, -0.3f, 10, 1.5f, 3, "EnemyBullet"));
                    break;
                case FlameTower:
                    var flamer = EnemyPart(root, "Flamer", 0, -0.3f, 10, 4f, 1, "EnemyBullet");
                    // The flame is placed 1.4 below the flamer part.
                    Flamethrower(flamer, -1.4f);
                    parts.Add(flamer);
                    break;
                case TwinTower:
                    // Only these two tower parts are hittable, with 150 HP each. They sit 4.4
                    // apart, although the tower body itself is only 0.8 wide.
                    parts.Add(EnemyPart(root, "TowerL", -2.2f, 0, 10, 1.8f, 1, "EnemyBullet", hittable: true, hp: 150));
                    parts.Add(EnemyPart(root, "TowerR", 2.2f, 0, 10, 1.8f, 1, "EnemyBullet", hittable: true, hp: 150));
                    var lightningGo = Child(root, "Lightning");
                    // The lightning child gets two line renderers and an edge collider set as a
                    // trigger, and it keeps a reference to this enemy.
                    var lightning = lightningGo.AddComponent<LightningStatic>();
                    (lightning.LineRenderer, lightning.LineRenderer2) = (Line(lightningGo, "Bolt1"), Line(lightningGo, "Bolt2"));
                    lightning.EdgeCollider2D = lightningGo.AddComponent<EdgeCollider2D>();
                    lightning.EdgeCollider2D.isTrigger = true;
                    lightning.Enemy = enemy;
                    break;
            }
        });
    }

    /// <summary>An enemy's weapon part: its shooter faces down (angle 180) unless told; a hittable
    /// part has its own collider on the Enemy layer and health, another has neither.</summary>
    private MainPart EnemyPart(GameObject parent, string name, float x, float y, int damage, float interval, int bullets, string bullet,
        float angle = 180, bool hittable = false, int hp = 100)
    {
        var go = Child(parent, name, x, y);
        var part = go.AddComponent<MainPart>();
        // Bullet speed follows the bullet key: 3 for EnemyBig, 3.5 for EnemyHoming, and 4.5 for
        // everything else, so EnemySin and EnemyBullet share 4.5.
        float speed = bullet == "EnemyBig" ? 3 : bullet == "EnemyHoming" ? 3.5f : 4.5f;
        // A part that is not hittable is given 0 health, so hp matters only when hittable is true.
        part.PartInfo = Weapon(0, PartType.MAIN, false, damage, interval, bullets, speed, hittable ? hp : 0);
        if (hittable)
        {
            Art(go, 0.8f, 0.8f);
            Trigger(go, "EnemyMainPart", 0.7f, 0.7f, true);
        }
        // Every part uses the Straight shooter with the angle passed in; boss parts vary that
        // angle per part.
        Shooter(go, "Straight", bullet, 1, angle, 0.3f);
        return part;
    }

    /// <summary>A flame under the part, lit for 3 s a second after each of its shots; the part's
    /// body blinks before it.</summary>
    private void Flamethrower(MainPart part, float y)
    {
        // The Alive child becomes the part's AliveBody. The flame child gets a trigger with a null
        // layer argument and a Flamethrower that holds the part.
        var alive = Child(part.gameObject, "Alive");
        Art(alive, 0.8f, 0.8f);
        part.AliveBody = alive;
        var flameGo = Child(part.gameObject, "Flame", 0, y);
        Art(flameGo, 0.6f, 2.2f);
        Trigger(flameGo, null, 0.6f, 2.2f);
        flameGo.AddComponent<Flamethrower>().MainPart = part;
    }

    /// <summary>A boss: its body, part 0 in the middle and the others around it, hidden and
    /// brought in by its class. The tutorial's boss cannot be beaten.</summary>
    private GameObject BossAsset(int index, bool tutorial = false)
    {
        // index picks a BossKinds row from 0 to 6. The tutorial variant gets its own asset name,
        // for example MiniBoss1Tutorial, so both versions of one boss can be built.
        var spec = BossKinds[index];
        string name = spec.Class.Name + (tutorial ? "Tutorial" : string.Empty);
        return Play(name, root =>
        {
            Art(root, 2.4f, 1.6f);
            // The body sits behind its parts, which take the player's shots first.
            ((BoxCollider2D)Trigger(root, "Enemy", 1.6f, 0.8f, true)).offset = new Vector2(0, 0.7f);
            var boss = (Boss)root.AddComponent(spec.Class);
            // Boss Ids start at 100, which keeps them apart from the enemy Ids 0 to 10. The
            // tutorial boss has 60000 HP instead of 2500.
            boss.CharacterInfo = new CharacterInfo
            {
                Id = 100 + index, Name = name, Hp = tutorial ? 60000 : 2500, IncreaseHp = 250, GoldEarn = 30, Speed = 1,
                DeadDropRate = 100, DamagedDropRate = 1, CharacterType = CharacterType.ENEMY_MEDIUM, IsShakeCamDead = true,
            };
            boss.ImpactDamage = 40;
            boss.ImpactEffect = Effect("Hit");
            boss.DestructionVFX = Effect("BigExplosion");
            boss.HpBar = HpBar(root, 1.1f);
            boss.SkeletonAnimation = Skeleton(root);
            // The tutorial multiplies every part's damage by 4, so 10 becomes 40.
            int scale = tutorial ? 4 : 1;

            var holder = root;
            GameObject top = null;
            // Only Boss7 splits into a body and a top: its parts 1 to 8 go under GoBody and parts
            // 9 and up go under GoTop. With 11 parts, that puts parts 9 and 10 on the top.
            if (boss is Boss7 boss7)
            {
                boss7.GoBody = Child(root, "GoBody");
                top = boss7.GoTop = Child(root, "GoTop", 0, 0.8f);
                boss7.SkeletonAnimationTop = Skeleton(top, "TopBody");
                holder = boss7.GoBody;
            }
            for (int i = 0; i < spec.Parts; i++)
            {
                // Guns cycle through BossGuns by i % 4, so part 5 uses the same weapon as part 1.
                // Part 0 ignores this and always shoots three plain bullets every 1.6 s.
                var gun = BossGuns[i % BossGuns.Length];
                // k counts the side parts from 0: even k goes left (side -1), odd k goes right,
                // and each pair shares a row. For i = 0, k is -1, and C# gives -1 % 2 = -1 and row
                // 0; part 0's position and angle are fixed anyway.
                int k = i - 1, side = k % 2 == 0 ? -1 : 1, row = k / 2;
                // Rows 0, 1 and 2 step outwards at 0.7, 1.3 and 1.9, and row 3 wraps back to 0.7;
                // y drops 0.2 per step and 0.5 per wrap. For example, i = 6 gives k = 5, right
                // side, row 2, so x = 1.9 and y = -0.6; i = 8 gives row 3, so x = 0.7 and y =
                // -0.7.
                float x = i == 0 ? 0 : side * (0.7f + 0.6f * (row % 3));
                float y = i == 0 ? -0.6f : -0.2f - 0.5f * (row / 3) - 0.2f * (row % 3);
                // Part 0 always hangs from the root. The others hang from the holder, except parts
                // 9 and up on a boss that has a top.
                var parent = top != null && i >= 9 ? top : i == 0 ? root : holder;
                // Top parts drop the row layout and sit at x -0.6 or 0.6 by side: part 9 (k = 8)
                // goes on the left and part 10 on the right.
                if (parent == top)
                {
                    (x, y) = (side * 0.6f, 0);
                }
                // Outer parts tilt their aim outwards by 12 degrees per step: a right part in row
                // 1 aims at 168, and a left one at 192. All boss parts are hittable, the middle
                // one with 450 HP and the others with 150.
                var part = EnemyPart(parent, "Part" + i, x, y, 10 * scale, i == 0 ? 1.6f : gun.Interval, i == 0 ? 3 : gun.Bullets,
                    i == 0 ? "EnemyBullet" : gun.Bullet, i == 0 ? 180 : 180 - side * 12 * (row % 3), true, i == 0 ? 450 : 150);
                boss.MainParts.Add(part);
            }
            // BossExtras indexes MainParts, so it has to run after the loop has filled them.
            BossExtras(boss);
        });
    }

    private void BossExtras(Boss boss)
    {
        var parts = boss.MainParts;
        // The part indexes here rely on BossKinds' counts: MiniBoss2's 7 parts reach parts[6],
        // Boss8's 14 reach parts[7], and Boss9's 12 reach parts[4]. MiniBoss1 and Boss7 match no
        // case and get nothing extra.
        switch (boss)
        {
            case MiniBoss2 _:
                // Side parts 1 and 2 each get a shield of 150, and parts 5 and 6 get
                // flamethrowers.
                foreach (var i in new[] { 1, 2 })
                {
                    var shield = Child(parts[i].gameObject, "PartShield");
                    Art(shield, 1, 1);
                    parts[i].ShieldPart = shield;
                    parts[i].ShieldAmount = 150;
                }
                Flamethrower(parts[5], -1.4f);
                Flamethrower(parts[6], -1.4f);
                break;
            case MiniBoss3 _:
                // Every part except the middle one spins at speed 45.
                foreach (var part in parts.Skip(1))
                {
                    part.gameObject.AddComponent<RotateObject>().Speed = 45;
                }
                break;
            case MiniBoss4 four:
                foreach (var i in new[] { 2, 3 })
                {
                    // Parts 2 and 3 leave their row places for (-1.5, -1) and (1.5, -1), and each
                    // gets an Alive body.
                    parts[i].transform.localPosition = new Vector3(i == 2 ? -1.5f : 1.5f, -1, 0);
                    var alive = Child(parts[i].gameObject, "Alive");
                    Art(alive, 0.8f, 0.8f);
                    parts[i].AliveBody = alive;
                }
                // The eye points sit at (-0.4, 0.3) and (0.4, 0.3) on the boss, and four line
                // renderers are made for it.
                four.EyeConnect1 = Child(boss.gameObject, "EyeConnect1", -0.4f, 0.3f).transform;
                four.EyeConnect2 = Child(boss.gameObject, "EyeConnect2", 0.4f, 0.3f).transform;
                four.LineRendererL = Line(boss.gameObject, "LineL");
                four.LineRendererL2 = Line(boss.gameObject, "LineL2");
                four.LineRendererR = Line(boss.gameObject, "LineR");
                four.LineRendererR2 = Line(boss.gameObject, "LineR2");
                break;
            case Boss8 _:
                EnemyLaser(parts[2]);
                // Boss8 has a laser on part 2 and a separate beam from part 7, whose LaserHit
                // child is 2.5 below the beam object.
                var beamGo = Child(parts[7].gameObject, "Beam");
                var beam = beamGo.AddComponent<LaserRenderer>();
                beam.LineRenderer = Line(beamGo, "Line");
                beam.LaserStart = Child(beamGo, "LaserStart", 0, -0.3f);
                beam.LaserHit = Child(beamGo, "LaserHit", 0, -2.5f);
                beam.EffectHit = Effect("Hit");
                break;
            case Boss9 _:
                EnemyLaser(parts[3]);
                EnemyLaser(parts[4]);
                break;
        }
    }

    /// <summary>A laser beam straight down from the part, hurting the player who stays in it; hidden
    /// until the part's shooter prepares it.</summary>
    private void EnemyLaser(MainPart part)
    {
        var go = Child(part.gameObject, "Laser");
        var laser = go.AddComponent<EnemyLaser>();
        laser.MainPart = part;
        laser.LineRenderer = Line(go, "Beam");
        laser.LaserStart = Child(go, "LaserStart", 0, -0.3f);
        laser.LaserHit = Child(go, "LaserHit", 0, -13);
        laser.LaserStartEffect = Child(go, "LaserStartEffect", 0, -0.3f);
        // The box is 12.7 tall and centred 6.65 down, so it spans from -0.3 to -13, the same
        // places as LaserStart and LaserHit.
        var collider = (BoxCollider2D)Trigger(go, null, 0.4f, 12.7f);
        collider.offset = new Vector2(0, -6.65f);
        // The laser object starts inactive.
        go.SetActive(false);
    }

    // ---- Meteors ----

    private GameObject MeteorAsset(int kind)
    {
        return Play("Meteor" + kind, root =>
        {
            var spec = Meteors[kind];
            Trigger(root, "Meteorite", spec.Radius);
            var meteor = root.AddComponent<Meteorite>();
            // IncreaseHp is a sixth by integer division (30 gives 5, 12 gives 2, 45 gives 7).
            // MaxSpeed is three times the start speed, for example 6.6 for the first meteor's 2.2.
            meteor.MeteoriteInfo = new MeteoriteInfo
            {
                Hp = spec.Hp, IncreaseHp = spec.Hp / 6, Speed = spec.Speed, Acceleration = spec.Acceleration, MaxSpeed = spec.Speed * 3,
                Damage = spec.Damage, IncreaseDamage = 1,
            };
            meteor.TimeAlive = 7;
            meteor.DestructionVFX = Effect("Explosion");
            meteor.Body = Child(root, "Body");
            // The body art matches the collider's diameter, 1 for radius 0.5. It sits on a child
            // that spins at 30, while the root keeps the collider.
            Art(meteor.Body, spec.Radius * 2, spec.Radius * 2);
            meteor.Body.AddComponent<RotateObject>().Speed = 30;
        });
    }

    /// <summary>A meteor shower: rows across the screen, or (the second kind) a slanting band.</summary>
    private GameObject MeteorGroupAsset(bool slanting)
    {
        return Play(slanting ? "MeteorShower2" : "MeteorShower", root =>
        {
            // Both shower kinds get the same three meteor assets, with entry i built from
            // Meteors[i]; they differ only in the group component.
            var meteors = Enumerable.Range(0, Meteors.Length).Select(MeteorAsset).ToArray();
            if (slanting)
            {
                root.AddComponent<MeteoriteGroup2>().MeteoriteOjs = meteors;
            }
            else
            {
                root.AddComponent<MeteoriteGroup>().MeteoriteOjs = meteors;
            }
        });
    }
}
