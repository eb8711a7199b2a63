using UnityEngine;

/// <summary>
/// The play content's paths, stages, the endless prefab, backgrounds, items and effects.
/// </summary>
public sealed partial class Content
{
    /// <summary>Paths of small waves, in world units: they come in above the top of the view
    /// (y 6.4) and leave it. Lines 1 and 4 turn the ships along the path.</summary>
    private static readonly float[][] SmallLines =
    {
        new[] { -2.8f, 7.2f, -2.8f, 3, 0, 1, 2.8f, -1, 2.8f, -7.5f },
        new[] { -3f, 7.2f, -1, 2, 0, -1, 1, 2, 3, 7.2f },
        new[] { 1.5f, 7.2f, -2.5f, 4, 2.5f, 1.5f, -2.5f, -1, 2.5f, -3.5f, 0, -7.5f },
        new[] { -1.2f, 7.2f, -1.2f, -7.5f },
        new[] { -3.5f, 7.2f, -1, 4, 1.5f, 3, 1.5f, 0.5f, -1, 0.5f, -1, 3, 2, 5.5f, 3.8f, 7.2f },
    };

    /// <summary>The stage index from which each enemy kind comes in.</summary>
    private static readonly int[] KindFrom = { 0, 1, 2, 3, 4, 5, 6, 7, 9, 11, 13 };

    private static readonly Color[] BorderColors = { new Color(0.2f, 0.5f, 1f), new Color(1f, 0.4f, 0.2f), new Color(0.5f, 1f, 0.4f) };

    // ---- Paths ----

    private GameObject LineAsset(string name, float[] points, bool rotate = false, bool loop = false, bool boss = false)
    {
        return Play(name, root =>
        {
            var line = root.AddComponent<WaveLine>();
            (line.RotationByPath, line.Loop, line.IsBoss) = (rotate, loop, boss);
            for (int i = 0; i < points.Length / 2; i++)
            {
                Child(root, "P" + i, points[2 * i], points[2 * i + 1]);
            }
        });
    }

    private GameObject SmallLine(int i) => LineAsset("SmallLine" + i, SmallLines[i], i == 1 || i == 4);

    /// <summary>Medium ships come in and circle over the upper screen until shot down.</summary>
    private GameObject MediumLine(int i)
    {
        float x = (i - 1) * 1.5f;
        return LineAsset("MediumLine" + i, new[] { x, 7.5f, x, 3.2f, x - 1.4f, 2.4f, x, 1.6f, x + 1.4f, 2.4f, x, 3.2f }, loop: true);
    }

    /// <summary>Towers stand on the ground and scroll down with it.</summary>
    private GameObject TowerLine(int i) => LineAsset("TowerLine" + i, new[] { (i - 1) * 2f, 7.5f, (i - 1) * 2f, -8.5f });

    private GameObject TwinLine() => LineAsset("TwinLine", new[] { 0, 7.5f, 0, -8.5f });

    /// <summary>Planes dive through the screen, turned along their way.</summary>
    private GameObject PlaneLine(int i)
    {
        float x = (i - 1) * 2.4f;
        return LineAsset("PlaneLine" + i, new[] { x, 7.4f, x, 2, x * 0.4f, -1, x * 0.4f, -7.5f }, rotate: true);
    }

    /// <summary>The boss comes down to the upper screen and sways there.</summary>
    private GameObject BossLine() => LineAsset("BossLine", new[] { 0, 8.5f, 0, 3.5f, -1.8f, 3, 0, 2.5f, 1.8f, 3, 0, 3.5f }, loop: true, boss: true);

    private GameObject LineFor(int kind, int seed)
    {
        switch (EnemyKinds[kind].Type)
        {
            case CharacterType.ENEMY_SMALL: return SmallLine(seed % SmallLines.Length);
            case CharacterType.ENEMY_PLANE_MEDIUM: return PlaneLine(seed % 3);
            case CharacterType.ENEMY_TOWER: return kind == TwinTower ? TwinLine() : TowerLine(seed % 3);
            default: return MediumLine(seed % 3);
        }
    }

    // ---- Stages ----

    /// <summary>A campaign stage (n from 0), or the tutorial (n = -1).</summary>
    private GameObject StageAsset(int n)
    {
        return Play("Stage" + (n + 1), root =>
        {
            var level = root.AddComponent<LevelController>();
            level.Level = Math.Max(n, 0);
            level.BackgroundPrefab = BackgroundAsset(Math.Max(n, 0) % BorderColors.Length);
            level.BombRocketPrefab = RocketAsset();
            level.enemyWaves = n < 0 ? TutorialWaves() : StageWaves(n);
        });
    }

    private static EnemyWaves Wave(float wait, GameObject enemy, GameObject line, int count, float gap, bool flip = false, bool sure = false)
    {
        return new EnemyWaves
        {
            TimeWait = wait, EnemyPrefab = enemy, TempWave = line, NumberOfEnemy = count, TimeBettween2Enemy = gap,
            IsFlipHorizontal = flip, IsSureItem = sure,
        };
    }

