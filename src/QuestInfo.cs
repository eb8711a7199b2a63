/*
 * Tracks one quest's goal, progress, reward and claim status. Init takes the goal and reward from
 * two tables by quest type, UpdateValue(MatchData) feeds match results into the counter for the
 * matching type, and GetDes builds the display text from TextData.QUEST_DES using the same type
 * index.
 */
using System;
using UnityEngine;
using Random = System.Random;

[Serializable]
public class QuestInfo
{
    public QuestType QuestType;
    public int Value;
    public int CurrentValue;
    public int Reward;


    public int Value1;
    public int Value2;
    public int Status;

    /// <summary>
    /// These tables are indexed by the int value of QuestType, as QUEST_DES is; all three have
    /// twelve entries, so a type value outside 0 to 11 throws in Init or GetDes.
    /// </summary>
    readonly int[] _values = new[] { 1, 250, 200, 3, 3, 2, 5, 2, 3, 10, 1, 3 };
    readonly int[] _rewards = new[] { 5000, 10000, 5000, 7000, 7000, 7000, 5000, 6000, 5000, 10000, 6000, 5000 };

    public QuestInfo()
    {
    }

    public string GetDes()
    {
        if (QuestType != QuestType.WIN_GAME && QuestType != QuestType.DESTROY_BOSS)
        {
            return string.Format(TextData.QUEST_DES[(int)QuestType], Value);
        }

        // Only level-ranged quests pass stage bounds, and they are shown one-based: Value1 = 4 and
        // Value2 = 9 read as level 5 to 10.
        return string.Format(TextData.QUEST_DES[(int)QuestType], Value, Value1 + 1, Value2 + 1);
    }

    public void Init(QuestType questType, int value1, int value2)
    {
        QuestType = questType;
        Value = _values[(int)QuestType];
        CurrentValue = 0;
        Reward = _rewards[(int)QuestType];
        // VIP rank 5 and up doubles the reward; for example, 7000 becomes 14000.
        if (Preference.Instance.DataGame.PlayerProfile.VipRank >= 5)
        {
            Reward *= 2;
        }

        Value1 = value1;
        Value2 = value2;
        Status = 0;
    }

    public bool IsDone => CurrentValue >= Value;

    public void AddValue(int value)
    {
        UpdateValue(CurrentValue + value);
    }

    /// <summary>
    /// Clamps progress to the goal and moves Status from 0 to 1 once the goal is reached; any other
    /// Status is left as it is. With Value 250 and CurrentValue 240, adding 30 stores 250 and sets
    /// Status to 1.
    /// </summary>
    public void UpdateValue(int value)
    {
        CurrentValue = value;
        if (CurrentValue > Value)
        {
            CurrentValue = Value;
        }

        if (CurrentValue == Value && Status == 0)
        {
            Status = 1;
        }
    }

    public void UpdateValue(MatchData matchData)
    {
        switch (QuestType)
        {
            case QuestType.KILL_ENEMY:
                AddValue(matchData.EnemyDestroy);
                break;
            case QuestType.WIN_GAME:
                // Stage bounds are inclusive and are compared with the stored, zero-based Value1
                // and Value2 directly.
                if (matchData.Stage >= Value1 && matchData.Stage <= Value2)
                {
                    AddValue(matchData.IsWin ? 1 : 0);
                }

                break;
            case QuestType.USER_SUPER_BOOSTER:
                AddValue(matchData.NumUseSuperBooster);
                break;
            case QuestType.USE_BOOSTER:
                AddValue(matchData.NumBooster);
                break;
            case QuestType.DESTROY_BOSS:
                if (matchData.Stage >= Value1 && matchData.Stage <= Value2)
                {
                    AddValue(matchData.BossDestroy);
                }

                break;
            case QuestType.PLAY_NORMAL:
                if (!matchData.IsEndless)
                {
                    AddValue(1);
                }

                break;
            case QuestType.PLAY_ENDLESS_MODE:
                if (matchData.IsEndless)
                {
                    AddValue(1);
                }

                break;
            case QuestType.KILL_ENEMY_ENDLESS:
                if (matchData.IsEndless)
                {
                    AddValue(matchData.EnemyDestroy);
                }

                break;
        }
    }


    public bool IsIngame => QuestType == QuestType.KILL_ENEMY ||
                            QuestType == QuestType.WIN_GAME ||
                            QuestType == QuestType.USER_SUPER_BOOSTER ||
                            QuestType == QuestType.USE_BOOSTER ||
                            QuestType == QuestType.DESTROY_BOSS ||
                            QuestType == QuestType.PLAY_NORMAL;
}
