/*
 * Player is a singleton that holds the current main fighter, its two tiny ships, a drone and a
 * power core, and swaps each of them at runtime from prefab arrays indexed by id. Each Change
 * method reads the HP percentage and booster, destroys the old part, spawns and parents the new
 * one, applies level and rank from the saved profile, and calls SetUpPlayer to rewire everything.
 * It then rescales HP to the new maximum. Borders turns viewport insets into world limits.
 * PlayerMoving drags the ship toward the pointer within those limits, picks a tilt animation and
 * sets Time.timeScale from the game status.
 */
using UnityEngine;
using Spine.Unity;

public class Player : BaseController
{
    /// <summary>
    /// These arrays are indexed by the id passed to the Change and Appear methods, so an id outside
    /// an array throws.
    /// </summary>
    public GameObject[] PrefabMainFightter;
    public GameObject[] PrefabTinyShip;
    public GameObject[] PrefabDrone;
    public GameObject[] PrefabPowercore;

    /// <summary>
    /// Assigned in Awake, so a later Awake on another Player overwrites it.
    /// </summary>
    public static Player Instance;

    public MainFighter MainFighter;
    public MainPart TinyL;
    public MainPart TinyR;
    public Drone Drone;
    public PowerCore PowerCore;

    /// <summary>
    /// Id of the spawned ship prefab. SetUpPlayer uses it as the key to read level and rank from
    /// the profile.
    /// </summary>
    [HideInInspector]
    public int CurrentShip;
    [HideInInspector]
    public int CurrentTinyShip;
    [HideInInspector]
    public int CurrentPowerCore;

    public FollowTheObject MagnetPower;
    public Shield Shield;

    public GameObject ClearEnemyPrefab;
    void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Does nothing while no fighter exists; Unity's bool check also treats a destroyed fighter as
    /// absent.
    /// </summary>
    public void ActiveClearEnemy()
    {
        if (MainFighter)
        {
            var clearEnemy = Instantiate(ClearEnemyPrefab,Vector3.zero,Quaternion.identity);
            clearEnemy.transform.position = MainFighter.transform.position;
        }
    }
    /// <summary>
    /// Points the followers and the fighter's part slots at the current objects, so it must run
    /// after any part is replaced; otherwise they keep referring to the destroyed ones. It also
    /// hides the Shield and clears immortality, so a swap ends any active protection.
    /// </summary>
    void SetUpPlayer()
    {
        PowerCore.Setup(MainFighter);
        TinyL.GetComponent<FollowTheObject>().Target = MainFighter.TinyL;
        TinyR.GetComponent<FollowTheObject>().Target = MainFighter.TinyR;
        PowerCore.GetComponent<FollowTheObject>().Target = MainFighter.transform;
        MagnetPower.Target = MainFighter.transform;

        // Slots 1 and 2 hold the tiny ships, and slots 0 and 3 take the ship's own level and rank
        // below, so MainParts needs at least four entries.
        MainFighter.MainParts[1] = TinyL;
        MainFighter.MainParts[2] = TinyR;
        MainFighter.PowerCore = PowerCore;
        MainFighter.IsImmortal = false;


        MainFighter.MainParts[0].PartLevel = Preference.Instance.DataGame.PlayerProfile.GetShipInfo(CurrentShip).Level;
        MainFighter.MainParts[0].PartRank = Preference.Instance.DataGame.PlayerProfile.GetShipInfo(CurrentShip).Rank;

        MainFighter.MainParts[3].PartLevel = Preference.Instance.DataGame.PlayerProfile.GetShipInfo(CurrentShip).Level;
        MainFighter.MainParts[3].PartRank = Preference.Instance.DataGame.PlayerProfile.GetShipInfo(CurrentShip).Rank;

        Shield.gameObject.SetActive(false);
        MainFighter.Reset();
        if (Drone)
        {//SetUp 
            Drone.Setup(MainFighter);
        }
    }

