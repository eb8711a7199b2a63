/*
 * Tracks progress toward one achievement of a given AchieveType across three tiers. The target
 * comes from per-type tables picked by Level. Values arrive directly or from a finished match's
 * MatchData, and Status moves from 0 to 1 once the current value reaches the target.
 */
using UnityEngine;

public enum AchieveType
{
    KILL_ENEMY,
    COLLECT_STARS,
    DESTROY_BOSS,
    UNLOCK_CARD,
    UPGRADE_MAIN,
    UPGRADE_TINY,
    UPGRADE_POWER_CORE,
    PLAY
}

public class AchieveInfo
{
    public int Level;
    public AchieveType AchieveType;
    public int CurrentValue;
    public int Status;


    /// <summary>
    /// Each table is indexed by the AchieveType ordinal, so entry order must match the enum; for
    /// PLAY at Level 0 the target is 200.
    /// </summary>
    private readonly int[] _values1 = { 10000, 20, 50, 5, 50, 25, 10, 200 };
    private readonly int[] _values2 = { 20000, 50, 100, 10, 100, 50, 20, 500 };
    private readonly int[] _values3 = { 50000, 100, 200, 15, 150, 100, 50, 1000 };
    private readonly int[] _rewards = { 10, 20, 50 };

    public int NextValue {
        get
        {
            // Level 0 and Level 1 have their own tables; every higher level uses the third.
            if (Level == 0)
            {
                return _values1[(int)AchieveType];
            }
            if (Level == 1)
            {
                return _values2[(int)AchieveType];
            }
            return _values3[(int)AchieveType];
        }
    }

    public void AddValue(int value)
    {
        UpdateValue(CurrentValue + value);
    }

    public void UpdateValue(int value)
    {
        CurrentValue = value;
        // Only a Status of 0 is promoted, so any other status is never changed here.
        if (CurrentValue >= NextValue && Status==0)
        {
            Status = 1;
        }
    }

    public int Reward {
        // Indexed directly by Level, so only Levels 0 to 2 have a reward.
        get { return _rewards[Level]; }
    }

    public void UpdateValue(MatchData matchData)
    {
        // Only these three types take match results; other types are left unchanged.
        switch (AchieveType)
        {
            case AchieveType.KILL_ENEMY:
                {
                    AddValue(matchData.EnemyDestroy);
                    break;
                }
            case AchieveType.DESTROY_BOSS:
                {
                    AddValue(matchData.BossDestroy);
                    break;
                }
            case AchieveType.PLAY:
                {
                    AddValue(1);
                    break;
                }
        }
    }
}
