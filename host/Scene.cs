using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scene as Unity would load it: the camera, the GameController object with its
/// services, and the three stages as prefabs with the main menu's and the play stage's scripts
/// where the game has them.
/// </summary>
public sealed partial class Content
{
    /// <summary>Values the scene sets in a field, by "Type.field".</summary>
    private readonly Dictionary<string, Func<Component, object>> Values = new Dictionary<string, Func<Component, object>>();

    private void SceneValues()
    {
        // Each tab bar's pages: the main menu's are the swipe menu's five pages in tab order, the
        // upgrade tabs' its three part kinds, the quest tabs' the quests and the achievements.
        Values["Tab.GameObjects"] = owner =>
        {
            switch (owner.name)
            {
                case "TabOption":
                    return owner.GetComponentInParent<MainController>().SwipeMenu.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
                case "UpgradeTab":
                    var upgrade = owner.GetComponentInParent<UpgradePanel>();
                    return new[] { upgrade.ShipItems.gameObject, upgrade.TinyShipItems.gameObject, upgrade.PowerCoreItems.gameObject };
                case "AchievTab":
                    var quests = owner.GetComponentInParent<AchievPanel>();
                    return new[] { Group(quests, "Quests").gameObject, Group(quests, "Achievements").gameObject };
                default:
                    return null;
            }
        };
        Values["PrefabController.PowerUpEffect"] = owner => UiPrefab(typeof(PowerUpEffect));
        // An ad button's loader turns the button itself on and off.
        Values["AdButton.Button"] = owner => owner.GetComponent<Button>();
        // A toast's backdrop lets the taps through.
        Values["Toast.BackgroundBlur"] = owner =>
        {
            var blur = Filler.Add<Image>(SceneFiller.NewObject("BackgroundBlur", owner.transform, true));
            blur.raycastTarget = false;
            return blur;
        };
        // The VIP dialog's benefits group holds what it shows only with the benefits.
        Values["DialogVip.GoBenefit"] = owner => Group(owner, "GoBenefit").gameObject;
        Values["ScreenManager.LoadingPrefab"] = owner => Asset("LoadingStage", () => Stage<LoadController>("LoadingStage", true));
        Values["ScreenManager.MainPrefab"] = owner => Asset("MainStage", MainStage);
        Values["ScreenManager.PlayPrefab"] = owner => Asset("PlayStage", PlayStage);
    }

    /// <summary>Builds the scene and starts it: Awake and OnEnable run now, Start on the first frame.</summary>
    public GameObject BuildScene()
    {
        SceneValues();
        GameplayValues();

        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<MyShaker>();
        camera.AddComponent<CameraController>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        var root = new GameObject("GameController", typeof(RectTransform));
        root.SetActive(false);
        root.AddComponent<GameController>();
        root.AddComponent<FacebookHelper>();
        root.AddComponent<APIHelper>();
        foreach (var type in new[]
        {
            typeof(DialogManager), typeof(ScreenManager), typeof(AudioController), typeof(AdsController), typeof(PurchaseController),
            typeof(AnalyticsController), typeof(PlayServiceController), typeof(PrefabController),
        })
        {
            Filler.Add(SceneFiller.NewObject(type.Name, root.transform, true), type);
        }
        Filler.Fill(root);
        root.SetActive(true);
        return root;
    }

    private GameObject Stage<T>(string name, bool ui) where T : StageController
    {
        var stage = NewAsset(name, ui);
        Filler.Add<T>(stage);
        return stage;
    }

    /// <summary>The main menu: the swipe menu holds the five tab pages, and the stage map holds
    /// the fifty mission points.</summary>
    private GameObject MainStage()
    {
        var stage = Stage<MainController>("MainStage", true);
        var main = stage.GetComponent<MainController>();
        main.RectTransform = (RectTransform)stage.transform;
        main.SwipeMenu = Filler.Add<SwipeMenu>(SceneFiller.NewObject("SwipeMenu", stage.transform, true));
        var pages = main.SwipeMenu.transform;
        Filler.Add<CardsPanel>(SceneFiller.NewObject("CardsPanel", pages, true));
        main.UpgradePanel = Filler.Add<UpgradePanel>(SceneFiller.NewObject("UpgradePanel", pages, true));
        main.Home = Filler.Add<Home>(SceneFiller.NewObject("Home", pages, true));
        Filler.Add<AchievPanel>(SceneFiller.NewObject("AchievPanel", pages, true));
        main.ShopPanel = Filler.Add<ShopPanel>(SceneFiller.NewObject("ShopPanel", pages, true));
        main.SwipeMenu.MinTabIndex = 2;

        Filler.Fill(stage);
        main.TabOption.Value = 2;
        // Of each tab bar's plain pages only the focused one is shown, as the scene was saved.
        foreach (var tab in stage.GetComponentsInChildren<Tab>(true))
        {
            foreach (var page in tab.GameObjects.Where((page, i) => i != tab.Value && !page.GetComponent<GameState>()))
            {
                page.SetActive(false);
            }
        }
        // The screens over the menu (stage map, pre-match, results) start closed.
        foreach (var state in stage.GetComponentsInChildren<GameState>(true).Where(s => !s.transform.IsChildOf(pages)))
        {
            state.gameObject.SetActive(false);
        }

        var map = main.SelectStage.ScrollRect.content;
        for (int i = 0; i < 50; i++)
        {
            var point = Filler.Add<MissionPoint>(SceneFiller.NewObject("Stage" + (i + 1), map, true));
            point.Id = i;
            point.transform.localPosition = new Vector3(0, i * 200, 0);
            Filler.Fill(point.gameObject);
        }
        return stage;
    }

    /// <summary>The play stage: the player (the ship's start in the lower screen), the screen's
    /// boundary (in front, so that a press lands on it) and the in-play UI.</summary>
    private GameObject PlayStage()
    {
        var stage = Stage<PlayController>("PlayStage", false);
        var player = SceneFiller.NewObject("Player", stage.transform, false);
        player.transform.localPosition = new Vector3(0, -4, 0);
        Filler.Add<Player>(player);
        var boundary = SceneFiller.NewObject("Boundary", stage.transform, false);
        boundary.transform.localPosition = new Vector3(0, 0, -1);
        boundary.AddComponent<BoxCollider2D>().isTrigger = true;
        boundary.AddComponent<Boundary>();
        Filler.Fill(stage);
        FinishPlayStage(stage);
        return stage;
    }
}

/// <summary>
/// A call that the scene wires to an event trigger, as Unity keeps it: the target is a reference
/// that Instantiate points at the copy, and the listener is added when the trigger wakes.
/// </summary>
public sealed class TriggerCall : MonoBehaviour
{
    public EventTriggerType EventId;
    public UnityEngine.Object Target;
    public string Method;

    public static void Wire(Component trigger, UnityEngine.Object target, string onDown, string onUp)
    {
        foreach (var (id, method) in new[] { (EventTriggerType.PointerDown, onDown), (EventTriggerType.PointerUp, onUp) })
        {
            var call = trigger.gameObject.AddComponent<TriggerCall>();
            (call.EventId, call.Target, call.Method) = (id, target, method);
        }
    }

    private void Awake()
    {
        var entry = new EventTrigger.Entry { eventID = EventId };
        entry.callback.AddListener(data => Target.GetType().GetMethod(Method).Invoke(Target, null));
        GetComponent<EventTrigger>().triggers.Add(entry);
    }
}
