/*
 * Periodic laser skill for a MainPart. _timeFire cycles from 0 to 6 seconds. At part level 10 or
 * above, while the character is shooting and the cycle is past 3 seconds, the beam appears, widens
 * to NormalWidth over 0.3 seconds, and damages all enemies along an upward ray. Otherwise the beam
 * shrinks or stays hidden.
 */
using UnityEngine;

public class Tiny6Skill : MonoBehaviour
{
    public LineRenderer LineRenderer;
    public GameObject LaserHit;
    public GameObject LaserStart;
    [HideInInspector]
    public Character CharacterParent;
    public MainPart WeaponParent;
    public GameObject EffectHit;
    private float _nextFire;
    private float _timeFire;

    public float NormalWidth;

    private float _specialTime;

    float _textureScrollSpeed = 6f;
    float _textureLengthScale = 3;

    private void MakeAShot()
    {
        // Has no break, so every object on the "Enemy" layer within 50 units is hit on each tick.
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, transform.up, 50, 1 << LayerMask.NameToLayer("Enemy"));
        if (hits.Length > 0)
        {
            foreach (RaycastHit2D rayHit in hits)
            {
                IngameObject hitObject = rayHit.transform.GetComponent<IngameObject>();
                if (hitObject != null)
                {
                    // A fifth of damage times bullet amount per tick. For example, damage 10 with
                    // 3 bullets deals 6 to each enemy hit.
                    float damage = WeaponParent.GetDamage() * WeaponParent.GetBulletAmount() / 5f;
                    hitObject.OnHit(damage, EffectHit);
                }
            }
        }
    }

    protected void Update()
    {
        // Advances before the active and level checks, so the cycle keeps running while the skill
        // is hidden.
        _timeFire += Time.deltaTime;
        if (_timeFire >= 6)
        {
            _timeFire = 0;
        }

        if (!this.gameObject.activeInHierarchy || WeaponParent.PartLevel < 10)
        {
            LineRenderer.enabled = false;
            LaserHit.gameObject.SetActive(false);
            LaserStart.gameObject.SetActive(false);
            return;
        }

        if (WeaponParent.Character && WeaponParent.Character.IsShoot && _timeFire >= 3)
        {
            // Forces an upright rotation so the ray and beam point straight up regardless of any
            // parent rotation.
            transform.eulerAngles = new Vector3(0, 0, 0);
            LaserHit.gameObject.SetActive(true);
            LaserStart.gameObject.SetActive(true);

            LineRenderer.positionCount = 2;
            LineRenderer.SetPosition(0, LaserStart.transform.position);
            LineRenderer.SetPosition(1, LaserHit.transform.position);

            LineRenderer.enabled = true;

            float dist = Vector3.Distance(LineRenderer.GetPosition(0), LineRenderer.GetPosition(1));
            LineRenderer.sharedMaterial.mainTextureScale = new Vector2(dist / _textureLengthScale, 1);
            LineRenderer.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * _textureScrollSpeed, 0);

            if (Time.time >= _nextFire)
            {
                MakeAShot();
                // Ticks five times as often as the weapon's fire rate. A fire rate of 0.5 gives a
                // new tick every 0.1 seconds.
                _nextFire = Time.time + WeaponParent.GetFireRate() / 5f;
            }

            // Grows linearly from the 3-second mark. At 3.15 seconds the width is half of
            // NormalWidth, and from 3.3 seconds on it is held at NormalWidth.
            float width = (_timeFire - 3) / 0.3f * NormalWidth;
            if (width > NormalWidth)
            {
                width = NormalWidth;
            }
            LineRenderer.widthMultiplier = width;
        }
        else
        {
            // Shrinks over the first 0.3 seconds of the new cycle after _timeFire resets to 0. In
            // the idle phase before 6 seconds, width stays at or below zero, so the beam remains
            // hidden.
            float width = NormalWidth - _timeFire / 0.3f * NormalWidth;
            if (width > NormalWidth)
            {
                width = NormalWidth;
            }

            // Width at or below zero means the beam is fully shrunk, so the renderer is turned
            // off.
            if (width <= 0)
            {
                width = 0;
                LineRenderer.enabled = false;
            }
            else
            {
                // Only redraws a beam still enabled from the active phase. A beam that was already
                // off stays off.
                if (LineRenderer.enabled)
                {
                    LineRenderer.widthMultiplier = width;
                    LineRenderer.positionCount = 2;
                    LineRenderer.SetPosition(0, LaserStart.transform.position);
                    LineRenderer.SetPosition(1, LaserHit.transform.position);
                    transform.eulerAngles = new Vector3(0, 0, 0);
                }
            }

            // Endpoint objects hide as soon as firing stops, even while the line is still
            // shrinking.
            LaserHit.gameObject.SetActive(false);
            LaserStart.gameObject.SetActive(false);
        }
    }
}