    /// <summary>
    /// Replaces the power core with prefab id. The skill cooldown bar is reset to 0 and the buff
    /// icon is switched to match the new id.
    /// </summary>
    public void ChangePowercore(int id)
    {
        // HP and booster are read before anything is destroyed, because SetUpPlayer resets the
        // fighter before they are written back.
        var hpPercent = MainFighter.GetCurrentHpPercentage();
        var currentBooster = MainFighter.GetCurrentBooster();

        CurrentPowerCore = id;
        if (PowerCore)
        {
            Destroy(PowerCore.gameObject);
        }
        PowerCore = Instantiate(PrefabPowercore[id], MainFighter.transform.position, Quaternion.identity).GetComponent<PowerCore>();
        PowerCore.transform.SetParent(this.transform);
        PowerCore.PartLevel = Preference.Instance.DataGame.PlayerProfile.GetPowerCoreInfo(id).Level;
        PowerCore.PartRank = Preference.Instance.DataGame.PlayerProfile.GetPowerCoreInfo(id).Rank;

        SetUpPlayer();
        // HP is kept as a share of the maximum: 40 percent with a new MaxHearth of 250 gives 100.
        MainFighter.CurrentHearth = (hpPercent * MainFighter.MaxHearth) / 100;
        MainFighter.SetCurrentBooster(currentBooster);
        MainFighter.UpdateUI();
        PlayController.UIPlay.SetSkillCooldownTime(0);
        PlayController.UIPlay.SetBuffType(id);
    }
    /// <summary>
    /// Replaces the main fighter with prefab id while keeping its position, HP share and booster.
    /// </summary>
    public void ChangeShip(int id)
    {
        var hpPercent = MainFighter.GetCurrentHpPercentage();
        var currentBooster = MainFighter.GetCurrentBooster();

        CurrentShip = id;
        // The position is taken before the old fighter is destroyed so the new one appears in the
        // same spot.
        var position = MainFighter.transform.position;
        if (MainFighter)
        {
            Destroy(MainFighter.gameObject);
        }

        MainFighter = Instantiate(PrefabMainFightter[id], position, Quaternion.identity).GetComponent<MainFighter>();

        MainFighter.transform.SetParent(this.transform);

        SetUpPlayer();
        MainFighter.CurrentHearth = (hpPercent * MainFighter.MaxHearth) / 100;
        MainFighter.SetCurrentBooster(currentBooster);
        MainFighter.UpdateUI();
        PlayController.UIPlay.UpdateAvatar(id);
        // The in-game skeleton asset is chosen by the ship's rank, so every rank must be a valid
        // index into ShipsIngameAsset.
        SetSkeletonDataAsset(MainFighter.MainParts[0].SkeletonAnimation, GameController.PrefabController.ShipsIngameAsset[Preference.Instance.DataGame.PlayerProfile.GetShipInfo(id).Rank]);
    }

    /// <summary>
    /// The old drone's OnDestroy is called directly, and the new drone is set up on the current
    /// fighter. Unlike the other parts, it is not parented to Player.
    /// </summary>
    public void AppearDrone(int id)
    {
        if (Drone)
        {//SetUp 
            Drone.OnDestroy();
        }
        Drone = Instantiate(PrefabDrone[id], MainFighter.transform.position, Quaternion.identity).GetComponent<Drone>();
        if (Drone)
        {//SetUp 
            Drone.Setup(MainFighter);
        }
    }

