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
        ["AchievTab.Buttons"] = 2,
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
        ["DialogOpenBox.BoxItems"] = 5,
        ["DialogVip.RewardItems"] = 3,
        ["DialogVip.TextBenefit"] = 2,
        ["AchievPanel.AchieveItems"] = 8,
        ["DialogPause.TextGolds"] = 3,
        ["DialogEvolution.ImageMoreStars"] = 3,
        ["DialogDrone.DroneItems"] = 5,
        ["GameVictory.MissionItems"] = 3,
        ["GameVictory.QuestInPopups"] = 3,
        ["GameDefeat.QuestInPopups"] = 3,
        ["UIPlay.QuestInGames"] = 3,
        ["UIHPBar.ImagePower"] = 6,
        ["UpgradeItem.ImageStars"] = 6,
        ["UpgradeItem.ImageLevel"] = 10,
        ["UpgradeItem.Skills"] = 3,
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
        [typeof(UnityEngine.EventSystems.EventTrigger)] = new[] { typeof(Image) },
        [typeof(UnityEngine.UI.Extensions.HorizontalScrollSnap)] = new[] { typeof(ScrollRect) },
    };

    /// <summary>Objects that sit in a group of their own, because the code shows or moves their
    /// parent: by "Type.object", the group's name.</summary>
    private static readonly Dictionary<string, string> Groups = new Dictionary<string, string>
    {
        ["CardsPanel.TextRequireStar"] = "RequireStar",
        ["CardsPanel.TextRequireVip"] = "RequireVip",
        ["CardsPanel.ImageRequireVip"] = "RequireVip",
        ["DialogEvolution.ImageMoreStars2"] = "MoreStar",
        ["SelectStage.EndlessEnable"] = "Endless",
        ["SelectStage.EndlessDisable"] = "Endless",
        ["SelectStage.ButtonEndless"] = "Endless",
        ["ShopPanel.ButtonVipInfo"] = "VipInfo",
        ["UIPlay.TextEnermyKill"] = "EnemyKill",
        ["UIPlay.TextCountDown"] = "CountDown",
        ["Home.TextRemainPremium"] = "PremiumGroup",
        ["AchievPanel.QuestContent"] = "Quests",
        ["AchievPanel.ButtonBonusQuests"] = "Quests",
        ["AchievPanel.ImageProcessQuest"] = "Quests",
        ["AchievPanel.ImageBackgroundProcess"] = "Quests",
        ["UpgradeItem.ButtonUpgradeStar"] = "ProgressBarPiece",
        ["DialogVip.RewardItems"] = "GoBenefit",
        ["DialogVip.TextBenefit"] = "GoBenefit",
        ["DialogVip.ProgressBar"] = "GoBenefit",
        ["DialogVip.ButtonClaim"] = "GoBenefit",
        ["DialogVip.ClaimDisable"] = "GoBenefit",
    };

    /// <summary>Decorations that sit on an object the rule makes, by "Type.field": the ad button's
    /// loader, the sparkles, the highlight, the wings and the running glow.</summary>
    private static readonly Dictionary<string, Type[]> Extras = new Dictionary<string, Type[]>
    {
        ["DialogOpenBox.ButtonWatchAd"] = new[] { typeof(AdButton) },
        ["DialogSecondChance.ButtonYes"] = new[] { typeof(AdButton) },
        ["Home.ButtonPlay"] = new[] { typeof(EffectButton) },
        ["Home.ButtonDailyBonus"] = new[] { typeof(HighLightButton) },
        ["ShopPanel.ProductItemSale"] = new[] { typeof(SparkleEffect) },
        ["DialogLoad.Logo"] = new[] { typeof(WingEffect) },
        ["DialogStarterPackage.ButtonBuy"] = new[] { typeof(RoundImageEffect) },
    };

    /// <summary>Fixed labels that a prefab's texts carry, by "Type.field".</summary>
    private static readonly Dictionary<string, string> Labels = new Dictionary<string, string>
    {
        ["MyToggle.TextOn"] = "ON",
        ["MyToggle.TextOff"] = "OFF",
        ["UpgradeItem.TextSelected"] = "SELECTED",
        ["UpgradeItem.TextMaxRank"] = "MAX RANK",
        ["UpgradeItem.TextDiscount"] = "-15%",
        ["DialogNewDevice.TextSuccess"] = "SUCCESS!",
        ["DialogEvolution.TextNeedMorePieces"] = "NEED MORE PIECES",
        ["DialogOpenBox.TextYouGot"] = "YOU GOT",
        ["DialogOpenBox.GoPayFree"] = "FREE",
        ["DialogOpenBox.GoPayNormal"] = "COINS",
        ["DialogOpenBox.GoPaySuper"] = "GEMS",
        ["DialogOpenBox.GoPayMega"] = "KEYS",
        ["ShopPanel.GoClaimedGift"] = "CLAIMED",
        ["ItemOfferProduct.GoPurchased"] = "PURCHASED",
        ["ProductItemSale.GoPurchased"] = "PURCHASED",
        ["CardsPanel.GoPurchased"] = "PURCHASED",
        ["QuestItem.GameObjectDone"] = "DONE",
        ["AchievItem.GameObjectDone"] = "DONE",
        ["BossIncoming.TextIncoming"] = "WARNING! BOSS INCOMING",
        ["DialogGameOver.TextX2"] = "x2",
        ["GameVictory.TextX2Coin"] = "x2",
        ["GameDefeat.TextX2Coin"] = "x2",
        ["UIHPBar.TextX2HP"] = "x2",
    };

    /// <summary>Names of array elements that the player taps, by "object.field".</summary>
    private static readonly Dictionary<string, string[]> Names = new Dictionary<string, string[]>
    {
        ["TabOption.Buttons"] = new[] { "TabCards", "TabUpgrade", "TabHome", "TabQuests", "TabShop" },
        ["UpgradeTab.Buttons"] = new[] { "TabShip", "TabTinyShip", "TabPowerCore" },
        ["AchievTab.Buttons"] = new[] { "TabDailyQuests", "TabAchievements" },
        ["AchievPanel.AchieveItems"] = Enum.GetNames(typeof(AchieveType)),
    };

    /// <summary>What the scene sets on each element of an array the rule makes, by "Type.field".</summary>
    private static readonly Dictionary<string, Action<Component, int>> Elements = new Dictionary<string, Action<Component, int>>
    {
        ["CardsPanel.CardItems"] = (c, i) => ((CardItem)c).Level = i,
        ["StartGame.ButtonBoosters"] = (c, i) => ((BoosterItem)c).Id = i,
        ["StartGameEndless.ButtonBoosters"] = (c, i) => ((BoosterItem)c).Id = i,
        ["DialogDrone.DroneItems"] = (c, i) => ((DroneItem)c).DroneId = i,
        ["AchievPanel.AchieveItems"] = (c, i) =>
        {
            ((AchievItem)c).AchieveType = (AchieveType)i;
            c.transform.SetParent(Group(c.transform.parent.GetComponent<AchievPanel>(), "Achievements"), false);
        },
        // Each skill icon shows its tooltip while pressed.
        ["UpgradeItem.Skills"] = (c, i) => TriggerCall.Wire(c, c.transform.parent.GetComponent<UpgradeItem>(), "OnSkillDown" + (i > 0 ? i + 1 + "" : ""), "OnSkillUp"),
    };

    /// <summary>Children that no field names, which the code finds by type under their owner.</summary>
    private static readonly Dictionary<Type, Action<Content, Component>> Children = new Dictionary<Type, Action<Content, Component>>
    {
        // Each part picker lists the parts of its kind (the kind read from its upgrade item's or
        // dialog slot's name), as many as the profile holds.
        [typeof(SelectPart)] = (content, owner) =>
        {
            string kind = owner.transform.parent.name + "/" + owner.name;
            var type = kind.Contains("Tiny") ? PartType.SUB : kind.Contains("PowerCore") ? PartType.COREPOWER : PartType.MAIN;
            var profile = new Profile();
            int count = (type == PartType.MAIN ? profile.ShipParts : type == PartType.SUB ? profile.TinyParts : profile.PowerCoreParts).Length;
            for (int i = 0; i < count; i++)
            {
                var item = content.Place<PartItem>(owner, "Part" + (i + 1));
                item.PartId = i;
                item.PartType = type;
            }
        },
        // The daily bonus deals its prize cards face down.
        [typeof(DialogDailyBonus)] = (content, owner) =>
        {
            for (int i = 0; i < 3; i++)
            {
                var card = content.Place<DailyBonusItem>(owner, "Card" + (i + 1));
                card.Id = i;
                foreach (var face in new Component[] { card.ImageFront, card.ImageFocus, card.ImageIcon, card.ImageBlur, card.TextValue })
                {
                    face.gameObject.SetActive(false);
                }
            }
        },
        // The VIP dialog's pages, one per tier (the seven of DataManager.VipPointRequire), each with its badge.
        [typeof(DialogVip)] = (content, owner) =>
        {
            for (int i = 0; i < 7; i++)
            {
                SceneFiller.NewObject("Page" + (i + 1), ((DialogVip)owner).HorizontalScrollSnap._scroll_rect.content, true).AddComponent<Image>();
            }
        },
        // The shop's gem packs, one per store product.
        [typeof(ShopPanel)] = (content, owner) =>
        {
            ((ShopPanel)owner).ProductPremium.ProductId = PurchaseController.ProductPremium;
            var packs = new[]
            {
                PurchaseController.PackageGem1, PurchaseController.PackageGem2, PurchaseController.PackageGem3,
                PurchaseController.PackageGem4, PurchaseController.PackageGem5, PurchaseController.PackageGem6,
            };
            for (int i = 0; i < packs.Length; i++)
            {
                content.Place<ProductItem>(owner, "GemPack" + (i + 1)).ProductId = packs[i];
            }
        },
    };

    private readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

    public SceneFiller Filler { get; }

    public Content()
    {
        Filler = new SceneFiller(this);
    }

    public IEnumerable<Type> ExtrasOf(Component owner, string name)
    {
        return Extras.TryGetValue(owner.GetType().Name + "." + name, out var extras) ? extras : Enumerable.Empty<Type>();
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

    /// <summary>A child with a component of the game, filled by the rule.</summary>
    public T Place<T>(Component owner, string name) where T : Component
    {
        var component = Filler.Add<T>(SceneFiller.NewObject(name, owner.transform, owner.transform is RectTransform));
        Filler.Fill(component.gameObject);
        return component;
    }

    public void SetElement(Component owner, FieldInfo field, Component element, int index)
    {
        if (Elements.TryGetValue(owner.GetType().Name + "." + field.Name, out var setup))
        {
            setup(element, index);
        }
    }

    public void PlaceChildren(Component owner)
    {
        if (Children.TryGetValue(owner.GetType(), out var place))
        {
            place(this, owner);
        }
    }

    /// <summary>Where the object made for a field goes: under the owner, or in its group there.</summary>
    public Transform ParentFor(Component owner, string name)
    {
        string key = owner.GetType().Name + "." + name;
        if (Groups.TryGetValue(key, out var group) || Groups.TryGetValue(key.TrimEnd("0123456789".ToCharArray()), out group))
        {
            return Group(owner, group);
        }
        return owner.transform;
    }

    private static Transform Group(Component owner, string name)
    {
        return owner.transform.Find(name) ?? SceneFiller.NewObject(name, owner.transform, owner.transform is RectTransform).transform;
    }

    public string ElementName(Component owner, FieldInfo field, int index)
    {
        return Names.TryGetValue(owner.name + "." + field.Name, out var names) ? names[index] : field.Name + index;
    }

    public int SizeOf(Component owner, FieldInfo field)
    {
        foreach (var key in new[]
        {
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
        if (Labels.TryGetValue(key, out var label))
        {
            var text = Filler.Add<Text>(SceneFiller.NewObject(field.Name, owner.transform, true));
            text.text = label;
            return field.FieldType == typeof(GameObject) ? text.gameObject : (object)text;
        }
        bool isObjects = field.FieldType == typeof(GameObject) || field.FieldType == typeof(GameObject[]);
        if (isObjects && (field.Name.Contains("Prefab") || field.DeclaringType == typeof(DialogManager)))
        {
            return field.FieldType.IsArray ? (object)PlayPrefabs(owner, field.Name) : Prefab(owner, field.Name);
        }
        return null;
    }

    /// <summary>A new object out of the scene, to be a prefab: its scripts never run.</summary>
    private static GameObject NewAsset(string name, bool ui = false)
    {
        return Engine.MakeAsset(SceneFiller.NewObject(name, null, ui));
    }

    /// <summary>A prefab asset: built once (on a NewAsset), filled by the rule.</summary>
    public GameObject Asset(string key, Func<GameObject> build)
    {
        if (!_prefabs.TryGetValue(key, out var prefab))
        {
            prefab = build();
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
            var go = NewAsset(type.Name, true);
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
