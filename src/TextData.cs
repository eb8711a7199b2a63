/// <summary>
/// Holds the game's display strings as static fields: single messages, composite-format templates
/// filled by string.Format, and arrays read by index, where entries at the same index in related
/// arrays describe the same item. GetSkillDescription picks a skill text for a part from the ship,
/// sub ship or power core arrays.
/// </summary>
public class TextData
{
    public static string[] MODE_GAME = {"NORMAL", "HARD", "HELL"};

    /// <summary>
    /// CARD_NAME and CARD_DES each hold seven entries, paired by index.
    /// </summary>
    public static string[] CARD_NAME =
    {
        "MAGNET POWER", "LUCKY", "GOLD POWER", "SUPER TIME",
        "MAIN SHIP DAMAGE", "SUB SHIP DAMAGE", "HP MAXIMIZED"
    };

    public static string[] CARD_DES =
    {
        "INCREASE THE MAGNETIC SUCTION POWER", "INCREASE THE POWER-UP DROP RATE",
        "INCREASE GOLD DROP FROM ENEMY",
        "INCREASE SUPER-POWER TIME.", "INCREASE ALL MAIN SHIP DAMAGE", "INCREASE ALL SUB SHIP DAMAGE",
        "INCREASE ALL SHIP HP"
    };


    /// <summary>
    /// Six entries, read by index.
    /// </summary>
    public static string[] BOOSTER_DES =
    {
        "FULL POWER OF MAGNET", "START WITH 3 BOOSTER POWER", "DOUBLE GOLD GAINED FROM THIS STAGE",
        "INCREASE HP BY 100%", "ACTIVE SHIELD", "DESTROY ALL SMALL ENEMIES AND CLEAR UP"
    };

    /// <summary>
    /// QuestInfo.GetDes reads these twelve entries at the int value of QuestType. {0} takes the
    /// quest goal; {1} and {2} take the one-based level bounds and are only supplied for WIN_GAME
    /// and DESTROY_BOSS, so string.Format would throw FormatException if an entry with {1} sat at
    /// another type's index. Entries without a placeholder, such as the first, ignore the argument.
    /// </summary>
    public static string[] QUEST_DES =
    {
        "WATCH A SHORT VIDEO",
        "KILL {0} ENEMIES",
        "KILL {0} ENEMIES IN ONE GAME OF ENDLESS MODE",
        "UPGRADE ANY MAIN SHIP {0} TIME",
        "UPGRADE ANY SUB SHIP {0} TIME",
        "UPGRADE ANY POWERCORE {0} TIME",
        "WIN {0} GAME FROM LEVEL {1} TO {2}",
        "USE SUPER BOOSTER {0} TIMES",
        "PLAY ENDLESS MODE {0} TIMES",
        "PLAY NORMAL MODE {0} TIMES",
        "DESTROY {0} BOSS FROM LEVEL {1} TO {2}",
        "USE BOOSTER {0} TIMES"
    };


    /// <summary>
    /// SHIP_NAME, SHIP_DES and SHIP_SKILL each have six entries for main ships; GetSkillDescription
    /// reads SHIP_SKILL at the part's Id.
    /// </summary>
    public static string[] SHIP_NAME =
    {
        "WHITE KNIGHT", "VIOLET WITCH", "CRIMSON", "COWBOY",
        "FAIRY TWIN", "GIANTS LAYER"
    };

    /// <summary>
    /// TINY_NAME, TINE_DES and TINY_SHIP_SKILL each have six entries for sub ships, and
    /// GetSkillDescription reads TINY_SHIP_SKILL at the part's Id.
    /// </summary>
    public static string[] TINY_NAME =
    {
        "WHITE SPIKE", "LADY BUG", "BLUE BOLT", "PLUM ARMY", "YELLOW LASER", "GREEN LIGHT"
    };

    /// <summary>
    /// This array, POWERCORE_DES and POWERCORE_SKILL each have four entries and line up by index.
    /// </summary>
    public static string[] POWERCORE_NAME =
    {
        "GREEN CORE", "RED CORE", "GOLDEN CORE", "AQUA CORE"
    };

    public static string[] SHIP_DES =
    {
        "SHOOT A SERIES OF BULLETS IN A HORIZONTAL LINE.", "SHOOT A SERIES OF BULLETS IN A CONE.",
        "SHOOT A SERIES OF HAFT-MOON BULLETS, THROUGH ALL EMEMIES IN A ROW", "SHOOT A SERIES OF TRACKING BULLET.",
        "SHOOT A BEAM OF INTENSE ENERGY FORWARD",
        "SHOOT AN INTENSIVE SERIES OF SUPER POWER BULLET."
    };

    public static string[] TINE_DES =
    {
        "SHOOT AUTO-TRACKING MISSLE", "SHOOT A SERIES OF HUGE BULLETS", "SHOOT A LIGHTING LINE AT THE ENEMY.",
        "SHOOT BULLET WITH HIGH FIRE RATES",
        "PROJECT A POWERFUL LASER BEAM TO CONSTANTLY BURN THE ENEMY", "SHOOT A SERIES OF HUGE BULLET"
    };

