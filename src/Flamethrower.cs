/*
 * Shows a flame hazard each time the linked part shoots. Start hooks Appear into the part's
 * CharacterShooting callback and hides the flame. Appear flashes the part's body, shows the flame
 * after 1 second and hides it 3 seconds later.
 */
using UnityEngine;
using DG.Tweening;

public class Flamethrower : MonoBehaviour
{

    public MainPart MainPart;
    float _hitCooldown = 0;

    void Start()
    {
        MainPart.GetComponentInChildren<CharacterShooting>().ShootCallBack = Appear;
        gameObject.SetActive(false);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player") && _hitCooldown <= 0)
        {
            Player.Instance.MainFighter.OnHit(MainPart.GetDamage(), true);
            _hitCooldown = .5f;
        }
    }

    void Update()
    {
        // Update does not run while the object is inactive, so any leftover cooldown carries into
        // the next burst.
        _hitCooldown -= Time.deltaTime;
        if (_hitCooldown < 0)
        {
            _hitCooldown = 0;
        }
    }

    void Appear()
    {
        MainPart.AliveBody.GetComponent<SpriteRenderer>().color = Color.white;
        // Six yoyo loops of 0.15 seconds make three fade-out and fade-in pairs, about 0.9 seconds,
        // ending back at full opacity.
        MainPart.AliveBody.GetComponent<SpriteRenderer>().DOFade(0.2f, 0.15f).SetLoops(6, LoopType.Yoyo);
        DOTween.Sequence().
            AppendInterval(1).
            AppendCallback(delegate
            {
                // Unity's bool check skips the callback if this component was destroyed while the
                // sequence was pending.
                if (this)
                {
                    gameObject.SetActive(true);
                }
            }).
            AppendInterval(3).
            OnComplete(delegate
            {
                if (this)
                {
                    gameObject.SetActive(false);
                }
            });
    }
}
