/// <summary>
/// Part kinds. The values match Part.Type: 0 ship, 1 tiny ship, 2 power core.
/// </summary>
public enum PartType
{
    MAIN,
    SUB,
    COREPOWER
}

/// <summary>
/// Card kinds, in TextData.CARD_NAME order; the value is the card id.
/// </summary>
public enum CardType
{
    MAGNET,
    LUCKY,
    GOLD_POWER,
    SUPER_TIME,
    MAIN_SHIP_DAMAGE,
    SUB_SHIP_DAMAGE,
    HP
}

public enum CharacterType
{
    MAIN_CHAR,
    ENEMY_SMALL,
    ENEMY_MEDIUM,
    ENEMY_PLANE_MEDIUM,
    ENEMY_TOWER
}

/// <summary>
/// Daily quests, in TextData.QUEST_DES order and the order of QuestInfo's tables. The video quest
/// stays first: DataManager adds it on its own and draws the others from 1 to 11.
/// </summary>
public enum QuestType
{
    DAILY_WATCH_VIDEO,
    KILL_ENEMY,
    KILL_ENEMY_ENDLESS,
    UPGRADE_SHIP,
    UPGRADE_TINY,
    UPGRADE_POWER_CORE,
    WIN_GAME,
    USER_SUPER_BOOSTER,
    PLAY_ENDLESS_MODE,
    PLAY_NORMAL,
    DESTROY_BOSS,
    USE_BOOSTER
}

/// <summary>
/// Shop offers, drawn as 0..4 by DataManager.RandomItemOffer. AD is the super box offer.
/// </summary>
public enum OfferType
{
    AD,
    KEY,
    SHIP_PIECES,
    TINY_PIECES,
    CORE_PIECES
}

public enum ItemType
{
    COIN,
    POWER_UP,
    SHIP,
    TINY_SHIP,
    DRONE,
    REGEN,
    AURA
}

/// <summary>
/// The three missions of each mode of a stage: win, destroy every enemy, take no damage.
/// </summary>
public enum TaskType
{
    COMPLETE,
    KILL_ALL,
    NO_DAMAGE
}

public enum CURRENCY_UNIT
{
    GOLD,
    GEM
}
