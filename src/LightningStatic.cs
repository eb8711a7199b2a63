/*
 * Keeps a damaging beam between an enemy's first two parts. Start places the edge collider's ends
 * on the two parts and hooks their death callbacks. Update redraws two scrolling lines between the
 * parts while both exist. Once either part is gone, the first line is hidden and the collider is
 * disabled.
 */
using UnityEngine;

public class LightningStatic : BaseController
{
    public LineRenderer LineRenderer;
    public LineRenderer LineRenderer2;
    public EdgeCollider2D EdgeCollider2D;
    public Enemy Enemy;
    float _textureScrollSpeed = 1.0f;
    float _textureLengthScale = 2.0f;

    public void Start()
    {
        // The points property returns a copy, so the edited array must be assigned back for the
        // collider to change.
        Vector2[] points = EdgeCollider2D.points;
        points[0] = Enemy.MainParts[0].transform.localPosition;
        points[1] = Enemy.MainParts[1].transform.localPosition;
        EdgeCollider2D.points = points;
        Enemy.MainParts[0].DeadCallBack = delegate
        {
            // A destroyed part reads false here, so the sound plays only for whichever part of the
            // pair dies first.
            if (Enemy.MainParts[1])
            {
                GameController.AudioController.PlayOneShot("Audios/Effect/explosion1");
            }
        };

        Enemy.MainParts[1].DeadCallBack = delegate
        {
            if (Enemy.MainParts[0])
            {
                GameController.AudioController.PlayOneShot("Audios/Effect/explosion1");
            }
        };

    }
    void Update()
    {
        if (Enemy.MainParts[0] && Enemy.MainParts[1])
        {
            // The length comes from last frame's end points, since they are updated only below.
            float distance = Vector3.Distance(LineRenderer.GetPosition(0), LineRenderer.GetPosition(1));
            LineRenderer.sharedMaterial.mainTextureScale = new Vector2(distance / _textureLengthScale, 1f);
            LineRenderer.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * _textureScrollSpeed, 0);

            //set direction for LineRenderer
            LineRenderer.SetPosition(0, Enemy.MainParts[0].transform.position);
            LineRenderer.SetPosition(1, Enemy.MainParts[1].transform.position);

            LineRenderer2.sharedMaterial.mainTextureScale = new Vector2(distance / _textureLengthScale, 1f);
            LineRenderer2.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * _textureScrollSpeed, 0);
            // The second line runs the opposite way, from part 1 to part 0.
            LineRenderer2.SetPosition(1, Enemy.MainParts[0].transform.position);
            LineRenderer2.SetPosition(0, Enemy.MainParts[1].transform.position);
        }
        else
        {
            LineRenderer.gameObject.SetActive(false);
            EdgeCollider2D.enabled = false;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // Damage is dealt once per entry into the trigger, not for as long as the player stays
            // in it.
            Player.Instance.MainFighter.OnHit((float)Enemy.ImpactDamage, true);
        }
    }
}
