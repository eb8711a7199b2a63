using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules the play content rests on, through the game's classes in a running stage: damage by
/// level, cards and ranks; drops; boss parts coming in turn; shields and stuns; power cores.
/// </summary>
public class ContentTests
{
    private static PlayController Play => BaseController.PlayController;

    private static MainFighter Fighter => Player.Instance.MainFighter;

    private static PlayController Prefab => GameController.ScreenManager.PlayPrefab.GetComponent<PlayController>();

    private static EndlessController Endless => Prefab.EndlessPrefabs.GetComponent<EndlessController>();

    private static Profile Profile => GameRun.Data.PlayerProfile;

    /// <summary>Stage 1 opened from the stage map, its waves stopped and the ship holding its fire,
    /// so that a test brings in only what it needs; the hints of the first hit and pick-ups seen.</summary>
    private static GameRun Stage(Action<DataGame> setUp = null)
    {
        var run = GameRun.AtMainMenu(data =>
        {
            GameRun.NoHints(data);
            setUp?.Invoke(data);
        });
        run.StartStage(1);
        Object.FindObjectOfType<LevelController>().StopAllCoroutines();
        Fighter.IsShoot = false;
        Assert.Empty(Play.ListEnemy);
        return run;
    }

    /// <summary>An enemy standing where it is put, at its level, counted by the stage.</summary>
    private static T Place<T>(GameObject prefab, float x, float y, int level = 0) where T : Enemy
    {
        var enemy = Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity).GetComponent<T>();
        enemy.SetLevel(level);
        enemy.gameObject.SetActive(true);
        Play.ListEnemy.Add(enemy);
        return enemy;
    }

    /// <summary>An enemy brought in on a line as a wave brings it.</summary>
    private static T Bring<T>(GameObject prefab, GameObject line, int level = 0) where T : Enemy
    {
        var enemy = Object.Instantiate(prefab).GetComponent<T>();
        var path = enemy.gameObject.AddComponent<FollowThePath>();
        var wave = line.GetComponent<WaveLine>();
        (path.Loop, path.RotationByPath, path.Enemy) = (wave.Loop, wave.RotationByPath, enemy);
        enemy.SetLevel(level);
        path.SetPath(line.GetComponentsInChildren<Transform>(true).Skip(1).ToArray(), false);
        enemy.gameObject.SetActive(true);
        Play.ListEnemy.Add(enemy);
        return enemy;
    }

    private static void Kill(IngameObject target) => target.OnHit(target.CurrentHearth + 1);

    private static int Count(ItemType type) => Play.ListItem.Count(item => item && item.ItemType == type);

    private static void ClearItems()
    {
        foreach (var item in Play.ListItem.Where(item => item))
        {
            Object.Destroy(item.gameObject);
        }
        Play.ListItem.Clear();
    }

    private static void UnlockCard(CardType card)
    {
        for (int i = 0; i < 3; i++)
        {
            Profile.CardsInfo[(int)card].IsUnlock[i] = true;
        }
    }

    private static bool Stunned(Enemy enemy) => enemy.GetComponentsInChildren<Transform>()
        .Any(child => child.name.StartsWith(GameController.PrefabController.StunEffect.name));

    [Fact]
    public void PartsHitByTheirLevelRaisedByCardsAndRanksAndTheirShotsComeFromThePool()
    {
        var run = Stage(data => (data.PlayerProfile.ShipParts[0].Level, data.PlayerProfile.TinyParts[0].Level) = (5, 3));
        var main = Fighter.MainParts[0];
        var tiny = Player.Instance.TinyL;
        float mainDamage = main.PartInfo.Damage + main.PartInfo.IncreaseDamage * 5;
        float tinyDamage = tiny.PartInfo.Damage + tiny.PartInfo.IncreaseDamage * 3;
        Assert.Equal(mainDamage, main.GetDamage(), 3);
        Assert.Equal(tinyDamage, tiny.GetDamage(), 3);

        // The damage cards add 5 + 10 + 15 percent; a ship of rank 1 doubles the ship's guns, a
        // tiny ship of rank 1 the tiny ships'; rank 2 of the other adds 30%, of the core 20%.
        UnlockCard(CardType.MAIN_SHIP_DAMAGE);
        UnlockCard(CardType.SUB_SHIP_DAMAGE);
        Profile.ShipParts[0].Rank = 1;
        Assert.Equal(mainDamage * 1.3f * 2, main.GetDamage(), 3);
        Assert.Equal(tinyDamage * 1.3f, tiny.GetDamage(), 3);
        Profile.ShipParts[0].Rank = Profile.TinyParts[0].Rank = Profile.PowerCoreParts[0].Rank = 2;
        Assert.Equal(mainDamage * 1.3f * 2 * 1.3f * 1.2f, main.GetDamage(), 2);
        Assert.Equal(tinyDamage * 1.3f * 2 * 1.3f * 1.2f, tiny.GetDamage(), 2);

        // An enemy's guns grow with its level alone.
        var enemy = Place<Enemy>(Endless.EnemySmall[0], 0, 9, level: 5);
        var gun = enemy.MainParts[0];
        Assert.Equal(gun.PartInfo.Damage + gun.PartInfo.IncreaseDamage * 5, gun.GetDamage(), 3);

        // A target over the ship's gun loses whole shots of that damage; the shots are reused.
        Fighter.IsImmortal = true;
        Player.Instance.TinyL.CharacterShooting.enabled = Player.Instance.TinyR.CharacterShooting.enabled = false;
        var target = Place<Enemy>(Endless.EnemySmall[0], Fighter.transform.position.x, Fighter.transform.position.y + 2);
        run.Do("wait 0.05");
        target.MaxHearth = target.CurrentHearth = 100000;
        Fighter.IsShoot = true;
        run.Do("wait 3");
        float shots = (100000 - target.CurrentHearth) / main.GetDamage();
        Assert.InRange(shots, 10, 20);
        Assert.Equal(Math.Round(shots), shots, 2);
        Assert.InRange(Object.FindObjectsOfType<Bullet>(true).Count(bullet => bullet.WeaponParrent == main), 1, 8);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ADroneFromItsItemShieldsTheShipUntilItsShieldOrItsTimeRunsOut()
    {
        var run = Stage();
        var player = Player.Instance;
        Drone Collect()
        {
            Play.ListItem.Add(GameController.PrefabController.CreateDroneItem(Fighter.transform.position, 2));
            run.Do("wait 0.5");
            Assert.True(player.Drone && !player.Drone.IsDead);
            return player.Drone;
        }

        // Its shield, Value1 strong, takes the shots aimed at the ship.
        var drone = Collect();
        var shield = drone.PlayerShield.GetComponent<BulletproofShield>();
        Assert.Equal(drone.MainParts[0].PartInfo.Value1, shield.Shield);
        var gunner = Place<Enemy>(Endless.EnemySmall[0], Fighter.transform.position.x, 1);
        float hp = Fighter.CurrentHearth;
        run.Do("wait 5");
        Assert.True(shield.Shield < drone.MainParts[0].PartInfo.Value1);
        Assert.Equal(hp, Fighter.CurrentHearth);

        // Spent, it ends: the shield goes and the drone flies off.
        Object.Destroy(gunner.gameObject);
        shield.OnHit(shield.Shield);
        Assert.True(drone.IsDead && !shield.gameObject.activeSelf);
        run.Do("wait 1.6");
        Assert.False(drone);

        // Otherwise it ends after Value2 seconds.
        drone = Collect();
        run.Do("wait " + (drone.MainParts[0].PartInfo.Value2 - 1));
        Assert.False(drone.IsDead);
        run.Do("wait 1.2");
        Assert.True(drone.IsDead);
        run.Do("wait 1.6");
        Assert.False(drone);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void KillsOnScreenPayGoldAndItemsAtTheEnemysRateTheLuckyCardAndTheItemBands()
    {
        var run = Stage();
        Fighter.IsImmortal = true;
        var prefab = Endless.EnemySmall[0];
        var info = prefab.GetComponent<Enemy>().CharacterInfo;
        Assert.Equal(info.DeadDropRate, info.GetDeadDropRate());
        UnlockCard(CardType.LUCKY);
        Assert.Equal(info.DeadDropRate * 1.6f, info.GetDeadDropRate(), 3);

        // A kill on screen pays the enemy's gold in as many coins, and an item at its rate; one
        // off screen pays nothing.
        var sure = Place<Enemy>(prefab, -1, 2);
        var never = Place<Enemy>(prefab, 1, 2);
        var away = Place<Enemy>(prefab, 0, 9);
        (sure.CharacterInfo.DeadDropRate, never.CharacterInfo.DeadDropRate, away.CharacterInfo.DeadDropRate) = (100, 0, 100);
        int gold = info.GoldEarn;
        run.Do("wait 0.1");
        Kill(sure);
        Assert.Equal((gold, gold + 1), (Count(ItemType.COIN), Play.ListItem.Count));
        Kill(never);
        Assert.Equal((2 * gold, 2 * gold + 1), (Count(ItemType.COIN), Play.ListItem.Count));
        Kill(away);
        Assert.Equal(2 * gold + 1, Play.ListItem.Count);
        Assert.Equal(3, DataManager.Instance.MatchData.EnemyDestroy);

        // The stage's total counts the summons of every carrier in a wave.
        var level = Object.FindObjectOfType<LevelController>();
        var carrier = Endless.EnemyFighterMedium[2].GetComponent<DeadSummonEnemy>();
        level.enemyWaves = new[] { new EnemyWaves { EnemyPrefab = carrier.gameObject, NumberOfEnemy = 2 } };
        Assert.Equal(2 + 2 * carrier.NumEnemy, level.TotalEnemy());

        // At full health and no power-up, a drop is a power-up or, one at a time, an aura.
        ClearItems();
        var dropper = Place<Enemy>(prefab, 0, 3);
        for (int i = 0; i < 100; i++)
        {
            dropper.OnDropItem();
        }
        Assert.Equal(new[] { ItemType.POWER_UP, ItemType.AURA }, Play.ListItem.Select(item => item.ItemType).Distinct().OrderBy(type => type));
        Assert.Equal(1, Count(ItemType.AURA));

        // Hurt and powered up, regens come too, and one at a time a ship and a tiny ship other than
        // those flown, and a drone once both are there.
        ClearItems();
        Fighter.CurrentHearth = Fighter.MaxHearth / 2;
        Fighter.SetCurrentBooster(1);
        for (int i = 0; i < 300; i++)
        {
            dropper.OnDropItem();
        }
        Assert.True(Count(ItemType.REGEN) > 0);
        Assert.Equal((1, 1, 1, 1), (Count(ItemType.AURA), Count(ItemType.SHIP), Count(ItemType.TINY_SHIP), Count(ItemType.DRONE)));
        Assert.NotEqual(Player.Instance.CurrentShip, Play.ListItem.Single(item => item.ItemType == ItemType.SHIP).Id);
        Assert.NotEqual(Player.Instance.CurrentTinyShip, Play.ListItem.Single(item => item.ItemType == ItemType.TINY_SHIP).Id);

        // The explosions' lights fade on game time: they stay while time stands still.
        Time.timeScale = 0;
        Kill(Place<Enemy>(prefab, -1, 2));
        Kill(Place<Enemy>(Endless.EnemyFighterMedium[0], 1, 2));
        run.Do("wait 1");
        var lights = new Object[] { Object.FindObjectOfType<lightScript>(), Object.FindObjectOfType<lightScriptLong>() };
        Assert.All(lights, light => Assert.True(light));
        Time.timeScale = 1;
        run.Do("wait 1.3");
        Assert.All(lights, light => Assert.False(light));
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ABossBringsItsPartsInTurnEachDeathLeadingOnAndFallsWithThemAtTheEnd()
    {
        var run = Stage();
        Fighter.IsImmortal = true;
        var wave = Prefab.StagePrefabs[9].GetComponent<LevelController>().enemyWaves.Last();
        var boss = Bring<Boss7>(wave.EnemyPrefab, wave.TempWave);
        var parts = boss.MainParts.ToArray();
        string Shown() => string.Concat(parts.Select(part => !part ? 'x' : part.gameObject.activeInHierarchy ? 'o' : '.'));

        run.Do("wait 1");
        Assert.Equal("o..........", Shown());
        run.Do("wait 2.5");
        Assert.Equal("ooooo......", Shown());
        Kill(parts[3]);
        run.Do("wait 1.2");
        Assert.Equal("oooxooo....", Shown());
        Kill(parts[4]);
        Kill(parts[5]);
        run.Do("wait 1.2");
        Assert.Equal("oooxxxooo..", Shown());

        // With parts 1 to 8 down the top comes off the body, bringing the last two.
        foreach (var i in new[] { 1, 2, 6, 7 })
        {
            Kill(parts[i]);
        }
        run.Do("wait 1");
        Assert.Equal("oxxxxxxxo..", Shown());
        Kill(parts[8]);
        run.Do("wait 3.5");
        Assert.Equal("oxxxxxxxxoo", Shown());
        Assert.True(boss.GoTop.transform.localPosition.y < 0);

        Kill(boss);
        run.Do("wait 0.1");
        Assert.False(boss);
        Assert.True(parts.All(part => !part));
        Assert.Empty(Play.ListEnemy);
        Assert.Equal((1, 1), (DataManager.Instance.MatchData.BossDestroy, DataManager.Instance.MatchData.EnemyDestroy));
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void HomingShotsTurnToAnEnemyOffTheShipsLineAndKillIt()
    {
        var run = Stage(data => data.PlayerProfile.DefaultShip = 1);
        Player.Instance.TinyL.CharacterShooting.enabled = Player.Instance.TinyR.CharacterShooting.enabled = false;
        var position = Fighter.transform.position;
        var enemy = Place<Enemy>(Endless.EnemySmall[0], position.x + 2.5f, position.y + 4);
        enemy.IsShoot = false;
        Fighter.IsShoot = true;
        run.Do("wait 3");
        Assert.False(enemy);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void TheBossLaserWarnsThenHitsThenPausesInTurn()
    {
        var run = Stage();
        Fighter.IsImmortal = true;
        var wave = Prefab.StagePrefabs[19].GetComponent<LevelController>().enemyWaves.Last();
        var boss = Bring<Boss8>(wave.EnemyPrefab, wave.TempWave);
        var laser = boss.MainParts[2].GetComponentInChildren<EnemyLaser>(true);
        var collider = laser.GetComponent<BoxCollider2D>();
        // Off, warning (shown, harmless), beam (hurting), sampled every quarter second.
        string states = string.Empty;
        for (int i = 0; i < 56; i++)
        {
            states += !laser.gameObject.activeSelf ? '.' : collider.enabled ? 'B' : 'w';
            run.Do("wait 0.25");
        }
        Assert.Matches(@"^\.+w{3,4}B{11,12}\.+w{3,4}B", states);
        Assert.Contains("boss_laser", run.Log);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ShieldsTakeWholeHitsOnScreenUntilSpentAndStunsHoldEnemiesOnScreenForTheirTime()
    {
        var run = Stage(data => data.PlayerProfile.DefaultTinyShip = 3);
        Fighter.IsImmortal = true;

        // The shield holds 40 and 10 a level; it takes a hit whole, even one past what is left.
        var shielded = Place<Enemy>(Endless.EnemySmall[2], 0, 2, level: 2);
        var away = Place<Enemy>(Endless.EnemySmall[2], 0, 9, level: 2);
        run.Do("wait 0.1");
        float hp = shielded.CurrentHearth;
        shielded.OnHit(59);
        Assert.Equal(hp, shielded.CurrentHearth);
        Assert.True(shielded.Shield.activeSelf);
        shielded.OnHit(hp * 5);
        Assert.Equal(hp, shielded.CurrentHearth);
        Assert.False(shielded.Shield.activeSelf);
        shielded.OnHit(5);
        Assert.Equal(hp - 5, shielded.CurrentHearth);
        away.OnHit(5);
        Assert.Equal((hp - 5, true), (away.CurrentHearth, away.Shield.activeSelf));

        // A stun stops an enemy on screen and its guns for the time given; a tower keeps going
        // with the ground; off screen a stun does nothing.
        var small = Bring<Enemy>(Endless.EnemySmall[0], Endless.EnemyFighterMediumLine[1]);
        var tower = Bring<Enemy>(Endless.EnemyTower[0], Endless.EnemyTowerLine[1]);
        run.Do("wait 2");
        Assert.True(small.IsInsideCamera() && tower.IsInsideCamera());
        small.SetStun(1);
        tower.SetStun(1);
        away.SetStun(1);
        var at = small.transform.position;
        run.Do("wait 0.5");
        Assert.Equal(at, small.transform.position);
        Assert.True(Stunned(small) && Stunned(tower) && !Stunned(away));
        Assert.Equal((false, false, true), (small.IsShoot, tower.IsShoot, away.IsShoot));
        Assert.True(tower.GetComponent<FollowThePath>().enabled);
        run.Do("wait 0.6");
        Assert.NotEqual(at, small.transform.position);
        Assert.Equal((true, true, false), (small.IsShoot, tower.IsShoot, Stunned(small)));

        // A second stun before the first ends holds the enemy until its own end.
        small.SetStun(1);
        run.Do("wait 0.5");
        small.SetStun(1);
        run.Do("wait 0.7");
        Assert.False(small.IsShoot);
        run.Do("wait 0.4");
        Assert.True(small.IsShoot);

        // The fourth tiny ship's shots home in on the weakest enemy on screen and stun it.
        Fighter.IsShoot = true;
        bool stunned = false;
        for (int i = 0; i < 30 && !stunned; i++)
        {
            run.Do("wait 0.1");
            stunned = Play.ListEnemy.Where(enemy => enemy).OfType<Enemy>().Any(Stunned);
        }
        Assert.True(stunned);
        Assert.Equal(0, Engine.ErrorCount);
    }

    /// <summary>Stage 1 flown with the given power core at level 10.</summary>
    private static GameRun CoreStage(int id)
    {
        return Stage(data =>
        {
            data.PlayerProfile.DefaultPowerCore = id;
            foreach (var core in data.PlayerProfile.PowerCoreParts)
            {
                (core.Level, core.IsUnlock) = (10, true);
            }
        });
    }

    /// <summary>A power core's value at level 10: its base and 11 times its increase.</summary>
    private static float AtLevel10(float value, float increase) => value + 11 * increase;

    [Fact]
    public void PowerCoresSkillsAndPassivesFollowTheirIds()
    {
        // Core 0 heals Value2 percent, then cools down; from level 10 it heals 1 percent a second.
        var run = CoreStage(0);
        var info = Player.Instance.PowerCore.PartInfo;
        Fighter.CurrentHearth = Fighter.MaxHearth / 2;
        run.Do("tap UIPlay/ButtonActivePowercore");
        float healed = Fighter.GetCurrentHpPercentage();
        Assert.InRange(healed - 50 - AtLevel10(info.Value2, info.IncreaseValue2), 0, 1.01f);
        run.Do("wait 2\ntap UIPlay/ButtonActivePowercore");
        Assert.InRange(Fighter.GetCurrentHpPercentage() - healed, 1.99f, 3.01f);
        // Paused, it heals nothing.
        healed = Fighter.GetCurrentHpPercentage();
        run.Do("tap UIPlay/ButtonPause\nwait 3");
        Assert.Equal(healed, Fighter.GetCurrentHpPercentage());

        // Core 1 fires its missiles.
        run = CoreStage(1);
        int Missiles() => Object.FindObjectsOfType<FollowTargetBullet>().Count(bullet => bullet.IsClear);
        Assert.Equal(0, Missiles());
        run.Do("tap UIPlay/ButtonActivePowercore");
        var core = Player.Instance.PowerCore;
        Assert.Equal(core.CharacterShooting.Guns.Length * core.GetBulletAmount(), Missiles());

        // Core 2 shields the ship for Value2 seconds.
        run = CoreStage(2);
        core = Player.Instance.PowerCore;
        run.Do("tap UIPlay/ButtonActivePowercore");
        Assert.True(Fighter.IsImmortal && core.Shield.activeSelf);
        run.Do("wait " + (AtLevel10(core.PartInfo.Value2, core.PartInfo.IncreaseValue2) + 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.False(Fighter.IsImmortal || core.Shield.activeSelf);

        // Core 3 has no skill: it takes Value2 off every hit and, from level 10, turns the first
        // fatal hit into the shield.
        run = CoreStage(3);
        core = Player.Instance.PowerCore;
        Assert.DoesNotContain("ButtonActivePowercore", run.Screen());
        float block = AtLevel10(core.PartInfo.Value2, core.PartInfo.IncreaseValue2);
        Assert.Equal(block, core.BlockDamage, 3);
        float hp = Fighter.CurrentHearth;
        Fighter.OnHit(block);
        Assert.Equal(hp, Fighter.CurrentHearth);
        Fighter.OnHit(block + 10);
        Assert.Equal(hp - 10, Fighter.CurrentHearth, 3);
        Fighter.OnHit(hp + block);
        Assert.Equal(hp - 10, Fighter.CurrentHearth, 3);
        Assert.True(Player.Instance.Shield.gameObject.activeSelf && Fighter.IsImmortal && !Fighter.IsDead);
        Assert.False(Play.IsFirstFatalDamaged);
        Assert.Equal(0, Engine.ErrorCount);
    }
}