    /// <summary>Stage n: 4 waves plus one every 5 stages, small waves and (from stage 5) heavier
    /// ones in turn, of the kinds come in so far, a kind's first stage showing it in wave 1;
    /// small waves grow with n; a meteor shower mid-stage every third stage; a mini boss at the
    /// end of stages 5, 15, 25..., a boss at the end of stages 10, 20... The last wave is small and
    /// of five or more: the stage counts its last wave as come a second after it starts, and only a
    /// kill after that can win it.</summary>
    private EnemyWaves[] StageWaves(int n)
    {
        var kinds = Enumerable.Range(0, EnemyKinds.Length).Where(k => KindFrom[k] <= n).ToList();
        var small = kinds.Where(k => EnemyKinds[k].Type == CharacterType.ENEMY_SMALL).ToList();
        var heavy = kinds.Except(small).ToList();
        int count = 4 + n / 5;
        var waves = new List<EnemyWaves>();
        for (int i = 0; i < count; i++)
        {
            bool flip = i % 2 == 1;
            float wait = i == 0 ? 2 : i % 2 == 0 && heavy.Count > 0 ? 6 : 5;
            if (n >= 2 && n % 3 == 2 && i == count / 2)
            {
                // For a shower, TimeBettween2Enemy is the number of rows.
                waves.Add(Wave(wait, MeteorGroupAsset(n % 2 == 1), null, 0, 2 + n / 15, flip));
                continue;
            }
            int kind = i == 1 && KindFrom.Contains(n) ? Array.IndexOf(KindFrom, n)
                : i % 2 == 1 && heavy.Count > 0 && i < count - 1 ? heavy[(n + i / 2) % heavy.Count] : small[(n + i / 2) % small.Count];
            var type = EnemyKinds[kind].Type;
            int number = type == CharacterType.ENEMY_SMALL ? (i == count - 1 ? 5 : 4) + Math.Min(n / 8, 4) : type == CharacterType.ENEMY_TOWER ? 1 : 1 + n / 25;
            waves.Add(Wave(wait, EnemyAsset(kind), LineFor(kind, i + n), number, type == CharacterType.ENEMY_SMALL ? 0.3f : 1.5f, flip, i == count - 2));
        }
        if ((n + 1) % 10 == 0)
        {
            waves.Add(Wave(3, BossAsset(4 + ((n + 1) / 10 - 1) % 3), BossLine(), 1, 0));
        }
        else if ((n + 1) % 5 == 0)
        {
            waves.Add(Wave(3, BossAsset((n + 1) / 10 % 4), BossLine(), 1, 0));
        }
        return waves.ToArray();
    }

    /// <summary>The tutorial: three easy waves, then a boss too strong to beat, since the
    /// tutorial ends when the ship is blown up.</summary>
    private EnemyWaves[] TutorialWaves()
    {
        return new[]
        {
            Wave(2, EnemyAsset(Fighter), SmallLine(0), 4, 0.3f),
            Wave(4, EnemyAsset(Fighter), SmallLine(0), 4, 0.3f, true, true),
            Wave(5, EnemyAsset(Raider), SmallLine(2), 4, 0.3f),
            Wave(5, BossAsset(4, true), BossLine(), 1, 0),
        };
    }

    /// <summary>The endless mode: its enemies by kind, each kind's paths, the backgrounds it
    /// changes between, the cloud that covers a change.</summary>
    private GameObject EndlessAsset()
    {
        return Play("Endless", root =>
        {
            var endless = root.AddComponent<EndlessController>();
            endless.Cloud = Effect("Cloud");
            endless.BackgroundPrefab = Enumerable.Range(0, BorderColors.Length).Select(BackgroundAsset).ToArray();
            endless.BombRocketPrefab = RocketAsset();
            endless.EnemySmall = new[] { Fighter, Raider, Shielded, Mine }.Select(EnemyAsset).ToArray();
            endless.EnemyTower = new[] { Tower, FlameTower }.Select(EnemyAsset).ToArray();
            endless.EnemyFighterMedium = new[] { Gunship, Orb, Carrier }.Select(EnemyAsset).ToArray();
            endless.Enemy2Tower = new[] { EnemyAsset(TwinTower) };
            endless.EnemyPlanMedium = new[] { EnemyAsset(Plane) };
            endless.EnemySmallLine = Enumerable.Range(0, SmallLines.Length).Select(SmallLine).ToArray();
            endless.EnemyTowerLine = Enumerable.Range(0, 3).Select(TowerLine).ToArray();
            endless.EnemyFighterMediumLine = Enumerable.Range(0, 3).Select(MediumLine).ToArray();
            endless.Enemy2TowerLine = new[] { TwinLine() };
            endless.EnemyPlanMediumLine = Enumerable.Range(0, 3).Select(PlaneLine).ToArray();
        });
    }

