/*
 * Lightning weapon built on CharacterShooting. Each MakeAShot targets the enemy returned by
 * FindWeakEnemy, draws a two-point bolt to it with slight jitter, and deals weapon damage times
 * bullet amount. Update keeps the bolt attached to that target for 0.2 seconds after each hit,
 * then clears the line. Sub-part 2 at level 10 or above also deals splash damage within 1.3 units
 * of the strike point.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightningShooting : CharacterShooting
{
    public LineRenderer LineRenderer;
    public GameObject LaserHit;
    public GameObject LaserStart;

    public GameObject EffectHit;
    private IngameObject _target;
    private float _timeShot;
    private float _specialTime;

    public float BeginSize = 0.3f;
    public float IncreaseSize = 0.2f;

    float _textureScrollSpeed = 6f;
    float _textureLengthScale = 3;

    protected override void MakeAShot(Transform gun, int indexGun)
    {
        base.MakeAShot(gun, indexGun);
        LineRenderer.widthMultiplier = BeginSize + GetBulletAmount() / 2f * IncreaseSize;

        _target = FindWeakEnemy();

        // FindWeakEnemy is called a second time here, and only this result decides the branch;
        // _target holds the first call's result.
        if (FindWeakEnemy())
        {
            LineRenderer.positionCount = 2;
            LineRenderer.SetPosition(0, LaserStart.transform.position);
            // The bolt end wobbles up to ±0.1 on each axis around the target so the strike does
            // not look static.
            LaserHit.transform.position = _target.transform.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0);
            LineRenderer.SetPosition(1, LaserHit.transform.position);

            _target.OnHit(WeaponParent.GetDamage() * GetBulletAmount());
            // Restarts the 0.2-second window that Update uses to keep the bolt visible.
            _timeShot = 0;

            if (this.WeaponParent.PartInfo.PartType == PartType.SUB && this.WeaponParent.PartInfo.Id == 2 && this.WeaponParent.PartLevel >= 10)
            {
                // Splash hits every nearby enemy except _target, so the main target is not damaged
                // twice. Each splashed enemy also receives EffectHit.
                List<IngameObject> listEnemies = CharacterShooting.FindNearEnemy(LaserHit.transform.position, 1.3f);

                foreach (IngameObject enemy in listEnemies)
                {
                    if (enemy != _target)
                    {
                        enemy.OnHit(WeaponParent.GetDamage() * GetBulletAmount(), EffectHit);
                    }
                }
            }
        }
        else
        {
            // With zero positions, Update's positionCount check fails and the bolt stays cleared
            // until the next hit.
            LineRenderer.positionCount = 0;
            LaserHit.transform.localPosition = new Vector3(0, 20, 0);
        }

    }

    protected override void Update()
    {
        base.Update();
        // The bolt lives only about 0.2 seconds, roughly 12 frames at 60 fps. After that, the else
        // branch clears it.
        if (CharacterParent && CharacterParent.IsShoot && LineRenderer.positionCount >= 2 && _timeShot < 0.2f)
        {
            _timeShot += Time.deltaTime;
            float dist = Vector3.Distance(LineRenderer.GetPosition(0), LineRenderer.GetPosition(1));
            LineRenderer.sharedMaterial.mainTextureScale = new Vector2(dist / _textureLengthScale, 1);
            LineRenderer.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * _textureScrollSpeed, 0);
            LineRenderer.SetPosition(0, LaserStart.transform.position);
            // Unity treats a destroyed target as false here. The endpoint then freezes at its last
            // drawn position instead of following the target.
            if (_target)
            {
                LaserHit.transform.position = _target.transform.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0);
                LineRenderer.SetPosition(1, LaserHit.transform.position);
            }
            else
            {
                LaserHit.transform.position = LineRenderer.GetPosition(1);
            }
        }
        else
        {
            LineRenderer.positionCount = 0;
            LaserHit.transform.localPosition = new Vector3(0, 20, 0);
        }
    }
}
