/*
 * Runs an endless stage: Start picks a random backdrop and launches three coroutines that restart
 * themselves, one for small-enemy waves, one for larger enemy waves and one for bomb-rocket
 * strikes. Each coroutine waits a random time, does its work, then starts a fresh copy of itself.
 * Every tenth small wave starts ChangeLevel, which fades a different backdrop in over the old one
 * and raises _level by 5. While it runs, ChangeLevel sets _isChangeLevel so both wave spawners
 * skip creating enemies. Waves are built as EnemyWaves and handed to CreateEnemyWave, which spawns
 * the enemies along a WaveLine path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EndlessController : BaseController {

    /// <summary>
    /// Spawned once per level change, at (0, 15) under the backdrop's parent, before the new
    /// backdrop appears.
    /// </summary>
    public GameObject Cloud;
    /// <summary>
    /// ChangeLevel picks from every index except the current one, so this array needs at least two
    /// entries.
    /// </summary>
    public GameObject[] BackgroundPrefab;

    /// <summary>
    /// Pooled rocket that CreateBullet spawns at the points chosen by RandomPos.
    /// </summary>
    public GameObject BombRocketPrefab;
    /// <summary>
    /// Each enemy array is paired with the matching *Line array below; the spawners draw one entry
    /// from each array of a pair independently.
    /// </summary>
    public GameObject[] EnemySmall;
    public GameObject[] EnemyTower;
    public GameObject[] EnemyFighterMedium;
    public GameObject[] Enemy2Tower;
    public GameObject[] EnemyPlanMedium;

    /// <summary>
    /// Each entry must carry a WaveLine whose child transforms form the path, read in hierarchy
    /// order by CreateEnemyWave.
    /// </summary>
    public GameObject[] EnemySmallLine;
    public GameObject[] EnemyTowerLine;
    public GameObject[] EnemyFighterMediumLine;
    public GameObject[] Enemy2TowerLine;
    /// <summary>
    /// Type 4 in SpawnOtherWave reads indices 0, 1 and 2 directly, so this array needs at least
    /// three entries.
    /// </summary>
    public GameObject[] EnemyPlanMediumLine;
    /// <summary>
    /// Starts at MaxShipLevel and grows by 5 with each ChangeLevel; it is passed to every enemy and
    /// rocket spawned here.
    /// </summary>
    private int _level;
    /// <summary>
    /// Counts small waves since the last level change; reaching 10 starts ChangeLevel and resets
    /// the count to 0.
    /// </summary>
    private int _countWave;
    /// <summary>
    /// Set from the start of ChangeLevel until the new backdrop is in place; the spawners keep
    /// their timers running but create no enemies while it is true.
    /// </summary>
    private bool _isChangeLevel = false;
    /// <summary>
    /// Index of the current backdrop in BackgroundPrefab, kept so ChangeLevel can exclude it.
    /// </summary>
    private int _idBackground = -1;
    private GameObject _background;

    // Use this for initialization
    void Start () {
        _countWave = 0;
        _level = DataManager.Instance.MaxShipLevel;
        // The integer Random.Range excludes its upper bound, so this covers every valid index.
        _idBackground = Random.Range(0, BackgroundPrefab.Length);
        _background = Instantiate(BackgroundPrefab[_idBackground], PlayController.Background.transform);
        PlayController.UIPlay.SetBorderColor(_background.GetComponent<ParallaxBackground>().BorderColor);

        // These loops are independent and each one reschedules itself, so they keep running while
        // this component is active.
        StartCoroutine(CreateBombRocket());
        StartCoroutine(SpawnOtherWave());

        // isStart shortens only the first small-wave delay, to 2 seconds.
        StartCoroutine(SpawnSmallWave(true));
    }

    /// <summary>
    /// Waits 3 s, spawns the cloud, waits 2 s, then builds the new backdrop one sorting order above
    /// the old one and fades its land sprites in over 0.7 s. After another 1.2 s it destroys the
    /// old backdrop and raises the level, so spawning is blocked for about 6.2 s in all.
    /// </summary>
    private IEnumerator ChangeLevel() {
        _isChangeLevel = true;
        yield return new WaitForSeconds(3);
        // The old backdrop's sorting order is read so the new one draws directly above it while
        // both exist.
        int sortOrder = 0;
        if (_background) {
            sortOrder = _background.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder;
        }

        GameObject cloud = Instantiate(Cloud, PlayController.Background.transform.parent);
        cloud.transform.position = new Vector2(0, 15);

        // Every index except the current one is collected; e.g. with 3 prefabs and current index
        // 1, the candidates are 0 and 2.
        List<int> listAvail = new List<int>();
        for (int i = 0; i < BackgroundPrefab.Length; ++i) {
            if (i != _idBackground) {
                listAvail.Add(i);
            }
        }
        yield return new WaitForSeconds(2);
        _idBackground = listAvail[Random.Range(0, listAvail.Count)];
        GameObject background = Instantiate(BackgroundPrefab[_idBackground], PlayController.Background.transform);
        PlayController.UIPlay.SetBorderColor(background.GetComponent<ParallaxBackground>().BorderColor);

        // Each land sprite starts at alpha 0 and tweens back to its own original alpha, so partly
        // transparent sprites keep their transparency.
        SpriteRenderer[] spriteBackground = background.GetComponentInChildren<ParallaxBackground>().Land.GetComponentsInChildren<SpriteRenderer>();
        for (int i=0; i < spriteBackground.Length; ++i) {
            Color c = spriteBackground[i].color;
            spriteBackground[i].color = new Color(c.r, c.g, c.b, 0);
            spriteBackground[i].DOFade(c.a, 0.7f);
        }
        // The new backdrop is placed at the old one's current position so the overlap lines up.
        background.transform.position = _background.transform.position;
        background.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = sortOrder + 1;
        yield return new WaitForSeconds(1.2f);
        _isChangeLevel = false;
        // The level rises only after the swap, so waves spawned afterwards use the new value; e.g.
        // MaxShipLevel 3 gives levels 3, 8, 13 and so on.
        _level += 5;
        if (_background) {
            Destroy(_background);
        }
        _background = background;
    }

    /// <summary>
    /// Waits 2 s on the first call, otherwise 3 to 5 whole seconds because the integer range
    /// excludes 6. It then builds a wave of 5 to 8 small enemies on a random line, mirrored at
    /// random. The counter advances even when _isChangeLevel suppresses the spawn.
    /// </summary>
    private IEnumerator SpawnSmallWave(bool isStart = false) {
        yield return new WaitForSeconds(isStart ? 2 : Random.Range(3, 6));
        EnemyWaves newWaveSmall = new EnemyWaves();
        newWaveSmall.EnemyPrefab = EnemySmall[Random.Range(0, EnemySmall.Length)];
        newWaveSmall.TempWave = EnemySmallLine[Random.Range(0, EnemySmallLine.Length)];
        // Random.Range(0, 2) yields 0 or 1, giving even odds of mirroring.
        newWaveSmall.IsFlipHorizontal = (Random.Range(0, 2) == 0);
        newWaveSmall.TimeBettween2Enemy = 0.28f;
        newWaveSmall.NumberOfEnemy = Random.Range(5, 9);
        _countWave += 1;
        if (!_isChangeLevel) {
            StartCoroutine(CreateEnemyWave(newWaveSmall, _level));
        }
        // Checked after the increment, so the tenth wave both spawns, when allowed, and starts the
        // change.
        if (_countWave > 9) {
            _countWave = 0;
            StartCoroutine(ChangeLevel());
        }
        StartCoroutine(SpawnSmallWave());
    }

    /// <summary>
    /// Every 4 to 6 seconds this picks one of five cases. Cases 0 and 2 both draw a medium fighter,
    /// so fighters come up twice as often as the other types. Cases 0 to 3 spawn one enemy on a
    /// random line, mirrored at random. Case 4 spawns three planes on the first three plane lines
    /// without mirroring, then waits 2 extra seconds.
    /// </summary>
    private IEnumerator SpawnOtherWave() {
        yield return new WaitForSeconds(Random.Range(4, 7));

        EnemyWaves newWaveOther = new EnemyWaves();
        // The integer range gives 0 to 4 inclusive.
        int enemyType = Random.Range(0, 5);
        GameObject enemyPrefab = null;
        GameObject enemyLinePrefab = null;
        float timeBetweenEnemies = 0.28f;
        int enemyCount = 1;
        switch (enemyType) {
            case 0:
            enemyPrefab = EnemyFighterMedium[Random.Range(0, EnemyFighterMedium.Length)];
            enemyLinePrefab = EnemyFighterMediumLine[Random.Range(0, EnemyFighterMediumLine.Length)];
                break;
            case 1:
            enemyPrefab = EnemyTower[Random.Range(0, EnemyTower.Length)];
            enemyLinePrefab = EnemyTowerLine[Random.Range(0, EnemyTowerLine.Length)];
            break;
            case 2:
            enemyPrefab = EnemyFighterMedium[Random.Range(0, EnemyFighterMedium.Length)];
            enemyLinePrefab = EnemyFighterMediumLine[Random.Range(0, EnemyFighterMediumLine.Length)];
            break;
            case 3:
            enemyPrefab = Enemy2Tower[Random.Range(0, Enemy2Tower.Length)];
            enemyLinePrefab = Enemy2TowerLine[Random.Range(0, Enemy2TowerLine.Length)];
            break;
            case 4:
            enemyPrefab = EnemyPlanMedium[Random.Range(0, EnemyPlanMedium.Length)];
            enemyLinePrefab = EnemyPlanMediumLine[Random.Range(0, EnemyPlanMediumLine.Length)];

            newWaveOther = new EnemyWaves();
            newWaveOther.EnemyPrefab = enemyPrefab;
            newWaveOther.TempWave = EnemyPlanMediumLine[0];
            newWaveOther.IsFlipHorizontal = false;
            newWaveOther.TimeBettween2Enemy = timeBetweenEnemies;
            newWaveOther.NumberOfEnemy = 1;
            if (!_isChangeLevel) {
                StartCoroutine(CreateEnemyWave(newWaveOther, _level));
            }

            newWaveOther = new EnemyWaves();
            newWaveOther.EnemyPrefab = enemyPrefab;
            newWaveOther.TempWave = EnemyPlanMediumLine[1];
            newWaveOther.IsFlipHorizontal = false;
            newWaveOther.TimeBettween2Enemy = timeBetweenEnemies;
            newWaveOther.NumberOfEnemy = 1;
            if (!_isChangeLevel) {
                StartCoroutine(CreateEnemyWave(newWaveOther, _level));
            }
            newWaveOther = new EnemyWaves();
            newWaveOther.EnemyPrefab = enemyPrefab;
            newWaveOther.TempWave = EnemyPlanMediumLine[2];
            newWaveOther.IsFlipHorizontal = false;
            newWaveOther.TimeBettween2Enemy = timeBetweenEnemies;
            newWaveOther.NumberOfEnemy = 1;
            if (!_isChangeLevel) {
                StartCoroutine(CreateEnemyWave(newWaveOther, _level));
            }
            // This extra pause comes only after the plane formation and delays the next cycle.
            yield return new WaitForSeconds(2);
            break;
        }

        newWaveOther.EnemyPrefab = enemyPrefab;
        newWaveOther.TempWave = enemyLinePrefab;
        newWaveOther.IsFlipHorizontal = (Random.Range(0, 2) == 0);

        newWaveOther.TimeBettween2Enemy = timeBetweenEnemies;
        newWaveOther.NumberOfEnemy = enemyCount;
        // The enemyType != 4 test keeps the plane case from spawning a fourth wave after its three
        // fixed ones.
        if (!_isChangeLevel && enemyType != 4) {
            StartCoroutine(CreateEnemyWave(newWaveOther, _level));
        }

        StartCoroutine(SpawnOtherWave());
    }

    /// <summary>
    /// Moves the marker at index to posX, keeping its own y, and shows it; it does nothing unless
    /// the game is PLAYING.
    /// </summary>
    private void ActiveWarning(int index, float posX) {
        if (PlayController.GameStatus != PlayController.Game_Status.PLAYING) {
            return;
        }
        PlayController.Warnings[index].gameObject.SetActive(true);
        PlayController.Warnings[index].transform.position = new Vector3(posX, PlayController.Warnings[index].transform.position.y, 0);
    }

    /// <summary>
    /// After 7 to 15 seconds, picks three points, shows their markers 0.2 s apart and hides them 1
    /// s later at the same spacing. It then drops a rocket at each point 0.5 s apart and
    /// reschedules. HideWarning has no state check, so markers are cleared even if the game stops
    /// mid-sequence.
    /// </summary>
    private IEnumerator CreateBombRocket() {
        yield return new WaitForSeconds(Random.Range(7f, 15));

        // All positions are fixed before any marker is shown, so each rocket falls where its
        // marker appeared.
        Vector2 pos1 = RandomPos();
        Vector2 pos2 = RandomPos();
        Vector2 pos3 = RandomPos();
        ActiveWarning(0, pos1.x);
        yield return new WaitForSeconds(0.2f);
        ActiveWarning(1, pos2.x);
        yield return new WaitForSeconds(0.2f);
        ActiveWarning(2, pos3.x);

        yield return new WaitForSeconds(1);
        HideWarning(0);
        yield return new WaitForSeconds(0.2f);
        HideWarning(1);
        yield return new WaitForSeconds(0.2f);
        HideWarning(2);
        yield return new WaitForSeconds(0.2f);

        CreateBullet(pos1);
        yield return new WaitForSeconds(0.5f);
        CreateBullet(pos2);
        yield return new WaitForSeconds(0.5f);
        CreateBullet(pos3);

        StartCoroutine(CreateBombRocket());
    }

    private void HideWarning(int index) {
        PlayController.Warnings[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// x stays 0.5 inside each side of the camera width and y sits 1 unit above the top; e.g. Width
    /// 10 and Height 16 give x in [-4.5, 4.5] and y = 9.
    /// </summary>
    private Vector3 RandomPos() {
        return new Vector3(Random.Range(- PlayController.CameraController.Width / 2 + .5f, PlayController.CameraController.Width / 2 - .5f), PlayController.CameraController.Height / 2 + 1, 0);
    }

    /// <summary>
    /// Skipped outside PLAYING; otherwise it plays the rocket sound, takes a rocket from
    /// IxraTixPool under this transform and gives it the current _level.
    /// </summary>
    private void CreateBullet(Vector3 pos) {
        if (PlayController.GameStatus != PlayController.Game_Status.PLAYING) {
            return;
        }
        GameController.AudioController.PlayOneShot("Audios/Effect/rocket");
        RocketBullet bullet = IxraTixPool.Spawn(BombRocketPrefab, transform).GetComponent<RocketBullet>();
        bullet.transform.position = pos;
        bullet.SetInfo(_level);
    }

    // Update is called once per frame
    void Update () {
        
    }

    /// <summary>
    /// Spawns NumberOfEnemy copies one at a time, TimeBettween2Enemy apart, each following
    /// TempWave's WaveLine. The level is passed in when the coroutine starts, so a level change
    /// partway through a wave does not affect that wave.
    /// </summary>
    private IEnumerator CreateEnemyWave(EnemyWaves enemyWave, int level) {
        int count = enemyWave.NumberOfEnemy;
        int enemyLevel = level;

        WaveLine waveLine = enemyWave.TempWave.GetComponent<WaveLine>();

        // When IsSureItem is set, the enemy at this random index gets drop rate 100 and every
        // other enemy has its rate halved.
        int sureItemIndex = Random.Range(0, count);
        for (int i = 0; i < count; ++i) {
            GameObject newEnemy = Instantiate(enemyWave.EnemyPrefab, enemyWave.EnemyPrefab.transform.position, Quaternion.identity);
            FollowThePath followComponent = newEnemy.AddComponent<FollowThePath>();
            Enemy enemyComponent = newEnemy.GetComponent<Enemy>();
            followComponent.RotationByPath = waveLine.RotationByPath;
            followComponent.Loop = waveLine.Loop;

            enemyComponent.SetLevel(enemyLevel);
            followComponent.Enemy = enemyComponent;

            List<Transform> pathPoints = new List<Transform>();
            // GetComponentsInChildren returns the WaveLine's own transform first, which
            // RemoveAt(0) drops; true also includes inactive points.
            pathPoints.AddRange(waveLine.gameObject.GetComponentsInChildren<Transform>(true));
            pathPoints.RemoveAt(0);

            // Enemies with a LightningStatic child are never mirrored through the path; when the
            // wave is flipped, their x scale is set to -1 instead.
            followComponent.SetPath(pathPoints.ToArray(), enemyWave.IsFlipHorizontal && !enemyComponent.GetComponentInChildren<LightningStatic>());
            if (enemyComponent.GetComponentInChildren<LightningStatic>()) { // set light boss
                enemyComponent.transform.localScale = new Vector3((enemyWave.IsFlipHorizontal ? -1 : 1), 1, 1);
            }
            // PlayController.ListEnemy is the same list LevelController polls before a boss wave.
            PlayController.ListEnemy.Add(enemyComponent);
            newEnemy.SetActive(true);
            if (i == sureItemIndex && enemyWave.IsSureItem) {
                enemyComponent.CharacterInfo.DeadDropRate = 100;
            } else if (enemyWave.IsSureItem) {
                enemyComponent.CharacterInfo.DeadDropRate /= 2;
            }
            yield return new WaitForSeconds(enemyWave.TimeBettween2Enemy);
        }
    }
}