    /// <summary>
    /// Spawns a left and a right copy of the same tiny-ship prefab at the fighter's anchor points,
    /// then restores HP share and booster as the other swaps do.
    /// </summary>
    public void ChangeTinyShip(int id)
    {
        var hpPercent = MainFighter.GetCurrentHpPercentage();
        var currentBooster = MainFighter.GetCurrentBooster();

        CurrentTinyShip = id;
        if (TinyL)
        {
            Destroy(TinyL.gameObject);
        }
        if (TinyR)
        {
            Destroy(TinyR.gameObject);
        }
        TinyL = Instantiate(PrefabTinyShip[id], MainFighter.TinyL.position, Quaternion.identity).GetComponent<MainPart>();
        TinyL.transform.SetParent(this.transform);
        TinyR = Instantiate(PrefabTinyShip[id], MainFighter.TinyR.position, Quaternion.identity).GetComponent<MainPart>();
        TinyR.transform.SetParent(this.transform);

        var rightSkeleton = TinyR.SkeletonAnimation.transform;
        // Negating the skeleton's x scale mirrors the right copy, so both ships face inward from
        // the same art.
        rightSkeleton.localScale = rightSkeleton.localScale * new Vector2(-1, 1);
        // Tiny ship 3 at level 10 or above slows its RandomRotate to 0.2 and lowers AttackSpeed by
        // 0.5 on each copy. Ship 5 instead tilts the left copy by -15 degrees and the right by 15.
        if (id == 3 && Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(id).Level>=10)
        {
            TinyL.GetComponent<RandomRotate>().Speed = 0.2f;
            TinyL.PartInfo.AttackSpeed -= 0.5f;
            TinyR.GetComponent<RandomRotate>().Speed = 0.2f;
            TinyR.PartInfo.AttackSpeed -= 0.5f;
        }
        else if (id == 5)
        {
            TinyL.transform.eulerAngles = new Vector3(0,0,-15);
            TinyR.transform.eulerAngles = new Vector3(0, 0, 15);
        }
        // Level and rank are set before SetUpPlayer runs.
        TinyL.PartLevel = Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(id).Level;
        TinyL.PartRank = Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(id).Rank;

        TinyR.PartLevel = Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(id).Level;
        TinyR.PartRank = Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(id).Rank;

        SetUpPlayer();
        MainFighter.CurrentHearth = (hpPercent * MainFighter.MaxHearth) / 100;
        MainFighter.SetCurrentBooster(currentBooster);
        MainFighter.UpdateUI();
        // Skins are applied last, after SetUpPlayer and the HP restore.
        SetSkeletionSkin(TinyL.SkeletonAnimation, Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(id).NameSkin);
        SetSkeletionSkin(TinyR.SkeletonAnimation, Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(id).NameSkin);

    }
    public void ExcRegenItem()
    {
        // Restores 20 percent HP with the same flag PowerCore.Regen passes.
        MainFighter.AddPercentHp(20, true);
    }
    public void ExcAuraItem()
    {
        // The aura lasts 6 plus the SUPER_TIME card total, so a total of 2 gives 8. Each use is
        // also counted in the match data.
        MainFighter.SetAura(DataManager.Instance.GetTotalBuffCard(CardType.SUPER_TIME) + 6f);
        DataManager.Instance.MatchData.NumUseSuperBooster++;
    }
}
/// <summary>
/// MinX to MaxY are world coordinates that PlayerMoving.ResizeBorders computes; the offsets are
/// world-unit insets from the viewport edges.
/// </summary>
[System.Serializable]
public class Borders
{
    [HideInInspector]
    public float MinX;
    [HideInInspector]
    public float MaxX;
    [HideInInspector]
    public float MinY;
    [HideInInspector]
    public float MaxY;

    [Tooltip("offset from viewport borders for player's movement")]
    public float MinXOffset = 0.5f;
    [Tooltip("offset from viewport borders for player's movement")]
    public float MaxXOffset = 0.5f;
    [Tooltip("offset from viewport borders for player's movement")]
    public float MinYOffset = 0.5f;
    [Tooltip("offset from viewport borders for player's movement")]
    public float MaxYOffset = 0.5f;

    /// <summary>
    /// For example, MinX -2, MaxX 2, MinY -4 and MaxY 4 give Rect(-2, -4, 4, 8).
    /// </summary>
    public Rect Rect
    {
        get
        {
            return new Rect(MinX, MinY,
                MaxX - MinX, MaxY - MinY);
        }
    }

}

/// <summary>
/// Moves the ship toward the held pointer within Borders and switches between left, right and fly
/// animations.
/// </summary>
public class PlayerMoving : BaseController
{

    [Tooltip("offset from viewport borders for player's movement")]
    public Borders Borders;
    /// <summary>
    /// Computed like Borders but with its own insets; this class never clamps to it.
    /// </summary>
    public Borders RealBorders;
    private Camera _mainCamera;
    public SkeletonAnimation Skeleton;
    private Vector3 _destination;


    //Offset cho tontrol mode 1
    //"mềm" giảm - "cứng" tăng (min = 0.5)
    private float _smooth = 0.5f;
    /// <summary>
    /// The world gap between the ship and the pointer in control mode 1, so dragging keeps that gap
    /// instead of snapping the ship under the pointer.
    /// </summary>
    private Vector3 _offset;

    public bool IsMove = true;

    /// <summary>
    /// Seconds without sideways motion before returning to "fly". SetAnim resets it to 0.35
    /// whenever a new animation starts.
    /// </summary>
    private float _timeAnim = 0.35f;

