/*
 * Main menu stage. Awake restores the current loadout from the profile defaults and may unlock the
 * next stage. Start links the swipe menu and the tab bar so each follows the other, and hooks up
 * the currency and setting buttons. Update redraws energy, coins and gems every frame, and once a
 * second regenerates energy and rechecks premium. OnStageOpen plays menu music, shows any pending
 * premium offers, checks premium state, refreshes Facebook info and saves. AfterPlayEndless brings
 * results from an endless match back into the quest and achievement markers.
 */
using DG.Tweening;
using Firebase.Analytics;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainController : StageController
{
	public RectTransform RectTransform;

	public Tab TabOption;

	public Sprite SpriteNormal;

	public Sprite SpriteFocus;

	private GameState _currentGameState;

	private GameState _backGameState;

	/// <summary>
	/// Starts at 1 so the first Update runs the once-a-second energy and premium checks at once,
	/// without waiting a second.
	/// </summary>
	private float _time = 1f;

	public SelectStage SelectStage;

	public StartGame StartGame;

	public StartGameEndless StartGameEndless;

	public Home Home;

	public UpgradePanel UpgradePanel;

	public ShopPanel ShopPanel;

	public GameVictory GameVictory;

	public GameDefeat GameDefeat;

	public Text TextEnergy;

	public Text TextCoins;

	public Text TextGems;

	public Text TextEnergyCountDown;

	public SwipeMenu SwipeMenu;

	public Button ButtonAddCoin;

    public Button ButtonAddGem;

	public Button ButtonAddEnergy;

	public Image CoinImage;

	public Image GemImage;

	public Image EnergyImage;

	public Button ButtonSetting;

    public Image DotAchievement;

    public Image DotShop;


    /// <summary>
    /// Set by CheckAchievementAndQuest; if either flag is true, DotAchievement is shown.
    /// </summary>
    public bool IsDailyQuestWarning;

    public bool IsAchievementWarning;
    private void Awake()
    {
        DataManager.Instance.CurrentShip = Preference.Instance.DataGame.PlayerProfile.DefaultShip;
		DataManager.Instance.CurrentTinyShip = Preference.Instance.DataGame.PlayerProfile.DefaultTinyShip;
		DataManager.Instance.CurrentPowerCore = Preference.Instance.DataGame.PlayerProfile.DefaultPowerCore;
		this.CheckStageAvailable();
    }
	/// <summary>
	/// Finds the first closed stage after index 0 and stops there, whatever the outcome. It opens
	/// that stage only if the previous stage is open, that stage's first mission is complete and
	/// the star count meets the requirement. Example: stages 0 and 1 open, stage 2 closed with
	/// StarRequire 10; stage 1's mission 0 done and CountStars 12 opens stage 2. Stage 3 is not
	/// looked at until the next call.
	/// </summary>
	public void CheckStageAvailable()
    {
        for (int i = 0; i < Preference.Instance.DataGame.ListStages.Length; i++)
        {
			// The i > 0 test means stage 0 is never changed here.
			if(!Preference.Instance.DataGame.ListStages[i].IsOpen && i > 0)
            {
				if(Preference.Instance.DataGame.ListStages[i - 1].IsOpen)
                {
					if(Preference.Instance.DataGame.ListStages[i - 1].MissionsStatus[0].IsComplete)
                    {
						if (DataManager.Instance.CountStars >= Preference.Instance.DataGame.ListStages[i].StarRequire)
							Preference.Instance.DataGame.ListStages[i].IsOpen = true;
						else Preference.Instance.DataGame.ListStages[i].IsOpen = false;
					}
				}
				break;
            }
        }
    }

    private void Start()
	{
		
		// The play stage can leave the time scale at 0 or 0.1 (pauses, second-chance dialog), so
		// the menu resets it to normal speed.
		Time.timeScale = 1f;
		// A swipe that settles on another page focuses the matching tab. The tab callback below
		// moves the swipe menu only when the indices differ, so the two callbacks don't trigger
		// each other without end.
		SwipeMenu.SetFocusCallBack(delegate
		{
			if (SwipeMenu.MinTabIndex != TabOption.Value)
			{
				TabOption.SetFocus(SwipeMenu.MinTabIndex);
			}
		});
		// Kills running tweens on each button first so a new resize doesn't fight an earlier one.
		// Unfocused buttons shrink to the normal sprite size with their labels hidden. The focused
		// one grows to the focus sprite size over 0.1 s with its label shown.
		TabOption.SetFocusCallBack(delegate
		{
			for (int i = 0; i < TabOption.Buttons.Length; i++)
			{
				DOTween.Kill(TabOption.Buttons[i].transform);
				if (i != TabOption.Value)
				{
					TabOption.Buttons[i].GetComponent<RectTransform>().DOSizeDelta(SpriteNormal.rect.size, 0.1f);
					TabOption.Buttons[i].GetComponentInChildren<Text>(true).gameObject.SetActive(false);
				}
			}
			TabOption.ButtonFocus.GetComponent<RectTransform>().DOSizeDelta(SpriteFocus.rect.size, 0.1f);
			TabOption.ButtonFocus.GetComponentInChildren<Text>(true).gameObject.SetActive(true);
			if (this.SwipeMenu.MinTabIndex != TabOption.Value)
			{
				SwipeMenu.SetMixTabIndex(TabOption.Value);
			}
		});
		// Closes any open dialog or start panel, switches to tab 4 and scrolls the shop to the
		// bottom (vertical normalized 0). The gem button does the same but scrolls to the top (1).
		ButtonAddCoin.onClick.AddListener(delegate
		{
			GameController.DialogManager.HideAllDialog();
			if (StartGame.gameObject.activeInHierarchy)
			{
				StartGame.Close();
			}
			if (SelectStage.gameObject.activeInHierarchy)
			{
				SelectStage.Close();
			}
			if (this.StartGameEndless.gameObject.activeInHierarchy)
			{
				this.StartGameEndless.Close();
			}
			TabOption.SetFocus(4);
			ShopPanel.ScrollRect.normalizedPosition = new Vector2(ShopPanel.ScrollRect.normalizedPosition.x, 0f);
		});
		ButtonAddGem.onClick.AddListener(delegate
		{
            GameController.DialogManager.HideAllDialog();
            if (StartGame.gameObject.activeInHierarchy)
            {
                StartGame.Close();
            }
            if (SelectStage.gameObject.activeInHierarchy)
            {
                SelectStage.Close();
            }
            if (this.StartGameEndless.gameObject.activeInHierarchy)
            {
                this.StartGameEndless.Close();
            }
            TabOption.SetFocus(4);
            ShopPanel.ScrollRect.normalizedPosition = new Vector2(ShopPanel.ScrollRect.normalizedPosition.x, 1f);
        });
		// Premium players have energy kept full by CheckEnergy, so the buy dialog is skipped for
		// them.
		ButtonAddEnergy.onClick.AddListener(delegate
		{
			if (!Preference.Instance.DataGame.IsPremium)
			{
				GameController.DialogManager.DialogBuyEnergy.Show();
			}
		});
		ButtonSetting.onClick.AddListener(delegate
		{
			GameController.DialogManager.DialogSetting.Show();
		});
		// Syncs the star-collecting achievement with the current star count. The null check skips
		// this when no such achievement exists.
		if(DataManager.Instance.GetAchieveInfo(AchieveType.COLLECT_STARS) != null)DataManager.Instance.GetAchieveInfo(AchieveType.COLLECT_STARS).UpdateValue(DataManager.Instance.CountStars);
        CheckAchievementAndQuest();
    }

    public void SetStars(int star)
    {
    }

    public void SetEnergy(int energy)
    {
        // Runs every frame from Update. Shows "energy/max" and FULL at max. For premium players
        // the text is then replaced by UNLIMITED.
        TextEnergy.text = energy + "/" + DataManager.Instance.MaxEnergy;
		if(energy == DataManager.Instance.MaxEnergy)TextEnergyCountDown.text = TextData.FULL;
        if (Preference.Instance.DataGame.IsPremium) TextEnergy.text = TextData.UNLIMITED;
    }

    public void SetCoin(int coin)
    {
        TextCoins.text = FormatUtil.FormatHighScore(coin);
    }

    public void SetGem(int gem)
    {
        TextGems.text = FormatUtil.FormatHighScore(gem);
    }

    private void CheckPremium()
    {
        // Premium lasts 8 days from the stored purchase time, and the value holds the remaining
        // days as a fraction. Example: bought 5.5 days ago leaves 2.5, and the cast stores
        // PremiumDayRemain 2. At 8 days or more the value is at most 0 and premium is cleared.
        double ticks = (DateTime.FromBinary(Preference.Instance.DataGame.TimeBuyPremium).AddDays(8) - DateTime.Now).TotalDays;
        if (ticks <= 0)
        {
            Preference.Instance.DataGame.IsPremium = false;
        }
        DataManager.Instance.PremiumDayRemain = (int)ticks;
        Home.InitPremium();
    }
    /// <summary>
    /// Premium fills energy and zeroes the timestamp. Otherwise a zero timestamp means no clock is
    /// running: energy is filled and the clock starts now. Each whole 1200 s elapsed grants one
    /// energy, capped at max. The timestamp moves forward by exactly the intervals used, so the
    /// remainder carries over. Example: 3000 s elapsed gives 2 energy, the clock moves 2400 s, 600
    /// s carry, and the countdown shows 600 s.
    /// </summary>
    public void CheckEnergy()
    {
        try
        {
            if (Preference.Instance.DataGame.IsPremium)
            {
                Preference.Instance.DataGame.PlayerProfile.Energy = DataManager.Instance.MaxEnergy;
                Preference.Instance.DataGame.PlayerProfile.TimeEnergy = 0;
                return;
            }
            if (Preference.Instance.DataGame.PlayerProfile.TimeEnergy == 0)
            {
                Preference.Instance.DataGame.PlayerProfile.Energy = DataManager.Instance.MaxEnergy;
                Preference.Instance.DataGame.PlayerProfile.TimeEnergy = DateTime.Now.ToBinary();
            }
            var energyTime = 1200;
            var seconds = (DateTime.Now - DateTime.FromBinary(Preference.Instance.DataGame.PlayerProfile.TimeEnergy)).TotalSeconds;
            // A clock set backwards would give negative time, so it counts as no time passed.
            if (seconds < 0)
            {
                seconds = 0;
            }
            // Integer division drops the partial interval; that part stays in the timestamp for
            // the next check.
            var timeBonus = (int)seconds / energyTime;
            Preference.Instance.DataGame.PlayerProfile.Energy = Math.Min(Preference.Instance.DataGame.PlayerProfile.Energy + timeBonus, DataManager.Instance.MaxEnergy);
            if (Preference.Instance.DataGame.PlayerProfile.Energy < 0)
            {
                Preference.Instance.DataGame.PlayerProfile.Energy = 0;
            }
            Preference.Instance.DataGame.PlayerProfile.TimeEnergy = DateTime.FromBinary(Preference.Instance.DataGame.PlayerProfile.TimeEnergy).AddSeconds(timeBonus * energyTime).ToBinary();
            seconds = energyTime - (DateTime.Now - DateTime.FromBinary(Preference.Instance.DataGame.PlayerProfile.TimeEnergy)).TotalSeconds;
            TextEnergyCountDown.text = FormatUtil.FormatTime((long)seconds);
        }
        catch(Exception)
        {
            // If any step throws, the clock restarts from now and any partial interval is lost.
            Preference.Instance.DataGame.PlayerProfile.TimeEnergy = DateTime.Now.ToBinary();
        }

    }
    private void Update()
    {
        SetEnergy(Preference.Instance.DataGame.PlayerProfile.Energy);
        SetCoin(Preference.Instance.DataGame.PlayerProfile.Coin);
        SetGem(Preference.Instance.DataGame.PlayerProfile.Gem);
        _time += Time.deltaTime;
        if (_time >= 1f)
        {
            _time = 0f;
            // Regeneration runs only below max. At max the countdown just shows FULL and the
            // timestamp is left as is.
            if(Preference.Instance.DataGame.PlayerProfile.Energy < DataManager.Instance.MaxEnergy)
            {
                CheckEnergy();
            }else TextEnergyCountDown.text = TextData.FULL;
            if(Preference.Instance.DataGame.IsPremium)
                this.CheckPremium();
        }
    }

    private void Play()
    {
        GameController.ScreenManager.OpenStage(ScreenManager.GAME_SCENE.PLAY);
    }

    public override void OnStageOpen()
    {
        base.OnStageOpen();
        GameController.AudioController.PlayLoop("Audios/ss_menu");
        // The shop dot stays lit while the daily gift is unclaimed.
        DotShop.gameObject.SetActive(!Preference.Instance.DataGame.IsClaimedGiftDaily);
        // The flag is cleared before showing, so the starter package appears once per time the
        // flag is set.
        if(DataManager.Instance.IsShowPremiumOffer)
        {
            DataManager.Instance.IsShowPremiumOffer = false;
		    GameController.DialogManager.DialogStarterPackage.Show();
        }
        CheckPremium();
        CheckDailyPremium();
        if (GameController.FacebookHelper.IsLoggedIn())
		{
			GameController.APIHelper.UpdateMyInfo();
		}
		Preference.Instance.SaveData();
	}
    /// <summary>
    /// Passes the day number of the premium period, 8 minus days remaining; 6 days remaining gives
    /// 2. Clearing IsDailyPremium keeps it to one showing until the flag is set again.
    /// </summary>
    public void CheckDailyPremium()
    {
        if (Preference.Instance.DataGame.IsPremium && DataManager.Instance.IsDailyPremium)
        {
            GameController.DialogManager.DialogDailyPremium.Show(8 - DataManager.Instance.PremiumDayRemain);
            DataManager.Instance.IsDailyPremium = false;
        }
    }
    private void OnApplicationPause(bool pauseStatus)
    {
    }

    /// <summary>
    /// With isStartGame true, the swipe pages are hidden and stage selection opens in their place;
    /// otherwise the swipe pages come back.
    /// </summary>
    public void GoHome(bool isStartGame)
    {
        if (isStartGame)
        {
            SwipeMenu.gameObject.SetActive(false);
            SelectStage.Open();
        }
        else
        {
            SwipeMenu.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Any quest with status 1 raises the quest warning. Quests with status 2 are counted, and the
    /// warning also rises when 2, 4 or 6 of them are reached and that combo reward has not been
    /// received. Example: 5 such quests reach the first two combos; if ReceiveDailyCombo[1] is
    /// false, the dot shows. Any achievement with status 1 raises the achievement warning.
    /// </summary>
    public void CheckAchievementAndQuest()
    {
        IsDailyQuestWarning = false;
        IsAchievementWarning = false;
        int doneCount = 0;
        for (int j = 0; j < Preference.Instance.DataGame.QuestInfos.Count; j++)
        {
            if (Preference.Instance.DataGame.QuestInfos[j].Status == 1)
            {
                IsDailyQuestWarning = true;
            }
            doneCount += ((Preference.Instance.DataGame.QuestInfos[j].Status == 2) ? 1 : 0);
        }
        bool[] comboReached = new bool[]
        {
                doneCount >= 2,
                doneCount >= 4,
                doneCount >= 6
        };
        // ReceiveDailyCombo needs at least three entries, one per combo level.
        for (int k = 0; k < comboReached.Length; k++)
        {
            if (comboReached[k] && !Preference.Instance.DataGame.ReceiveDailyCombo[k])
            {
                IsDailyQuestWarning = true;
            }
        }
        for (int i = 0; i < Preference.Instance.DataGame.AchieveInfos.Length; i++)
        {
            if (Preference.Instance.DataGame.AchieveInfos[i].Status == 1)
            {
                IsAchievementWarning = true;
            }
        }
        DotAchievement.gameObject.SetActive(this.IsDailyQuestWarning || this.IsAchievementWarning);
    }

    /// <summary>
    /// Quests and achievements are updated from the finished match before MatchData.Reset, since
    /// the reset would wipe the figures they read.
    /// </summary>
    public void AfterPlayEndless()
    {
        DataManager.Instance.UpdateAndGet3QuestInfosAfterPlay();
        DataManager.Instance.UpdateAchieveAfterPlay();
        this.CheckAchievementAndQuest();
        this.StartGameEndless.Open();
        DataManager.Instance.MatchData.Reset();

    }

}
