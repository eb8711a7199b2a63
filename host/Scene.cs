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
        var stage = SceneFiller.NewObject(name, null, ui);
        Engine.MakeAsset(stage);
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

    /// <summary>The play stage: the player, the screen's boundary and the in-play UI.</summary>
    private GameObject PlayStage()
    {
        var stage = Stage<PlayController>("PlayStage", false);
        Filler.Add<Player>(SceneFiller.NewObject("Player", stage.transform, false));
        var boundary = SceneFiller.NewObject("Boundary", stage.transform, false);
        boundary.AddComponent<BoxCollider2D>().isTrigger = true;
        boundary.AddComponent<Boundary>();
        Filler.Fill(stage);
        return stage;
    }
}