    /// <summary>A background: the land and two cloud layers, each two screens high scrolling
    /// down, shifted against the ship's x.</summary>
    private GameObject BackgroundAsset(int i)
    {
        return Play("Background" + i, root =>
        {
            var parallax = root.AddComponent<ParallaxBackground>();
            parallax.BorderColor = BorderColors[i];
            root.AddComponent<UnityEngine.Rendering.SortingGroup>();
            parallax.Land = Layer(root, "Land", -1);
            parallax.Cloud1 = Layer(root, "Cloud1", -2);
            parallax.Cloud2 = Layer(root, "Cloud2", -3);
        });
    }

    private static Transform Layer(GameObject background, string name, float speed)
    {
        var layer = Child(background, name);
        for (int j = 0; j < 2; j++)
        {
            var tile = Child(layer, name + j, 0, 12.8f * j);
            Art(tile, 7.2f, 12.8f);
            tile.AddComponent<DirectMoving>().speed = speed;
            tile.AddComponent<RepeatingBackground>().verticalSize = 12.8f;
        }
        return layer.transform;
    }

    // ---- Items and effects ----

    /// <summary>An item drifting slowly down: coins spin, power-ups pulse, the aura turns.</summary>
    private GameObject ItemAsset(ItemType type)
    {
        return Play("Item" + type, root =>
        {
            Trigger(root, null, 0.35f);
            var item = type == ItemType.REGEN ? root.AddComponent<RegenItem>() : root.AddComponent<ItemObject>();
            item.ItemType = type;
            root.AddComponent<DirectMoving>().speed = -0.6f;
            if (type == ItemType.COIN)
            {
                var coin = Child(root, "Coin");
                var spin = coin.AddComponent<SpriteSheetEff>();
                spin.SpriteRenderer = item.SpriteRenderer = Art(coin, 0.3f, 0.3f);
                spin.Speed = 0.08f;
                return;
            }
            item.SpriteRenderer = Art(root, 0.6f, 0.6f);
            if (type == ItemType.POWER_UP)
            {
                var glow = Child(root, "Glow");
                Art(glow, 0.8f, 0.8f);
                var yoyo = glow.AddComponent<YoyoScaleObject>();
                (yoyo.TimeScale, yoyo.ScaleTo) = (0.4f, 1.2f);
            }
            else if (type == ItemType.AURA)
            {
                var ring = Child(root, "Ring");
                Art(ring, 0.9f, 0.9f);
                ring.AddComponent<RotateObject>().Speed = 180;
            }
        });
    }

    /// <summary>The clear booster's wave, growing from the ship to twelve times its size: over
    /// the whole screen, up to its top corners.</summary>
    private GameObject ClearEnemyAsset()
    {
        return Play("ClearEnemy", root =>
        {
            Trigger(root, null, 1);
            root.AddComponent<ClearEnemy>().SpriteRenderer = Art(root, 2, 2);
        });
    }

    /// <summary>Effects: hits and explosions play their frames and light up, then go; the stun
    /// turns over a stunned enemy; the cloud covers the endless mode's change of background.</summary>
    private GameObject Effect(string kind)
    {
        return Play("Fx" + kind, root =>
        {
            var art = Art(root);
            switch (kind)
            {
                case "Hit":
                case "Explosion":
                case "BigExplosion":
                    var frames = root.AddComponent<SpriteSheetEff>();
                    (frames.SpriteRenderer, frames.Speed) = (art, 0.05f);
                    root.AddComponent<AutoDestroy>().DestructionTime = kind == "Hit" ? 0.3f : kind == "Explosion" ? 0.8f : 1.5f;
                    var light = Child(root, "Light");
                    light.AddComponent<Light>();
                    if (kind == "Hit")
                    {
                        light.AddComponent<MagicArsenal.MagicLightFade>().life = 0.2f;
                    }
                    else if (kind == "Explosion")
                    {
                        light.AddComponent<lightScript>();
                    }
                    else
                    {
                        light.AddComponent<lightScriptLong>();
                        Child(root, "Debris").AddComponent<MagicArsenal.MagicRotation>().rotateVector = new Vector3(0, 0, 200);
                    }
                    break;
                case "Buff":
                    var yoyo = root.AddComponent<YoyoScaleObject>();
                    (yoyo.TimeScale, yoyo.ScaleTo) = (0.25f, 1.5f);
                    root.AddComponent<AutoDestroy>().DestructionTime = 1;
                    break;
                case "Stun":
                    root.AddComponent<RotateObject>().Speed = 360;
                    break;
                case "Sparkle":
                    var sparkle = root.AddComponent<SpriteSheetEff>();
                    (sparkle.SpriteRenderer, sparkle.Speed) = (art, 0.1f);
                    break;
                case "Cloud":
                    root.AddComponent<DirectMoving>().speed = -4;
                    var fade = root.AddComponent<FadeObject>();
                    (fade.Speed, fade.FadeTo) = (1, 0.6f);
                    root.AddComponent<AutoDestroy>().DestructionTime = 8;
                    break;
            }
        });
    }
}
