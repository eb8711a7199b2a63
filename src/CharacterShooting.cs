using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires a part's weapon: while the game is playing and the character shoots, every gun makes a
/// shot once per the part's fire rate. Power cores fire only when their skill calls ActiveShoot.
/// Bullets come from the pool, under the character's parent, aimed along this object's up.
/// A second weapon that the part carries (a boss laser) is prepared on the same cycle, unless it
/// is still showing, and shoots once its warning is over.
/// </summary>
public class CharacterShooting : MonoBehaviour
{
    public GameObject BulletPrefab;

    /// <summary>
    /// Where the shots start; with none set, this object is the only gun.
    /// </summary>
    public Transform[] Guns;

    [HideInInspector]
    public MainPart WeaponParent;

    [HideInInspector]
    public Character CharacterParent;

    public Action ShootCallBack;

    private float _nextFire;

    private SecondShooting _secondShooting;

    public virtual void Setup(MainPart weaponParent, Character characterParent)
    {
        WeaponParent = weaponParent;
        CharacterParent = characterParent;
        _secondShooting = weaponParent.GetComponentInChildren<SecondShooting>(true);

        if (Guns == null || Guns.Length == 0)
        {
            Guns = new Transform[] { transform };
        }
    }

    protected virtual void Update()
    {
        if (!WeaponParent || !CharacterParent || !CharacterParent.IsShoot || CharacterParent.IsDead
            || WeaponParent.PartInfo.PartType == PartType.COREPOWER)
        {
            return;
        }

        PlayController playController = CharacterParent.PlayController;

        if (!playController || playController.GameStatus != PlayController.Game_Status.PLAYING)
        {
            return;
        }

        if (Time.time >= _nextFire)
        {
            ActiveShoot();
            _nextFire = Time.time + WeaponParent.GetFireRate();
        }
    }

    /// <summary>
    /// One shot from every gun at once, then ShootCallBack.
    /// </summary>
    public void ActiveShoot()
    {
        for (int i = 0; i < Guns.Length; i++)
        {
            MakeAShot(Guns[i], i);
        }

        if (_secondShooting && !_secondShooting.gameObject.activeSelf)
        {
            _secondShooting.OnPrepare();
            StartCoroutine(SecondShoot());
        }

        if (ShootCallBack != null)
        {
            ShootCallBack();
        }
    }

    private IEnumerator SecondShoot()
    {
        yield return new WaitForSeconds(_secondShooting.TimeDelay);
        _secondShooting.OnShoot();
    }

    protected virtual void MakeAShot(Transform gun, int indexGun)
    {
        if (WeaponParent.PartInfo.IsShakeCamBullet && CharacterParent.PlayController.CameraController)
        {
            CharacterParent.PlayController.CameraController.Shake(0.05f);
        }
    }

    protected int GetBulletAmount()
    {
        return WeaponParent.GetBulletAmount();
    }

    /// <summary>
    /// rot is added to this object's rotation; homing bullets get the weakest target.
    /// </summary>
    protected Bullet CreateBullet(GameObject prefab, Vector3 pos, Vector3 rot)
    {
        Bullet bullet = IxraTixPool.Spawn(prefab, CharacterParent.transform.parent).GetComponent<Bullet>();

        bullet.transform.position = pos;
        bullet.transform.eulerAngles = transform.eulerAngles + rot;
        bullet.SetInfo(WeaponParent);

        if (bullet is FollowTargetBullet)
        {
            ((FollowTargetBullet)bullet).Target = FindWeakEnemy();
        }
        else if (bullet is FollowTargetBullet2)
        {
            ((FollowTargetBullet2)bullet).Target = FindWeakEnemy();
        }

        return bullet;
    }

    /// <summary>
    /// The player's weapons aim at the weakest enemy on screen, the enemies' at the player.
    /// </summary>
    protected IngameObject FindWeakEnemy()
    {
        if (WeaponParent.PartInfo.EnemyTarget == IngameType.MAIN_FIGHTER)
        {
            MainFighter mainFighter = Player.Instance.MainFighter;
            return mainFighter && !mainFighter.IsDead ? mainFighter : null;
        }

        return CharacterParent.PlayController.FindWeakEnemy();
    }

    /// <summary>
    /// Living enemies on screen within radius of the position.
    /// </summary>
    public static List<IngameObject> FindNearEnemy(Vector3 position, float radius)
    {
        List<IngameObject> result = new List<IngameObject>();
        List<Character> enemies = BaseController.PlayController.ListEnemy;

        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] && !enemies[i].IsDead && enemies[i].IsInsideCamera() && enemies[i].Distance(position) <= radius)
            {
                result.Add(enemies[i]);
            }
        }

        return result;
    }
}