    /// <summary>
    /// The camera is cached first because ResizeBorders and CaculOffset both use it. The offset is
    /// taken from the pointer position at start.
    /// </summary>
    void Start()
    {
        _mainCamera = Camera.main;
        _destination = transform.position;
        IsMove = true;
        ResizeBorders();
        CaculOffset();
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayController.GameStatus != PlayController.Game_Status.GAMEOVER && PlayController.GameStatus != PlayController.Game_Status.PAUSE)
        {


            // Movement needs a held pointer and fewer than two touches, so a pinch or multi-touch
            // does not move the ship.
            if (Input.GetMouseButton(0) && IsMove && Input.touchCount < 2)
            {
                if (Preference.Instance.DataGame.ModeControl == 1)
                {
                    _destination = _mainCamera.ScreenToWorldPoint((Vector3)InputPossition()) + _offset;
                }
                else
                {
                    // Outside mode 1 the ship goes one world unit above the pointer.
                    _destination = _mainCamera.ScreenToWorldPoint((Vector3)InputPossition()) + new Vector3(0, 1, 0);
                }
                // The target is clamped to Borders and z is forced to 0.
                _destination = new Vector3(Mathf.Clamp(_destination.x, Borders.MinX, Borders.MaxX), Mathf.Clamp(_destination.y, Borders.MinY, Borders.MaxY), 0);

                // A 0.05-unit dead zone: a target 0.1 to the right plays "right", while 0.03
                // counts down toward "fly".
                if ((_destination.x - transform.position.x) > 0.05)
                {
                    SetAnim("right");
                }
                else if ((_destination.x - transform.position.x) < -0.05)
                {
                    SetAnim("left");
                }
                else
                {
                    _timeAnim -= Time.deltaTime;
                    if (_timeAnim <= 0)
                    {
                        SetAnim("fly");
                    }

                }

                // With t = 0.5 the ship covers half the remaining gap each frame: 4 units becomes
                // 2, then 1, then 0.5.
                transform.position = Vector2.Lerp(transform.position, _destination, _smooth);
            }
        }
        else if (PlayController.GameStatus != PlayController.Game_Status.PAUSE)
        {
            Time.timeScale = 1;
        }
        else if (PlayController.GameStatus == PlayController.Game_Status.PAUSE)
        {
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// Starts animName on track 0 without looping, but only if it differs from the current one, so
    /// repeated calls do not restart it. Any exception clears all tracks.
    /// </summary>
    public void SetAnim(string animName)
    {
        if (!Skeleton)
            return;

        try
        {
            if (Skeleton.AnimationName == null || !Skeleton.AnimationName.Equals(animName))
            {
                Skeleton.AnimationState.SetAnimation(0, animName, false);
                _timeAnim = 0.35f;
            }
        }
        catch (System.Exception)
        {
            Skeleton.AnimationState.ClearTracks();
        }
    }
    Vector2 InputPossition()
    {
        return Input.mousePosition;
    }
    public void CaculOffset()
    {
        // Ship minus pointer in world space: a ship at (0, -3) and a pointer at (1, -5) give (-1,
        // 2).
        _offset = -_mainCamera.ScreenToWorldPoint((Vector3)InputPossition()) + transform.position;
    }
    /// <summary>
    /// Returns true when the mouse or first touch is over a UI element, or when more than one touch
    /// is down.
    /// </summary>
    public static bool IsPointerOverGameObject()
    {  //check mouse
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            return true;
        //check touch 
     

        if (Input.touchCount > 0 &&
        UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId))
            return true;

        if (Input.touchCount > 1)
            return true;
        return false;
    }
    /// <summary>
    /// Viewport (0,0) is the bottom-left corner, (1,0) the right edge and (0,1) the top edge. A
    /// view spanning x -3 to 3 with 0.5 insets gives MinX -2.5 and MaxX 2.5. The limits are
    /// computed once, in Start.
    /// </summary>
    private void ResizeBorders()
    {
        Borders.MinX = _mainCamera.ViewportToWorldPoint(Vector2.zero).x + Borders.MinXOffset;
        Borders.MinY = _mainCamera.ViewportToWorldPoint(Vector2.zero).y + Borders.MinYOffset;
        Borders.MaxX = _mainCamera.ViewportToWorldPoint(Vector2.right).x - Borders.MaxXOffset;
        Borders.MaxY = _mainCamera.ViewportToWorldPoint(Vector2.up).y - Borders.MaxYOffset;

        RealBorders.MinX = _mainCamera.ViewportToWorldPoint(Vector2.zero).x + RealBorders.MinXOffset;
        RealBorders.MinY = _mainCamera.ViewportToWorldPoint(Vector2.zero).y + RealBorders.MinYOffset;
        RealBorders.MaxX = _mainCamera.ViewportToWorldPoint(Vector2.right).x - RealBorders.MaxXOffset;
        RealBorders.MaxY = _mainCamera.ViewportToWorldPoint(Vector2.up).y - RealBorders.MaxYOffset;
    }
}
