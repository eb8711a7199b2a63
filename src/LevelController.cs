/*
 * Plays a scripted stage. Start places the stage backdrop and schedules every EnemyWaves entry at
 * the running sum of TimeWait values; in modes above 0 it also starts a repeating bomb-rocket
 * loop. Boss waves wait for the field to clear and show a warning before spawning. CreateEnemyWave
 * scales count and level by CurrentModeGame, then either hands the wave to a meteorite group or
 * spawns enemies along a WaveLine path. TotalEnemy repeats that scaling to report the stage total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Describes one wave, used by both the scripted and endless controllers. For meteorite prefabs,
/// TimeBettween2Enemy is truncated to an int and reused as the group's NumWave.
/// </summary>
[System.Serializable]
public class EnemyWaves
{
    /// <summary>
    /// Delay after the previous wave's scheduled time, not after the stage start; Start adds these
    /// up.
    /// </summary>
    public float TimeWait;
    public GameObject TempWave;
    /// <summary>
    /// When true, one random enemy in the wave drops at rate 100 and the rest have their drop rate
    /// halved.
    /// </summary>
    public bool IsSureItem = false;

    public GameObject EnemyPrefab;
    public bool IsFlipHorizontal = false;
    public int NumberOfEnemy = 6;
    public float TimeBettween2Enemy = 0.28f;
  
}

public class LevelController : BaseController {

    /// <summary>
    /// Base enemy level for the stage; mode 1 adds 10 and mode 2 adds 20.
    /// </summary>
    public int Level;
	public EnemyWaves[] enemyWaves;

    public GameObject BackgroundPrefab;
    public GameObject BombRocketPrefab;

    /// <summary>
    /// Running total of TimeWait; e.g. waits of 2, 3 and 5 schedule waves at 2, 5 and 10 seconds.
    /// </summary>
    private float _timeStart = 0;

	// Use this for initialization
	void Start () {
        _timeStart = 0;

        ParallaxBackground background = Instantiate(BackgroundPrefab, PlayController.Background.transform).GetComponent<ParallaxBackground>();
        PlayController.UIPlay.SetBorderColor(background.BorderColor);

        // All wave coroutines start together, each with its own absolute delay; only the last one
        // gets lastWave true.
        for (int i = 0; i < enemyWaves.Length; ++i) {
            _timeStart += enemyWaves[i].TimeWait;
            StartCoroutine(CreateEnemyWave(_timeStart, enemyWaves[i], i == enemyWaves.Length - 1));
        }

        if (DataManager.Instance.CurrentModeGame > 0) {
            StartCoroutine(CreateBombRocket());
        }
	}

    /// <summary>
    /// Same marker-then-rocket sequence as the endless mode, but with a 7 to 10 second delay and no
    /// pause between hiding the last marker and the first rocket.
    /// </summary>
    private IEnumerator CreateBombRocket() {
        yield return new WaitForSeconds(UnityEngine.Random.Range(7f, 10f));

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
        CreateBullet(pos1);
        yield return new WaitForSeconds(0.5f);
        CreateBullet(pos2);
        yield return new WaitForSeconds(0.5f);
        CreateBullet(pos3);

        StartCoroutine(CreateBombRocket());
    }

    private void ActiveWarning(int index, float posX) {
        if (PlayController.GameStatus != PlayController.Game_Status.PLAYING) {
            return;
        }
        PlayController.Warnings[index].gameObject.SetActive(true);
        PlayController.Warnings[index].transform.position = new Vector3(posX, PlayController.Warnings[index].transform.position.y, 0);
    }

    private void HideWarning(int index) {
        PlayController.Warnings[index].gameObject.SetActive(false);
    }

    private Vector3 RandomPos() {
        return new Vector3(UnityEngine.Random.Range( - PlayController.CameraController.Width / 2 + .5f, PlayController.CameraController.Width / 2 - .5f), PlayController.CameraController.Height / 2 + 1, 0);
    }

    private void CreateBullet(Vector3 pos) {
        if (PlayController.GameStatus != PlayController.Game_Status.PLAYING) {
            return;
        }

        GameController.AudioController.PlayOneShot("Audios/Effect/rocket");
        RocketBullet bullet = IxraTixPool.Spawn(BombRocketPrefab, transform).GetComponent<RocketBullet>();
        bullet.transform.position = pos;
        // Rocket strength follows the stored current stage, not Level; e.g. stage 5 in mode 2
        // gives 25.
        int level = Preference.Instance.DataGame.CurrentStage;
        if (DataManager.Instance.CurrentModeGame == 1) {
            level += 10;
        }

        if (DataManager.Instance.CurrentModeGame == 2) {
            level += 20;
        }
        bullet.SetInfo(level);
    }

    /// <summary>
    /// A boss wave (WaveLine.IsBoss, only when delay &gt; 0) waits 2 s less, then polls every 0.5 s
    /// until ListEnemy is empty. It then waits 4 s, shows the boss banner and waits the held-back 2
    /// s, so the boss arrives at least 6 s after the field clears. A wave with delay 0 or less
    /// spawns at once with no boss handling.
    /// </summary>
    private IEnumerator CreateEnemyWave(float delay, EnemyWaves wave, bool lastWave) {
        float timeBoss = 0;
        if (delay > 0) {
            if (wave.TempWave && wave.TempWave.GetComponent<WaveLine>().IsBoss) {
                timeBoss = 2;
            }
            yield return new WaitForSeconds(delay - timeBoss);
            if (timeBoss > 0) {// boss case
                while (PlayController.ListEnemy.Count > 0) {
                    yield return new WaitForSeconds(0.5f);
                }
                yield return new WaitForSeconds(4f);
                PlayController.UIPlay.ShowBossIncoming();
            }
        }
        yield return new WaitForSeconds(timeBoss);
        // Spawning runs in its own coroutine, so LastWave is set 1 s after spawning begins rather
        // than after the whole wave has spawned.
        StartCoroutine(CreateEnemyWave(wave));

        yield return new WaitForSeconds(1);
        PlayController.LastWave = lastWave;
    }

    /// <summary>
    /// Mode 1 adds one enemy and 10 levels, and mode 2 adds three enemies and 20 levels;
    /// single-enemy waves stay at 1. E.g. 6 enemies at Level 4 in mode 2 become 9 enemies at level
    /// 24.
    /// </summary>
    private IEnumerator CreateEnemyWave(EnemyWaves enemyWave) {
        int count = enemyWave.NumberOfEnemy;
        int enemyLevel = Level;
        if (DataManager.Instance.CurrentModeGame == 1) {
            count += count > 1 ? 1 : 0;
            enemyLevel += 10;
        }
        if (DataManager.Instance.CurrentModeGame == 2) {
            count += count > 1 ? 3 : 0;
            enemyLevel += 20;
        }

        // Meteorite groups skip the path logic: each is placed at the origin with a random type
        // from 0 to 3 and spawns its own meteorites, so count is not used for them.
        if (enemyWave.EnemyPrefab.GetComponent<MeteoriteGroup>()) {
            MeteoriteGroup newEnemy = Instantiate(enemyWave.EnemyPrefab, Vector3.zero, Quaternion.identity).GetComponent<MeteoriteGroup>();
            newEnemy.Level = enemyLevel;
            newEnemy.Type = (MateoriteGroupType)UnityEngine.Random.Range(0, 4);
            newEnemy.NumWave = (int)enemyWave.TimeBettween2Enemy;
            newEnemy.SpawnMeteorite();
        } else if (enemyWave.EnemyPrefab.GetComponent<MeteoriteGroup2>()) {
            MeteoriteGroup2 newEnemy = Instantiate(enemyWave.EnemyPrefab, Vector3.zero, Quaternion.identity).GetComponent<MeteoriteGroup2>();
            newEnemy.Level = enemyLevel;
            newEnemy.Type = (MateoriteGroupType)UnityEngine.Random.Range(0, 4);
            newEnemy.IsFlipHorizontal = enemyWave.IsFlipHorizontal;
            newEnemy.NumWave = (int)enemyWave.TimeBettween2Enemy;
            newEnemy.SpawnMeteorite();
        } else {
            WaveLine waveLine = enemyWave.TempWave.GetComponent<WaveLine>();

            int sureItemIndex = UnityEngine.Random.Range(0, count);
            for (int i = 0; i < count; ++i) {
                GameObject newEnemy = Instantiate(enemyWave.EnemyPrefab, enemyWave.EnemyPrefab.transform.position, Quaternion.identity);
                FollowThePath followComponent = newEnemy.AddComponent<FollowThePath>();
                Enemy enemyComponent = newEnemy.GetComponent<Enemy>();
                followComponent.RotationByPath = waveLine.RotationByPath;
                followComponent.Loop = waveLine.Loop;

                enemyComponent.SetLevel(enemyLevel);
                followComponent.Enemy = enemyComponent;

                List<Transform> pathPoints = new List<Transform>();
                pathPoints.AddRange(waveLine.gameObject.GetComponentsInChildren<Transform>(true));
                // The first entry is the WaveLine's own transform, so removing it leaves only the
                // path points.
                pathPoints.RemoveAt(0);
                
                followComponent.SetPath(pathPoints.ToArray(), enemyWave.IsFlipHorizontal && !enemyComponent.GetComponentInChildren<LightningStatic>());
                if (enemyComponent.GetComponentInChildren<LightningStatic>()) { // set light boss
                    enemyComponent.transform.localScale = new Vector3((enemyWave.IsFlipHorizontal ? -1 : 1), 1, 1);
                }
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

    /// <summary>
    /// Must mirror the mode scaling in CreateEnemyWave, plus the summons of each DeadSummonEnemy in
    /// a wave, or the stage's enemy total will not match.
    /// </summary>
    public int TotalEnemy() {
        int result = 0;
        for (int i=0; i < enemyWaves.Length; ++i) {
            int count = enemyWaves[i].NumberOfEnemy;
            if (DataManager.Instance.CurrentModeGame == 1) {
                count += count > 1 ? 1 : 0;
            }
            if (DataManager.Instance.CurrentModeGame == 2) {
                count += count > 1 ? 3 : 0;
            }
            if (enemyWaves[i].EnemyPrefab.GetComponent<DeadSummonEnemy>()) {
                // Each summoner adds NumEnemy more per enemy; e.g. 4 summoners with NumEnemy 2
                // count as 4 + 8 = 12.
                count += count * enemyWaves[i].EnemyPrefab.GetComponent<DeadSummonEnemy>().NumEnemy;
            }
            result += count;
        }
        return result;
    }
}
