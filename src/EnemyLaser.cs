/*
 * Drives an enemy laser beam as a SecondShooting. OnPrepare shows a faint, thin telegraph line and
 * a second later widens and brightens it, while OnShoot enables the collider so the beam can hurt
 * the player. Each frame the line is redrawn from LaserStart to LaserHit, and its texture is tiled
 * by length and scrolled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class EnemyLaser : SecondShooting
{
    public MainPart MainPart;
    public LineRenderer LineRenderer;
    public GameObject LaserHit;
    public GameObject LaserStart;
    public GameObject LaserStartEffect;
    /// <summary>
    /// Seconds until the beam may hit again; Update counts it down and clamps it at zero.
    /// </summary>
    float _hitCooldown = 0;
    public float BeginSize = 0.5f;
    public float ShootSize = 1f;
    float _specialTime;
    float _textureScrollSpeed = 6.0f;
    float _textureLengthScale = 3.0f;

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player") && _hitCooldown <= 0)
        {
            // Deals twice the part's damage, at most once every 0.5 seconds while the player stays
            // in the beam.
            Player.Instance.MainFighter.OnHit(MainPart.GetDamage() * 2, true);
            _hitCooldown = .5f;
        }
    }
    void Update()
    {
        _hitCooldown -= Time.deltaTime;
        if (_hitCooldown < 0)
        {
            _hitCooldown = 0;
        }
        //set direction for LineRenderer
        LineRenderer.positionCount = 2;
        LineRenderer.SetPosition(0, LaserStart.transform.position);
        LineRenderer.SetPosition(1, LaserHit.transform.position);

        //Move Offset
        float distance = Vector3.Distance(LineRenderer.GetPosition(0), LineRenderer.GetPosition(1));
        // Tiling grows with length, so a 6 unit beam repeats the texture twice. This edits the
        // shared material, so every renderer using it changes too.
        LineRenderer.sharedMaterial.mainTextureScale = new Vector2(distance / _textureLengthScale, 1f);
        LineRenderer.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * _textureScrollSpeed, 0);
    }

    public override void OnPrepare(bool isSound = true)
    {
        base.OnPrepare(isSound);
        gameObject.SetActive(true);
        LineRenderer.positionCount = 2;
        LineRenderer.SetPosition(0, LaserStart.transform.position);
        LineRenderer.SetPosition(1, LaserHit.transform.position);
        // The collider stays off during the telegraph; only OnShoot turns it on.
        GetComponent<BoxCollider2D>().enabled = false;
        LineRenderer.widthMultiplier = BeginSize;
        LineRenderer.startColor = new Color(1f, 1f, 1f, .3f);
        LineRenderer.endColor = new Color(1f, 1f, 1f, .3f);

        StartCoroutine(_AppearLaser(isSound));
    }
    IEnumerator _AppearLaser(bool isSound)
    {
        yield return new WaitForSeconds(1f);
        LineRenderer.startColor = new Color(1f, 1f, 1f, 1f);
        LineRenderer.endColor = new Color(1f, 1f, 1f, 1f);
        LineRenderer.widthMultiplier = ShootSize;
        if (isSound)
        {
            GameController.AudioController.PlayOneShot("Audios/Effect/boss_laser");
        }
    }
    public override void OnShoot()
    {
        GetComponent<BoxCollider2D>().enabled = true;
        base.OnShoot();
    }
}