    public static string[] POWERCORE_DES =
    {
        "HEALING HP ABILITY", "RELEASE HALF-MOON LASERS TO CLEAR SMALL ENEMIES AND BULLETS",
        "LIGHTNING SHIELD", "CREATE AN AQUA SHIELD (PASSIVE)"
    };


    /// <summary>
    /// Both reset templates take the time left as {0}; the first wraps it in a Unity rich-text
    /// color tag, and the second is plain.
    /// </summary>
    public static string RESET_QUEST = "RESET IN <color=#FF8700>{0}</color>";
    public static string RESET_QUEST2 = "RESET IN {0}";

    public static string COMEBACK_TOMORROW = "COME BACK TOMORROW FOR ANOTHER PRIZE!";
    public static string CHOOSE_CARD = "PICK A CARD TO GET YOUR PRIZE!";
    public static string FULL = "FULL";

    /// <summary>
    /// STAR_REQUIRE, STAGE_REQUIRE and REWARD_REQUIRE each take one value for {0}, shown inside a
    /// rich-text color tag.
    /// </summary>
    public static string UNLOCK_ORDER = "You must unlock level in order!";
    public static string STAR_REQUIRE = "You must collect over <color=#FF8700>{0}</color> star to unlock this level";
    public static string STAGE_REQUIRE = "You must unlock level <color=#FF8700>{0}</color>";
    public static string REWARD_REQUIRE = "You must pass level <color=#FF8700>{0}</color> to receive this box!";

    public static string MISSION_LEVEL = "MISSION {0}";
    public static string BEST_SCORE = "THE BEST: {0}";

    /// <summary>
    /// VIP_BENEFIT1 and VIP_BENEFIT2 have seven entries each, with an empty first entry, so index 0
    /// yields no text and indexes 1 to 6 hold one benefit each.
    /// </summary>
    public static string[] VIP_BENEFIT1 =
    {
        string.Empty, "Max life energy up to 25", "Add 1 more special daily quest", "Max life energy up to 30",
        "Double free daily gift item",
        "Max life energy up to 35", "Free choose ship part to start a match"
    };


    public static string[] VIP_BENEFIT2 =
    {
        string.Empty, "Decrease stars require to open chest to 9", "Increase chance to revive to 2",
        "Decrease stars require to open chest to 8", "Increase chance to revive to 3",
        "Double daily task reward", "Decrease stars require to open chest to 7"
    };

    /// <summary>
    /// The guide texts use \n to break lines inside the text box.
    /// </summary>
    public static string GUIDE1 = "Welcome on board!\nMove your finger on the screen\n to control the ship";

    public static string GUIDE2 = "Captain, we detected danger\nnearby! Let's GET OUT of here!";

    public static string GUIDE3 = "You don't look too bad for\n someone who's just got blown up\nJust joking, let's get to work!";

    public static string[] SHIP_SKILL =
    {
        "Shoot a super blade once every few seconds", "Shoot bullets in the huge cone every few seconds",
        "Shoot semicircular bullets in 4 directions", "Release multiple clones of the ship",
        "Shoot a series of bullets to the sides", "Shoot 2 super self-aiming rockets"
    };

    /// <summary>
    /// GetSkillDescription returns these shared texts for skill ids 1 and 2 of any main ship,
    /// whatever its Id.
    /// </summary>
    public static string SHIP_SKILLS = "Attack power increases by +100% in the follow-up upgrade version";
    public static string SHIP_SKILLSS = "Increase the power of accompanying Sub Ship by 30%";

    public static string[] TINY_SHIP_SKILL =
    {
        "Missile explode and cause damage to nearby enemies", "Bullet will be split in 4 when hitting the enemy",
        "Lightning will spread out over nearby enemies", "Increase attack speed and rotate speed",
        "Energy beam will strike through small enemies",
        "Activate a beam of energy after a certain amount of time to shoot through and burn up enemies on the way"
    };

    /// <summary>
    /// DRONE_SKILL and DRONE_NAME each hold five entries, paired by index.
    /// </summary>
    public static string[] DRONE_SKILL =
    {
        "Move slowly, autimatically search for and pick items up to create an effective shield against firepower from enemies",
        "Move slowly, search for enemies and shoot a series of bullets in lightning ball shape to disable firepower from enemies and stun them",
        "Move fast, continously shoot a series of super power bullets with uncontrollable direction to create a protecting shield ambiently",
        "Move fast, search for enemies and shoot a beam of intense energy to burn them all",
        "Move fast, search for enemies and shoot a series of super power bullets forward to destroy them all"
    };
    public static string[] DRONE_NAME =
    {
        "Drone 1", "Drone 2", "Drone 3", "Drone 4",
        "Drone 5"
    };

