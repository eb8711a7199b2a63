/*
 * A pickup dropped during play that expires after a set time, can be pulled toward a magnet, and
 * is collected on contact with the player or a drone. Collection either credits match stats or
 * applies an effect to the player. OnStartMove pops the item out to a scattered spot, and Update
 * counts its lifetime and moves it while absorbed. Trigger contacts start a short move that ends
 * in OnCollect. Each removal path goes through _OnDestroy, which takes the item out of
 * PlayController.ListItem before destroying it.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class ItemObject : BaseController
{
    private float _timeLife;

    public ItemType ItemType;

    public float TimeAlive = 10f;

    public int Id;

    public SpriteRenderer SpriteRenderer;

    public float Value;
  
    private Vector2 _origilScale;

    private bool _absorb;
    private Transform _target;

    private Collider2D _collider2D;

    protected MainFighter MainFighter;

    private void Awake()
    {
        MainFighter = FindObjectOfType<MainFighter>();
        // Overrides the Inspector value, so each item's lifetime starts at 10 seconds.
        TimeAlive = 10f;
        SpriteRenderer = GetComponent<SpriteRenderer>();

        _collider2D = GetComponent<Collider2D>();

        _origilScale = transform.localScale;

        if (ItemType == ItemType.COIN)
        {
            // For coins, the renderer is searched on the object first and then its children,
            // inactive ones included.
            SpriteRenderer = GetComponentInChildren<SpriteRenderer>(true);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // The collider is turned off first, so another trigger during the 0.15 second move
            // cannot start a second collection.
            _collider2D.enabled = false;
            transform.DOLocalMove(collision.gameObject.transform.position, 0.15f).OnComplete(OnCollect);
        }

        else if (collision.CompareTag("Drone") && IsAutoCollect())
        {
            _collider2D.enabled = false;
            transform.DOLocalMove(collision.gameObject.transform.position, 0.15f).OnComplete(OnCollect);
        }

        else if (collision.CompareTag("Magnet") && IsAutoCollect())
        {
            // The collider stays on here, so collection still needs a later Player or Drone
            // contact.
            SetAbsorb(collision.gameObject.transform);
        }
    }

    public void SetAbsorb(Transform target)
    {
        _target = target;
        _absorb = true;
    }

    private void _OnDestroy()
    {
        PlayController.ListItem.Remove(this);
        Destroy(gameObject);
    }

    public virtual void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            // Lifetime advances only while the item is active in the hierarchy.
            _timeLife += Time.deltaTime;
            if (_timeLife > TimeAlive)
            {
                _OnDestroy();
            }
        }
        // The bool test on _target is false once the target is destroyed, so the pull simply
        // stops.
        if (_absorb && _target)
        {
            transform.position += MoveToTarget(_target.position);
        }
    }

    public virtual void OnCollect()
    {
        if (ItemType == ItemType.COIN)
        {
            // Coins add their Value and are destroyed at once, with no fade.
            DataManager.Instance.MatchData.CoinColect += Value;
            GameController.AudioController.PlayOneShot("Audios/Effect/coin01");
            _OnDestroy();
        }
        else
        {
            // Other items fade out and grow to three times their size over 0.4 seconds before
            // being destroyed.
            SpriteRenderer.DOFade(0f, 0.4f);
            transform.DOScale(3f, 0.4f).OnComplete(_OnDestroy);
        }

        // Effects apply only while PLAYING. COIN has no case, so a coin only adds to the stats and
        // plays its sound.
        if (PlayController.GameStatus == PlayController.Game_Status.PLAYING)
        {
            switch (ItemType)
            {
                case ItemType.POWER_UP:
                    DataManager.Instance.MatchData.PowerUpColect++;
                    GameController.AudioController.PlayOneShot("Audios/Effect/power_up");
                    Player.Instance.MainFighter.TransformToNextBooster();
                    break;

                case ItemType.SHIP:
                    GameController.AudioController.PlayOneShot("Audios/Effect/regen");
                    Player.Instance.ChangeShip(Id);

                    // Reading DialogPlayerSaid here creates that dialog if it does not exist yet.
                    // FirstPart is cleared before the tutorial plays, so it runs once.
                    if (!Preference.Instance.DataGame.IsFirstTimeOpen && Preference.Instance.DataGame.TutorialInfo.FirstPart && PlayController.GameStatus == PlayController.Game_Status.PLAYING && !GameController.DialogManager.DialogPlayerSaid.gameObject.activeInHierarchy)
                    {
                        Preference.Instance.DataGame.TutorialInfo.FirstPart = false;
                        PlayController.PlayTutorial(TextData.FIRS_PART);
                    }
                    break;

                case ItemType.TINY_SHIP:
                    GameController.AudioController.PlayOneShot("Audios/Effect/regen");
                    Player.Instance.ChangeTinyShip(Id);
                    break;

                case ItemType.DRONE:
                    GameController.AudioController.PlayOneShot("Audios/Effect/regen");
                    Player.Instance.AppearDrone(Id);
                    break;

                case ItemType.REGEN:
                    DataManager.Instance.MatchData.RegenCollect++;
                    GameController.AudioController.PlayOneShot("Audios/Effect/regen");
                    Player.Instance.ExcRegenItem();
                    break;

                case ItemType.AURA:
                    DataManager.Instance.MatchData.SuperCollect++;
                    GameController.AudioController.PlayOneShot("Audios/Effect/super");
                    Player.Instance.ExcAuraItem();
                    break;
            }
        }
    }

    public void OnStartMove(Vector2 pos)
    {
        _absorb = false;
        _target = null;

        float scatter = 0.5f;

        // x shifts by up to 0.5 either way and y by 0 to -0.5, so the item never lands above pos.
        pos = pos + new Vector2(Random.Range(-scatter, scatter), Random.Range(-scatter, 0));

        pos = new Vector2(Mathf.Clamp(pos.x,
            Player.Instance.MainFighter.PlayerMoving.Borders.MinX,
            Player.Instance.MainFighter.PlayerMoving.Borders.MaxX), pos.y);

        // The item starts invisible at scale zero. The coroutine waits for the end of the frame,
        // then grows it back to its original scale while moving it, both over 0.2 seconds.
        transform.localScale = Vector3.zero;

        StartCoroutine(_OnStartMove(pos));
    }

    private IEnumerator _OnStartMove(Vector2 pos)
    {
        yield return new WaitForEndOfFrame();

        transform.DOScale((Vector2)Vector3.one * _origilScale, 0.2f);
        transform.DOMove(pos, 0.2f);
    }

    protected Vector3 MoveToTarget(Vector3 target)
    {
        var moveDirection = target - transform.position;
        var moveSpeed = 6f * Time.deltaTime;

        // Capping the step at the remaining distance prevents overshoot. At 6 units per second
        // with deltaTime 0.02, the step is 0.12, but with only 0.05 left the item moves exactly
        // 0.05.
        if (moveSpeed > moveDirection.magnitude)
            moveSpeed = moveDirection.magnitude;

        return moveDirection.normalized * moveSpeed;
    }

    public bool IsInsideCamera()
    {
        try
        {
            // Any exception while reaching the borders, for instance an unset player, makes the
            // result false.
            Rect rect = PlayController.Player.MainFighter.PlayerMoving.RealBorders.Rect;

            if (rect.Contains(transform.position) && gameObject.activeInHierarchy)
                return true;
            else return false;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    public bool IsAutoCollect()
    {
        // Only these two types react to drones and magnets in OnTriggerEnter2D.
        return ItemType == ItemType.COIN || ItemType == ItemType.POWER_UP;
    }
}
