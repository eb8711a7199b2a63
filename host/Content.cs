using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// What the scene holds beyond the generic rule: array sizes as the code indexes them, the
/// components the code looks up beside another, the prefabs (dialogs, stages, list items and the
/// play content of Gameplay.cs) and where each of them sits.
/// </summary>
public sealed partial class Content
{
    /// <summary>Array sizes, by "object.field" (the object named after the field that made it) or
    /// "Type.field".</summary>
    private static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        ["TabOption.Buttons"] = 5,
        ["UpgradeTab.Buttons"] = 3,
        ["UpgradeTab.GameObjects"] = 0,
        ["AchievTab.Buttons"] = 2,
        ["AchievTab.GameObjects"] = 2,
        ["Home.SkeletonGraphics"] = 6,
        ["AchievPanel.ButtonBonusQuests"] = 3,
        ["AchievItem.ImageStars"] = 3,
        ["CardsPanel.ButtonCards"] = 7,
        ["CardsPanel.CardItems"] = 3,
        ["StartGame.MissionItems"] = 3,
        ["StartGame.ButtonBoosters"] = 6,
        ["StartGameEndless.ButtonBoosters"] = 6,
        ["SelectStage.BoxsReward"] = 5,
        ["ShopPanel.ItemOfferProducts"] = 3,
        ["DialogOpenChest.Cards"] = 3,
        ["DialogOpenBox.BoxItems"] = 3,
        ["DialogVip.RewardItems"] = 7,
        ["DialogVip.TextBenefit"] = 7,
        ["DialogPause.TextGolds"] = 3,
        ["DialogEvolution.ImageMoreStars"] = 3,
        ["DialogDrone.DroneItems"] = 5,
        ["GameVictory.MissionItems"] = 3,
        ["GameVictory.QuestInPopups"] = 3,
        ["GameDefeat.QuestInPopups"] = 3,
        ["UIPlay.QuestInGames"] = 3,
        ["UIHPBar.ImagePower"] = 6,
        ["UpgradeItem.ImageStars"] = 3,
        ["UpgradeItem.ImageLevel"] = 10,
        ["UpgradeItem.Skills"] = 3,
        ["ShipItems/SelectPart.PartItems"] = 6,
        ["TinyShipItems/SelectPart.PartItems"] = 6,
        ["PowerCoreItems/SelectPart.PartItems"] = 4,
        ["SelectPartMainShip.PartItems"] = 6,
        ["SelectPartTinyShip.PartItems"] = 6,
        ["SelectPartPowerCore.PartItems"] = 4,
        ["NineStars.Stars"] = 9,
        ["PlayController.Warnings"] = 3,
        ["RoundImageEffect.ListPoints"] = 4,
    };

    /// <summary>Components that the code looks up on an object beside another one.</summary>
    private static readonly Dictionary<Type, Type[]> Companions = new Dictionary<Type, Type[]>
    {
        [typeof(Button)] = new[] { typeof(Image), typeof(CanvasGroup) },
        [typeof(QuestItem)] = new[] { typeof(CanvasGroup) },
        [typeof(DroneItem)] = new[] { typeof(Button) },
        [typeof(PartItem)] = new[] { typeof(Button) },
        [typeof(BoosterItem)] = new[] { typeof(Image) },
        [typeof(StarChest)] = new[] { typeof(Button) },
        [typeof(TextTalk)] = new[] { typeof(Text) },
        [typeof(EffectButton)] = new[] { typeof(Image) },
    };

    private readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

    public SceneFiller Filler { get; }

    public Content()
    {
        Filler = new SceneFiller(this);
    }

    public IEnumerable<Type> CompanionsOf(Type type)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            if (Companions.TryGetValue(t, out var companions))
            {
                return companions;
            }
        }
        return Enumerable.Empty<Type>();
    }

    public int SizeOf(Component owner, FieldInfo field)
    {
        var parent = owner.transform.parent;
        foreach (var key in new[]
        {
            (parent != null ? parent.name + "/" : string.Empty) + owner.name + "." + field.Name,
            owner.name + "." + field.Name,
            owner.GetType().Name + "." + field.Name,
            field.DeclaringType.Name + "." + field.Name,
        })
        {
            if (Sizes.TryGetValue(key, out int size))
            {
                return size;
            }
        }
        var element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
        // Art arrays are indexed by ids and ranks; lists of components are filled by the code.
        if (!typeof(Component).IsAssignableFrom(element) && element != typeof(GameObject))
        {
            return 16;
        }
        return field.FieldType.IsArray ? 3 : 0;
    }

    /// <summary>Types of play (fighters, parts, enemies, items, bullets): they come from the
    /// content's prefabs and are never made by the generic rule.</summary>
    public bool IsSpawned(Type type)
    {
        return typeof(IngameObject).IsAssignableFrom(type) || typeof(Bullet).IsAssignableFrom(type)
            || typeof(ItemObject).IsAssignableFrom(type) || typeof(CharacterShooting).IsAssignableFrom(type);
    }

    /// <summary>A value the content gives for a field, or null to let the generic rule fill it.</summary>
    public object Value(Component owner, FieldInfo field)
    {
        string key = owner.GetType().Name + "." + field.Name;
        if (Values.TryGetValue(key, out var make))
        {
            return make(owner);
        }
        bool isObjects = field.FieldType == typeof(GameObject) || field.FieldType == typeof(GameObject[]);
        if (isObjects && (field.Name.Contains("Prefab") || field.DeclaringType == typeof(DialogManager)))
        {
            return field.FieldType.IsArray ? (object)PrefabArray(owner, field) : Prefab(owner, field.Name);
        }
        return null;
    }

    /// <summary>A prefab asset: built once, filled by the rule, out of the scene.</summary>
    public GameObject Asset(string key, Func<GameObject> build)
    {
        if (!_prefabs.TryGetValue(key, out var prefab))
        {
            prefab = build();
            Engine.MakeAsset(prefab);
            _prefabs[key] = prefab;
            Filler.Fill(prefab);
        }
        return prefab;
    }

    /// <summary>A UI prefab whose root carries the component type.</summary>
    public GameObject UiPrefab(Type type)
    {
        return Asset(type.Name, () =>
        {
            var go = SceneFiller.NewObject(type.Name, null, true);
            Engine.MakeAsset(go);
            Filler.Add(go, type);
            return go;
        });
    }

    private GameObject Prefab(Component owner, string fieldName)
    {
        if (owner is DialogManager)
        {
            return UiPrefab(DialogType(fieldName));
        }
        var stem = fieldName.Replace("Prefab", string.Empty);
        var type = GameType(stem);
        if (type != null && !IsSpawned(type))
        {
            return UiPrefab(type);
        }
        return PlayPrefab(owner, fieldName);
    }

    private GameObject[] PrefabArray(Component owner, FieldInfo field)
    {
        return PlayPrefabs(owner, field.Name);
    }

    private static Type GameType(string name)
    {
        return typeof(GameController).Assembly.GetType(name, false);
    }

    /// <summary>DialogManager's XPrefab holds the Popup its property casts to: DialogX, X or
    /// XController (DronesPrefab: DialogDrone).</summary>
    private static Type DialogType(string fieldName)
    {
        var stem = fieldName.Replace("Prefab", string.Empty);
        foreach (var name in new[] { "Dialog" + stem, stem, stem + "Controller", "Dialog" + stem.TrimEnd('s') })
        {
            var type = GameType(name);
            if (type != null && typeof(Popup).IsAssignableFrom(type))
            {
                return type;
            }
        }
        throw new InvalidOperationException("No dialog for DialogManager." + fieldName);
    }
}
