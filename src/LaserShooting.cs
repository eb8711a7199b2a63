/*
 * Continuous beam weapon built on CharacterShooting. Each MakeAShot sets the beam width from the
 * bullet amount and damages enemies along a 50-unit upward raycast. Update separately redraws the
 * beam every frame while the parent character is shooting and hides it otherwise. Both paths use
 * the same pierce rule: a small enemy lets the beam pass, and anything else stops it. Sub-part 4
 * stops at the first target while the player's tiny-4 level is below 10.
 */
using UnityEngine;

public class LaserShooting : CharacterShooting
{
    public LineRenderer LineRenderer;
    public GameObject LaserHit;
    public GameObject LaserStart;

    public GameObject EffectHit;
    private float _specialTime;

    public float BeginSize = 0.3f;
    public float IncreaseSize = 0.2f;

    float _textureScrollSpeed = 6f;
    float _textureLengthScale = 3;


    public override void Setup(MainPart weaponParent, Character characterParent)
    {
        base.Setup(weaponParent, characterParent);
        // Width grows by half of IncreaseSize per bullet. For example, 3 bullets give 0.3 + 3 / 2
        // × 0.2 = 0.6.
        LineRenderer.widthMultiplier = BeginSize + GetBulletAmount() / 2f * IncreaseSize;
    }

    protected override void MakeAShot(Transform gun, int indexGun)
    {
        base.MakeAShot(gun, indexGun);

        // Recomputed on every shot, so a change in bullet amount after Setup still reaches the
        // beam width.
        LineRenderer.widthMultiplier = BeginSize + GetBulletAmount() / 2f * IncreaseSize;
        // The mask limits hits to the "Enemy" layer. The break statements below end the loop, so
        // no objects later in the array are damaged.
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, transform.up, 50, 1 << LayerMask.NameToLayer("Enemy"));

        if (hits.Length > 0)
        {
            foreach (RaycastHit2D rayHit in hits)
            {
                IngameObject hitObject = rayHit.transform.GetComponent<IngameObject>();
                if (hitObject != null)
                {
                    // Every object the loop reaches takes the full amount, not a share. For
                    // example, damage 10 with 3 bullets deals 30 to each.
                    float damage = WeaponParent.GetDamage() * GetBulletAmount();
                    // The effect sits 0.3 below the target and within ±0.15 of the beam's x. It is
                    // parented to the character's parent, so it does not move with the ship.
                    Instantiate(EffectHit, new Vector2(transform.position.x + Random.Range(-0.15f, 0.15f), hitObject.transform.position.y - 0.3f), Quaternion.identity, CharacterParent.transform.parent);
                    hitObject.OnHit(damage);

                    Character character = hitObject as Character;
                    // Only a small enemy lets the loop go on. A non-Character or any other enemy
                    // type ends the damage pass here.
                    if (character == null || character.CharacterInfo.CharacterType != CharacterType.ENEMY_SMALL)
                    {
                        break;
                    }

                    // The level comes from the player profile's tiny info 4, not from PartLevel.
                    // Below 10, this sub weapon hits one small enemy and stops.
                    if (this.WeaponParent.PartInfo.PartType == PartType.SUB && this.WeaponParent.PartInfo.Id == 4
                        && Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(4).Level < 10)
                    {
                        break;
                    }
                }
            }
        }
    }

    protected override void Update()
    {
        base.Update();
        if (CharacterParent && CharacterParent.IsShoot)
        {
            LaserHit.gameObject.SetActive(true);
            LaserStart.gameObject.SetActive(true);

            // This is a visual-only ray. It is shorter (20 units), starts at LaserStart and takes
            // the first hit only, and it deals no damage.
            RaycastHit2D hit = Physics2D.Raycast(LaserStart.transform.position, transform.up, 20, 1 << LayerMask.NameToLayer("Enemy"));

            if (hit)
            {
                Character character = hit.transform.GetComponent<IngameObject>() as Character;
                // A pierced small enemy sends the endpoint to full beam length. Any other hit ends
                // the beam at the contact point.
                if (character != null && character.CharacterInfo.CharacterType == CharacterType.ENEMY_SMALL)
                {
                    if (this.WeaponParent.PartInfo.PartType == PartType.MAIN)
                    {
                        // A fixed local offset of 20 on y draws the beam at full length.
                        LaserHit.transform.localPosition = new Vector3(0, 20, 0);
                    }
                    else
                    {
                        // Mirrors the damage rule in MakeAShot: sub-part 4 only pierces once tiny
                        // level 4 reaches 10.
                        if (this.WeaponParent.PartInfo.PartType == PartType.SUB && this.WeaponParent.PartInfo.Id == 4)
                        {
                            if (Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(4).Level >= 10)
                            {
                                LaserHit.transform.localPosition = new Vector3(0, 20, 0);
                            }
                            else
                            {
                                LaserHit.transform.position = hit.point;
                            }
                        }
                        else
                        {
                            LaserHit.transform.position = hit.point;
                        }
                    }
                }
                else
                {
                    LaserHit.transform.position = hit.point;
                }
            }
            else
            {
                // Nothing was hit within 20 units, so the beam is drawn at full length.
                LaserHit.transform.localPosition = new Vector3(0, 20, 0);
            }

            LineRenderer.positionCount = 2;
            LineRenderer.SetPosition(0, LaserStart.transform.position);
            LineRenderer.SetPosition(1, LaserHit.transform.position);
            LineRenderer.enabled = true;
            // Dividing the length by _textureLengthScale tiles the texture instead of stretching
            // it. A 12-unit beam gives a scale of 4.
            float dist = Vector3.Distance(LineRenderer.GetPosition(0), LineRenderer.GetPosition(1));
            LineRenderer.sharedMaterial.mainTextureScale = new Vector2(dist / _textureLengthScale, 1);
            // Scrolls the texture 6 units per second. Because this is sharedMaterial, the change
            // applies to every renderer that uses this material.
            LineRenderer.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * _textureScrollSpeed, 0);
        }
        else
        {
            // When not shooting, both endpoint objects and the line are hidden.
            LaserHit.gameObject.SetActive(false);
            LaserStart.gameObject.SetActive(false);

            LineRenderer.enabled = false;
        }
    }
}
