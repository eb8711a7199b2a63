/// <summary>
/// Saved player profile: currency, energy and VIP state, plus the unlock, level and piece counts of
/// each ship, tiny ship, power core, drone and card. The constructor builds arrays of set size
/// whose ids equal their index. It unlocks the first two ships, tiny ships and cores and the first
/// drone. The Get...Info lookups search these arrays by id. Part derives its level cap and skin
/// name from its rank and type.
/// </summary>
public class Profile
{
    public long TimeEnergy;
    public int Energy = 20;
    public int Coin = 500;
    public int Gem;
    public int DefaultShip;
    public int DefaultTinyShip;
    public int DefaultPowerCore;

    public Part[] ShipParts;
    public Part[] TinyParts;
    public Part[] PowerCoreParts;

    public DroneInfo[] ListDroneInfos;

    public int[] NumBoosters;
    public string CurrentCountryCode = string.Empty;
    public Card[] CardsInfo;
    public int VipRank;
    public int VipPoint;
    public bool[] VipRewardReceiver;
    public int NumKey;
    public int NumNormalBox;
    public int NumSuperBox;

    public Profile()
    {
        // These sizes set the catalogue: 6 boosters, 6 ships, 6 tiny ships, 4 cores and 5 drones,
        // then below 7 cards with 3 unlock slots each.
        NumBoosters = new int[6];
        ShipParts = new Part[6];
        TinyParts = new Part[6];
        PowerCoreParts = new Part[4];
        ListDroneInfos = new DroneInfo[5];
        for (int i = 0; i < ShipParts.Length; i++)
        {
            ShipParts[i] = new Part();
            ShipParts[i].Id = i;
            ShipParts[i].Type = (int)PartType.MAIN;
        }

        for (int i = 0; i < TinyParts.Length; i++)
        {
            TinyParts[i] = new Part();
            TinyParts[i].Id = i;
            TinyParts[i].Type = (int)PartType.SUB;
        }

        for (int i = 0; i < PowerCoreParts.Length; i++)
        {
            PowerCoreParts[i] = new Part();
            PowerCoreParts[i].Id = i;
            PowerCoreParts[i].Type = (int)PartType.COREPOWER;
        }

        for (int i = 0; i < ListDroneInfos.Length; i++)
        {
            ListDroneInfos[i] = new DroneInfo();
            ListDroneInfos[i].Id = i;
        }

        ListDroneInfos[0].IsUnlock = true;
        ShipParts[0].IsUnlock = true;
        TinyParts[0].IsUnlock = true;
        PowerCoreParts[0].IsUnlock = true;
        ShipParts[1].IsUnlock = true;
        TinyParts[1].IsUnlock = true;
        PowerCoreParts[1].IsUnlock = true;

        CardsInfo = new Card[7];
        for (int i = 0; i < CardsInfo.Length; i++)
        {
            CardsInfo[i] = new Card();
            CardsInfo[i].Id = i;
            CardsInfo[i].IsUnlock = new bool[3];
        }

        VipRewardReceiver = new bool[7];
    }

    /// <summary>
    /// Profile-wide constant, separate from Part.MaxLevel, which rises with rank.
    /// </summary>
    public static int MaxLevel=40;

    public Part GetShipInfo(int id)
    {
        // Searches by Id rather than by index, returning null when no part has that id.
        for (int i = 0; i < ShipParts.Length; i++)
        {
            if (ShipParts[i].Id == id) return ShipParts[i];
        }

        return null;
    }

    public Part GetTinyInfo(int id)
    {
        for (int i = 0; i < TinyParts.Length; i++)
        {
            if (TinyParts[i].Id == id) return TinyParts[i];
        }

        return null;
    }

    public Part GetPowerCoreInfo(int id)
    {
        for (int i = 0; i < PowerCoreParts.Length; i++)
        {
            if (PowerCoreParts[i].Id == id) return PowerCoreParts[i];
        }

        return null;
    }
}

public class Part
{
    public int Type; //ship=0; tinyship=1;
    public int Id;
    public int Level;
    public int Rank;
    public bool IsUnlock;
    public int Piece;

    public int MaxLevel
    {
        get
        {
            // Rank 0 caps at 40, rank 1 at 60, and any higher rank at 70.
            if (Rank == 0) return 40;
            if (Rank == 1) return 60;
            return 70;
        }
    }

    public string NameSkin
    {
        get { return GetNameSkin(Rank); }
    }


    public string GetNameSkin(int rank)
    {
        // Main parts share names per rank, while sub parts add a 1-based id, so Id 2 at rank 1
        // gives "s3_lv2". Other types give an empty string.
        if (Type == (int)PartType.MAIN)
        {
            if (rank == 0) return "lv1";
            if (rank == 1) return "lv2";
            return "lv3";
        }
        else if (Type == (int)PartType.SUB)
        {
            if (rank == 0) return "s" + (Id + 1);
            if (rank == 1) return "s" + (Id + 1) + "_lv2";
            return "s" + (Id + 1) + "_lv3";
        }

        return string.Empty;
    }
    
}

public class Card
{
    public int Id;
    public bool[] IsUnlock;
}
