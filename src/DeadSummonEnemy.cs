/*
 * On destruction, spawns NumEnemy enemies at this position and level and adds each to
 * PlayController.ListEnemy right away. After a short tween, each summon gets a FollowThePath
 * copied from this enemy's path settings.
 */
using UnityEngine;
using DG.Tweening;

public class DeadSummonEnemy : Enemy
{
    public int NumEnemy;
    public GameObject EnemyPrefab;
    public override void Destruction()
    {
        for (int i = 0; i < NumEnemy; i++)
        {
            Enemy enemy = Instantiate(EnemyPrefab, transform.position, Quaternion.identity).GetComponent<Enemy>();
            enemy.SetLevel(CharacterLevel);
            var summonIndex = i;
            // The path settings are read into locals now, so the completion callback uses only
            // these values and not this object's components.
            bool loop = GetComponent<FollowThePath>().Loop;
            bool rotateByPath = GetComponent<FollowThePath>().RotationByPath;
            Vector3[] paths = GetComponent<FollowThePath>().GetPaths();
            // With int arguments Random.Range(1, 2) returns 1, so even summons move 1 unit right
            // and odd ones 1 unit left. Each also gets up to half a unit of y jitter and takes 0.1
            // to 1 seconds to move.
            enemy.gameObject.transform.DOMove(this.transform.position + new Vector3(Random.Range(1, 2) * (i % 2 == 0 ? 1 : -1), Random.Range(-.5f, .5f)), Random.Range(0.1f, 1)).OnComplete(delegate
            {
                FollowThePath pathFollower = enemy.gameObject.AddComponent<FollowThePath>();
                pathFollower.Loop = loop;
                pathFollower.RotationByPath = rotateByPath;
                pathFollower.Enemy = enemy;
                // The second argument alternates with the summon index: true for even, false for
                // odd.
                pathFollower.SetPath(paths, summonIndex % 2 == 0);
            });
            PlayController.ListEnemy.Add(enemy);
        }
        base.Destruction();
    }
}