    /// <summary>
    /// Texts for skill ids 1 and 2 of any sub ship.
    /// </summary>
    public static string TINY_SHIP_SKILLS = "Attack power increases by +100% in the follow-up upgrade version";
    public static string TINY_SHIP_SKILLSS = "Increase the power of accompanying Main Ship by 30%";

    public static string[] POWERCORE_SKILL =
    {
        "Regenerate % HP every second", "Chance to block incoming damage from the enemy and realease power of Red Core",
        "Chance tp active Golden Core power for a short time whenever attacked",
        "Safe from fatal damage and active shield, This effect is activated only once in 1 match"
    };

    /// <summary>
    /// Texts for skill ids 1 and 2 of any power core.
    /// </summary>
    public static string POWERCORE_SKILLS = "HP increases by +100% in the follow-up upgrade version";
    public static string POWERCORE_SKILLSS = "Increase the power of accompanying Main anb Sub Ship by 20%";


    /// <summary>
    /// Five entries.
    /// </summary>
    public static string[] TIPS =
    {
        "Dont get hit if you want to keep power up", "Upgrade ship to increase power",
        "Collect stars to open chest and get awesome prizes",
        "Collect daily free gift from the shop", "Play on hard and hell mode to get more stars and coins"
    };

    /// <summary>
    /// These are whole messages wrapped in a rich-text color tag, ready to show without formatting.
    /// </summary>
    public static string UNLOCK_REQUIRE = "<color=#D20800>You must unlock this device first!</color>";
    public static string UNLOCK_SKILL = "<color=#D20800>(upgrade part to 10 to unlock)</color>";
    public static string UNLOCK_SKILL2 = "<color=#D20800>(upgrade part to rank S to unlock)</color>";
    public static string UNLOCK_SKILL3 = "<color=#D20800>(upgrade part to rank SS to unlock)</color>";
    /// <summary>
    /// DAY_REMAIN and DAY take a day count for {0}.
    /// </summary>
    public static string DAY_REMAIN = "{0} day left";

    public static string DAY = "DAY {0}";
    public static string UNLIMITED = "unlimited";

    /// <summary>
    /// First-time tutorial messages, with \n breaks placing the lines.
    /// </summary>
    public static string FIRST_POWERUP = "POWER UP!\nCollect more power-ups to\nincrease your strength (up to 6)";
    public static string FIRST_DAMAGED = "Ouch, it hurts!\nEvery time you get hit,\nyour power will decrease";
    public static string FIRS_PART = "Hello!\nYou've changed main ship\nI'm at your service";
    public static string UPGRADE_TUT = "You are no match for\nthe enemies?\nNo problem! Just upgrade\nyour ship HERE:";

    public static string UPGRADE_PART = "Upgrade (+1 Lvl):";
    public static string UNLOCK_PART = "Unlock:";
    public static string MAX_LEVEL = "Max Level";
    public static string EVOLUTION_SUCCESS = "Evolution Success!";
    public static string NOT_ENOUGH_KEY = "You haven't collected enough keys yet!";
    public static string[] BOXS_NAME =
    {
        "Normal Box", "Super Box", "MEGA Box"
    };

    public static string REQUIRE_DRONE="Complete <color=#FF8700>level 25</color> to unlock Drone system!";
    
    /// <summary>
    /// Matches part.Type against the int values of PartType.MAIN, SUB and COREPOWER. Skill id 0
    /// returns that family's per-part text at part.Id, ids 1 and 2 return the family's shared
    /// texts, and any other id or type returns an empty string. A part.Id past the array's end (six
    /// for ships and sub ships, four for cores) throws IndexOutOfRangeException. For example, a SUB
    /// part with Id 2 and skill id 0 returns the third TINY_SHIP_SKILL entry.
    /// </summary>
    public static string GetSkillDescription(Part part, int skillId)
    {
        if (part.Type == (int) PartType.MAIN)
        {
            if (skillId == 0)
            {
                return SHIP_SKILL[part.Id];
            }

            if (skillId == 1)
            {
                return SHIP_SKILLS;
            }

            if (skillId == 2)
            {
                return SHIP_SKILLSS;
            }
        }

        if (part.Type == (int) PartType.SUB)
        {
            if (skillId == 0)
            {
                return TINY_SHIP_SKILL[part.Id];
            }

            if (skillId == 1)
            {
                return TINY_SHIP_SKILLS;
            }

            if (skillId == 2)
            {
                return TINY_SHIP_SKILLSS;
            }
        }

        if (part.Type == (int) PartType.COREPOWER)
        {
            if (skillId == 0)
            {
                return POWERCORE_SKILL[part.Id];
            }

            if (skillId == 1)
            {
                return POWERCORE_SKILLS;
            }

            if (skillId == 2)
            {
                return POWERCORE_SKILLSS;
            }
        }


        return string.Empty;
    }
}
