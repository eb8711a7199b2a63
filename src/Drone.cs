/*
 * Makes a helper drone that follows its owner, either hovering near it or chasing a target, and
 * stays inside the owner's movement borders. The target is the first auto-collect item inside the
 * camera, or the strongest enemy when IsAutoFindEnemy is set. When connected, the drone draws two
 * scrolling tether lines, and it keeps an optional shield on the owner. Update does nothing until
 * Setup assigns Owner. When the lifetime set in Setup runs out, the drone rises off screen and
 * destroys itself.
 */
using DG.Tweening;
using UnityEngine;

public class Drone : IngameObject
{
    public bool IsConnectPlayer;
    public bool IsAutoFindEnemy;
    public LineRenderer LineRendererConnect1;
    public LineRenderer LineRendererConnect2;
    public GameObject Start1;
    public GameObject Start2;
    public MainPart[] MainParts;
    public MainFighter Owner;

    private Transform _target;
    public GameObject PlayerShield;


    public int Level;
    public float Speed = 1f;
    private float _timeAlive;
    private float _searchTimer;
    private float _textureScrollSpeed = 0.5f;
    private float _textureLengthScale = 2f;
    private bool _isFlyingOff;

    /// <summary>
    /// MainParts must hold at least one part, because the shield strength and lifetime come from
    /// MainParts[0] scaled by Level. For example, Value2 10, IncreaseValue2 2 and Level 3 give a
    /// 16-second lifetime.
    /// </summary>
    public void Setup(MainFighter character)
    {
        for (int i = 0; i < MainParts.Length; i++)
            MainParts[i].Setup(character);

        Owner = character;
        if (PlayerShield)
            PlayerShield.GetComponent<BulletproofShield>().Shield = (MainParts[0].PartInfo.Value1 + MainParts[0].PartInfo.IncreaseValue1 * Level);

        _timeAlive = MainParts[0].PartInfo.Value2 + MainParts[0].PartInfo.IncreaseValue2 * Level;
    }

    void Update()
    {
        if (Owner)
        {
            if (IsConnectPlayer)
            {
                //Draw a stretchy line
                float distance = Vector3.Distance(LineRendererConnect1.GetPosition(0), LineRendererConnect1.GetPosition(1));
                LineRendererConnect1.sharedMaterial.mainTextureScale = new Vector2(distance / _textureLengthScale, 1f);
                // Subtracting the offset every frame scrolls the texture at 0.5 units per second.
                // Writing to sharedMaterial changes every renderer that uses this material.
                LineRendererConnect1.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * _textureScrollSpeed, 0f);
                LineRendererConnect1.SetPosition(0, Owner.transform.position);
                LineRendererConnect1.SetPosition(1, transform.position);

                LineRendererConnect2.sharedMaterial.mainTextureScale = new Vector2(distance / _textureLengthScale, 1f);
                LineRendererConnect2.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * _textureScrollSpeed, 0f);
                // The second line runs in the opposite direction to the first: drone to owner
                // instead of owner to drone.
                LineRendererConnect2.SetPosition(1, Owner.transform.position);
                LineRendererConnect2.SetPosition(0, transform.position);

                // Start1 sits at the owner end of the tether and Start2 at the drone end.
                Start1.transform.position = LineRendererConnect1.GetPosition(0);
                Start2.transform.position = LineRendererConnect1.GetPosition(1);
            }

            if (PlayerShield)
                PlayerShield.transform.position = Owner.transform.position;

            // With no target, the drone hovers 2 units left of the owner and 1 unit above it.
            Vector3 targetPos = Owner.transform.position + new Vector3(-2f, 1f, 0f);

            if (_target)
            {
                targetPos = _target.position;
                if (IsAutoFindEnemy)
                {
                    // Enemy-seeking drones aim 3 units below the target rather than at it.
                    targetPos -= new Vector3(0f, 3f);
                }
            }
            // Both axes are clamped to the owner's movement borders, and z is forced to 0.
            targetPos = new Vector3(Mathf.Clamp(targetPos.x, Owner.PlayerMoving.Borders.MinX, Owner.PlayerMoving.Borders.MaxX), Mathf.Clamp(targetPos.y, Owner.PlayerMoving.Borders.MinY, Owner.PlayerMoving.Borders.MaxY), 0);
            Vector3 dir = targetPos - transform.position;
            Vector3 velocity = dir.normalized * Speed;
            // The drone stops once it is within 0.3 units of the target, so it does not jitter
            // around it.
            if (Distance(targetPos) > 0.3f)
            {
                transform.position += velocity * Time.deltaTime;
            }

            _searchTimer += Time.deltaTime;
            // _searchTimer is pinned at 1 rather than reset, so once it reaches 1 the search runs every
            // frame.
            if (_searchTimer >= 1f)
            {
                _searchTimer = 1f;

                // The first item that is on screen and auto-collectable wins. A strong enemy found
                // afterwards overrides it. If nothing matches, the previous target is kept.
                for (int m = 0; m < PlayController.ListItem.Count; m++)
                {
                    if (PlayController.ListItem[m].IsInsideCamera() && PlayController.ListItem[m].IsAutoCollect())
                    {
                        _target = PlayController.ListItem[m].transform;
                        break;
                    }
                }
                if (IsAutoFindEnemy && PlayController.FindStrongEnemy())
                {
                    _target = PlayController.FindStrongEnemy().transform;
                }
            }

            _timeAlive -= Time.deltaTime;
            if (_timeAlive <= 0f)
            {
                // IsDead stops the teardown from repeating while the fly-off is still running.
                if (!IsDead)
                    OnDestroy();
            }
        }
    }

    /// <summary>
    /// Called directly when the lifetime expires or the shield breaks, and by Unity when the object
    /// is destroyed at the end of the fly-off; it runs once.
    /// </summary>
    public void OnDestroy()
    {
        if (_isFlyingOff)
        {
            return;
        }
        _isFlyingOff = true;
        if (PlayerShield)
        {
            PlayerShield.gameObject.SetActive(false);
        }

        if (LineRendererConnect1)
        {
            LineRendererConnect1.gameObject.SetActive(false);
        }

        IsDead = true;
        for (int i = 0; i < MainParts.Length; i++)
        {
            if (MainParts[i].CharacterShooting)
            {
                MainParts[i].CharacterShooting.enabled = false;
            }
        }

        if (GetComponent<Collider2D>())
        {
            GetComponent<Collider2D>().enabled = false;
        }

        // DOMoveY moves the drone to world height 8, not up by 8. It gets there over 1.5 seconds
        // and is then destroyed.
        transform.DOMoveY(8f, 1.5f).OnComplete(() => Destroy(gameObject));
    }
}
