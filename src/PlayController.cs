/*
 * Gameplay stage. OnStageOpen equips the player's loadout, creates the level under GoLevel (the
 * tutorial level on a first launch, the selected stage prefab, or the endless prefab), then starts
 * the match and applies boosters. GameStatus gates play-time counting and marks the wait and pause
 * phases. GameOver leads to the tutorial ending, a second-chance offer or defeat; Victory runs a
 * timed win sequence. Both end paths recompute coins before showing results. FindWeakEnemy and
 * FindStrongEnemy pick targets from ListEnemy, preferring live, on-camera parts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlayController : StageController
{
	/// <summary>
	/// Update adds play time only in PLAYING. WAIT covers end-of-match and revive delays, and PAUSE
	/// is set while time is frozen for dialogs.
	/// </summary>
	public enum Game_Status
	{
		PLAYING,
		PAUSE,
		START,
		GAMEOVER,
		WAIT
	}

	public Game_Status GameStatus;

	[HideInInspector]
	public Player Player;

	public GameObject Background;

	public bool LastWave;

	public GameObject Stage0;

	public GameObject[] StagePrefabs;

	public GameObject EndlessPrefabs;

	public Transform GoLevel;

	public UIPlay UIPlay;

    [HideInInspector]
    public LevelController LevelController;

    [HideInInspector]
	public CameraController CameraController; 

    /// <summary>
    /// Refilled from DataManager.SecondChange on each Reset and lowered by SecondChance. GameOver
    /// offers a revive only while this is above zero and an ad is ready.
    /// </summary>
    public int NumSecondChance;

    /// <summary>
    /// Reset destroys these objects and clears the list; the targeting methods search it.
    /// </summary>
    public List<Character> ListEnemy = new List<Character>();

	/// <summary>
	/// Holds the power-ups spawned by the booster. HaveItemOnScreen skips entries whose objects
	/// were destroyed.
	/// </summary>
	public List<ItemObject> ListItem = new List<ItemObject>();

	public bool IsFirstFatalDamaged = true;

	public GameObject[] Warnings;

	private void Start()
	{
		// InitData uses Player on stage open, so this lookup must already have run.
		this.Player = FindObjectOfType<Player>();
		this.CameraController = FindObjectOfType<CameraController>();
	}

	private void InitData()
	{
        Player.ChangeShip(DataManager.Instance.CurrentShip);
		Player.ChangeTinyShip(DataManager.Instance.CurrentTinyShip);
		Player.ChangePowercore(DataManager.Instance.CurrentPowerCore);
        // The main fighter slides to its local origin over 0.5 s, and its IsMove flag is cleared
        // once it arrives.
        Player.MainFighter.transform.DOLocalMove(Vector3.zero, 0.5f).OnComplete(delegate
        {
			Player.MainFighter.PlayerMoving.IsMove = false;
        });
    }

	private void Update()
	{
		if (GameStatus == Game_Status.PLAYING)
		{
			// Uses scaled delta time, so slow motion and pauses count less or not at all.
			DataManager.Instance.MatchData.TimePlay += Time.deltaTime;
		}
	}

	/// <summary>
	/// The level must exist before StartGame, which reads TotalEnemy from LevelController in normal
	/// mode. The endless prefab is created without assigning LevelController, so every later
	/// LevelController call is guarded by an IsEndless check.
	/// </summary>
	public override void OnStageOpen()
	{
		base.OnStageOpen();
		GameController.AudioController.PlayLoop("Audios/ss_background");
		InitData();
		if(!DataManager.Instance.MatchData.IsEndless)
        {
			if(!Preference.Instance.DataGame.IsFirstTimeOpen)
            {
				// The prefab's component is only a template. Instantiate returns the clone's
				// LevelController, parented under GoLevel, and CurrentStage indexes StagePrefabs.
				this.LevelController = StagePrefabs[Preference.Instance.DataGame.CurrentStage].GetComponent<LevelController>();
				this.LevelController = Instantiate(this.LevelController, GoLevel);
            }else
            {
                this.LevelController = Stage0.GetComponent<LevelController>();
                this.LevelController = Instantiate(this.LevelController, GoLevel);
			}
		}else
        {
            Instantiate(EndlessPrefabs, GoLevel);
        }
        
        StartGame();
        InitBooster();
        if(!Preference.Instance.DataGame.IsFirstTimeOpen)
        UIPlay.Open();
        // The tutorial skips the normal UI, grants 3 boosters and starts the first guide line.
        if(Preference.Instance.DataGame.IsFirstTimeOpen)
        {
            this.Player.MainFighter.SetCurrentBooster(3);
            this.UIPlay.UIHPBar.SetBoostNum(3);
            PlayerTalk(TextData.GUIDE1, false);
		}
	}

    public void PlayerTalk(string text, bool isEnd = false, bool isBlur = true)
    {
        StartCoroutine(_PlayerTalk(text, isEnd, isBlur));
    }
    /// <summary>
    /// SetUpdate(true) runs the sequence on unscaled time. It sets the time scale to 0, so scaled
    /// intervals would never finish and the 5 s hide and Resume would never run.
    /// </summary>
    public void PlayTutorial(string text)
    {
        DOTween.Sequence().AppendInterval(0.5f).AppendCallback(delegate
        {
            Time.timeScale = 0;
            BaseController.PlayController.GameStatus = Game_Status.PAUSE;
            GameController.DialogManager.DialogPlayerSaid.Show(text, false, false);

        }).AppendInterval(5).AppendCallback(delegate
        {
            GameController.DialogManager.DialogPlayerSaid.Hide();
            Resume();
        }).SetUpdate(true);
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so these waits stall while the time scale is 0. With isEnd,
    /// the tutorial ends: completion is logged, the first-launch flag is cleared and the main stage
    /// opens.
    /// </summary>
    private IEnumerator _PlayerTalk(string text, bool isEnd= false, bool isBlur = true)
    {
        yield return new WaitForSeconds(1f);
        GameController.DialogManager.DialogPlayerSaid.Show(text, true, isEnd, isBlur);
        yield return new WaitForSeconds(5f);
        GameController.DialogManager.DialogPlayerSaid.Hide();
        if(isEnd)
        {
            GameController.AnalyticsController.LogEvent("finish_stage_tutorial");
            yield return new WaitForSeconds(0.1f);
            Preference.Instance.DataGame.IsFirstTimeOpen = false;
            GameController.ScreenManager.OpenStage(ScreenManager.GAME_SCENE.MAIN);
        }
    }
    /// <summary>
    /// Booster 0 toggles the magnet. Booster 1 spawns three power-ups at random x in [-1, 1] and y
    /// in [0.5, 2]. The loop logs one use_booster event if any booster is on, with the stage shown
    /// 1-based; the break stops repeat events.
    /// </summary>
    private void InitBooster()
    {
        Player.MagnetPower.gameObject.SetActive(DataManager.Instance.ListBoosters[0]);
        if(DataManager.Instance.ListBoosters[1])
        {
            for (int i = 0; i < 3; i++)
            {
                ListItem.Add(GameController.PrefabController.CreatePowerUp(new Vector2(Random.Range(-1f, 1f), Random.Range(0.5f, 2f)), false));
            }
        }
        for (int i = 0; i < DataManager.Instance.ListBoosters.Length; i++)
        {
            if (DataManager.Instance.ListBoosters[i])
            {
                GameController.AnalyticsController.LogEvent("use_booster", "stage", (float)(Preference.Instance.DataGame.CurrentStage + 1));
                break;
            }
        }
    }
	/// <summary>
	/// Saves on pause and on quit.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		SavePlayData();
	}

	private void OnApplicationQuit()
	{
		SavePlayData();
	}

	public void SavePlayData()
	{
		Preference.Instance.SaveData();
	}

	public void StartGame()
	{
		// Reset runs first so fresh MatchData receives TotalEnemy. The analytics name is the
		// constant, "_" and the lowercase mode name, and the stage is passed 1-based as a string.
		Reset();
		GameStatus = Game_Status.PLAYING;
		if(!DataManager.Instance.MatchData.IsEndless)
        {
			DataManager.Instance.MatchData.TotalEnemy = LevelController.TotalEnemy();
			GameController.AnalyticsController.LogEvent(AnalyticsController.STAR_GAME_NORMAL + "_" + TextData.MODE_GAME[DataManager.Instance.MatchData.ModeGame].ToLower(), "stage", Preference.Instance.DataGame.CurrentStage + 1 + string.Empty);
		}else
        {
			GameController.AnalyticsController.LogEvent(AnalyticsController.STAR_GAME_ENDLESS);
		}
	}

	/// <summary>
	/// Daily Rewards on current calendar date
	/// </summary>
	public bool DailyRewardAvailable
	{
		get
		{
			// The stored value is a tick count. The reward is available when it was never set (0)
			// or when its calendar date differs from today's local date. Example: last claim
			// yesterday 23:59 means a different Date.Ticks today, so it is available.
			return Preference.Instance.DataGame.DailyRewardLastTime == 0 || new System.DateTime(Preference.Instance.DataGame.DailyRewardLastTime).Date.Ticks != System.DateTime.Now.Date.Ticks;
		}
	}

    /// <summary>
    /// In the tutorial, GameOver plays the final guide line, which returns to the main stage.
    /// Otherwise a revive is offered only while TutorialInfo.FirstUpgrade is false, chances remain
    /// and an ad is ready. Every other case goes to defeat.
    /// </summary>
    public void GameOver()
    {
        if (Preference.Instance.DataGame.IsFirstTimeOpen)
        {
            BaseController.PlayController.GameStatus = Game_Status.GAMEOVER;
            PlayerTalk(TextData.GUIDE3, true);
        }
        else
        {
            if (!Preference.Instance.DataGame.TutorialInfo.FirstUpgrade)
            {
                if (NumSecondChance > 0 && GameController.AdsController.IsReady())
                {
                    StartCoroutine(_SecondChance());
                }
                else StartCoroutine(_GameOver());
            }
            else StartCoroutine(_GameOver());
        }
        
    }
    public void Victory()
    {
        StartCoroutine(_Victory());
    }
	/// <summary>
	/// WAIT during the 1.5 s delay keeps play time from counting. The time scale is then frozen
	/// behind the dialog; SecondChance below restores the player.
	/// </summary>
	private IEnumerator _SecondChance()
	{
        GameStatus = Game_Status.WAIT;
		yield return new WaitForSeconds(1.5f);
        GameController.DialogManager.DialogSecondChance.Show();
        Time.timeScale = 0f;
		BaseController.PlayController.GameStatus = Game_Status.PAUSE;
	}
	/// <summary>
	/// Timeline: stop level coroutines (normal mode only) and shooting, wait 1.5 s, stop music,
	/// wait 1 s, mark the win, wait 1.5 s, recompute coins, then show the victory dialog; about 4 s
	/// in all. The time scale is forced to 1 so the scaled waits move forward.
	/// </summary>
	private IEnumerator _Victory()
	{
		if(!DataManager.Instance.MatchData.IsEndless)
		LevelController.StopAllCoroutines();
        Player.MainFighter.IsShoot = false;
        GameStatus = Game_Status.WAIT;
		Time.timeScale = 1f;
		UIPlay.ButtonActivePowercore.gameObject.SetActive(false);
		yield return new WaitForSeconds(1.5f);
		GameController.AudioController.StopBackgroundMusic("Audios/ss_background");
        yield return new WaitForSeconds(1f);
        GameStatus = Game_Status.GAMEOVER;
		Player.MainFighter.OnWin();
        DataManager.Instance.MatchData.IsWin = true;
        GameController.AudioController.PlayOneShot("Audios/Effect/victory");
        yield return new WaitForSeconds(1.5f);
        ReCaculCoin();
        GameController.DialogManager.DialogVictory.Show();
    }

	public void Resume(bool isCountDown = false)
	{
		// The countdown path leaves the resume to UIPlay. The other path sets the time scale and
		// PLAYING at once.
		if (isCountDown)
		{
			UIPlay.ShowCountDown();
		}
		else
		{
			Time.timeScale = 0.1f;
			GameStatus = Game_Status.PLAYING;
		}
	}
	private IEnumerator _GameOver()
	{
        // The time scale is forced to 1 so the following scaled waits finish even if the game was
        // paused. Endless shows its dialog in place. Normal mode returns to the main stage and
        // opens the defeat panel in the callback after that stage opens.
        Time.timeScale = 1f;
        if (!DataManager.Instance.MatchData.IsEndless)
        LevelController.StopAllCoroutines();
        GameStatus = Game_Status.WAIT;
        GameController.AudioController.StopBackgroundMusic("Audios/ss_background");
        yield return new WaitForSeconds(1f);
        UIPlay.ShowDefeat(); 
        GameStatus = Game_Status.GAMEOVER;
        GameController.AudioController.PlayOneShot("Audios/Effect/defeat");
        yield return new WaitForSeconds(2f);
        ReCaculCoin();
        if (DataManager.Instance.MatchData.IsEndless)
        {
            GameController.DialogManager.DialogGameOver.Show();
        }
        else
        {
            GameController.ScreenManager.OpenStage(ScreenManager.GAME_SCENE.MAIN, delegate {

                GameController.ScreenManager.MainController.GameDefeat.Open();
            });

        }
		
	}

    /// <summary>
    /// The miss percentage uses raw collected coins, so it must come before the bonuses. A stage
    /// bonus of 5% per step uses CurrentStage plus mode times 10 (MaxShipLevel in endless). The
    /// gold card percentage then applies on top. Example: AllCoin 200 and 100 collected gives a 50%
    /// miss. Stage 3 in mode 1 gives 13, so +65% makes 165, and a 20% card makes 198.
    /// </summary>
    private void ReCaculCoin()
    {
        int stage = Preference.Instance.DataGame.CurrentStage + DataManager.Instance.CurrentModeGame * 10;
        if (DataManager.Instance.MatchData.IsEndless)
            stage = DataManager.Instance.MaxShipLevel;
        DataManager.Instance.MatchData.MissCoinPercent = (int)((DataManager.Instance.MatchData.AllCoin > 0f) ? ((DataManager.Instance.MatchData.AllCoin - DataManager.Instance.MatchData.CoinColect) / DataManager.Instance.MatchData.AllCoin * 100f) : 0f);
        DataManager.Instance.MatchData.CoinColect += DataManager.Instance.MatchData.CoinColect * stage * 0.05f;
        DataManager.Instance.MatchData.CoinColect += DataManager.Instance.MatchData.CoinColect * DataManager.Instance.GetTotalBuffCard(CardType.GOLD_POWER) / 100f;
    }

	/// <summary>
	/// Destroys tracked enemies before clearing the list, then resets match data, second chances
	/// and the fatal-damage flag.
	/// </summary>
	public void Reset()
	{
        for (int i = 0; i < ListEnemy.Count; i++)
        {
            Destroy(ListEnemy[i].gameObject);
        }
        ListEnemy.Clear();
        LastWave = false;
        DataManager.Instance.MatchData.Reset();
        NumSecondChance = DataManager.Instance.SecondChange;
        IsFirstFatalDamaged = true;
    }

	/// <summary>
	/// The implicit bool check skips destroyed items.
	/// </summary>
	public bool HaveItemOnScreen(ItemType itemType)
	{
        for (int i = 0; i < ListItem.Count; i++)
        {
            if(ListItem[i] && ListItem[i].ItemType == itemType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses up one chance and revives the fighter at full hearth with 3 boosters. Resume with a
    /// countdown, a shield and an enemy clear follow.
    /// </summary>
    public void SecondChance()
    {
        NumSecondChance--;
		Player.gameObject.SetActive(true);
		Player.MainFighter.CurrentHearth = Player.MainFighter.MaxHearth;
		Player.MainFighter.IsDead = false;
		Player.MainFighter.IsShoot = true;
		Player.MainFighter.SetCurrentBooster(3);

        Player.MainFighter.HpBar.gameObject.SetActive(false);
        UIPlay.UIHPBar.SetHPPercent(100);
		UIPlay.UIHPBar.SetBoostNum(3);
        Resume(true);
        BaseController.PlayController.Player.Shield.ActiveShield();
        Player.ActiveClearEnemy();

        GameController.AnalyticsController.LogEvent(AnalyticsController.USE_SECOND_CHANGE, "stage", Preference.Instance.DataGame.CurrentStage + 1 + string.Empty);
    }

    /// <summary>
    /// Returns null on an empty list. Random mode picks a random enemy, then its lowest-hearth
    /// live, on-camera main part. The result-is-Character clause lets the first such part replace
    /// the enemy itself. The other mode scans for the lowest-hearth on-camera enemy, then does the
    /// same part pass. A dead, off-camera or collider-disabled result gives null.
    /// </summary>
    public IngameObject FindWeakEnemy(bool isRandom = false)
	{
        if (ListEnemy.Count == 0)
        {
            return null;
        }
        IngameObject result = ListEnemy[0];
        if (isRandom)
        {
            int index = Random.Range(0, ListEnemy.Count);
            result = ListEnemy[index];
            if (ListEnemy[index].MainParts.Count > 0)
            {
                for (int i = 0; i < ListEnemy[index].MainParts.Count; i++)
                {
                    if (ListEnemy[index].MainParts[i] && ListEnemy[index].MainParts[i].CurrentHearth > 0f &&ListEnemy[index].MainParts[i].IsInsideCamera() && (result == null || result is Character || ListEnemy[index].MainParts[i].CurrentHearth < result.CurrentHearth))
                    {
                        result = ListEnemy[index].MainParts[i];
                    }
                }
            }
        }
        else
        {
            Character character = ListEnemy[0];
            for (int i = 0; i < ListEnemy.Count; i++)
            {
                // Any candidate replaces an off-camera current one. Example: A (off camera, 50), B
                // (on, 80), C (on, 30) moves from A to B at i = 1, then from B to C at i = 2.
                if (!character.IsInsideCamera() || (character.CurrentHearth > ListEnemy[i].CurrentHearth &&ListEnemy[i].IsInsideCamera()))
                {
                    character = ListEnemy[i];
                }
            }
            result = character;
            for (int i = 0; i < character.MainParts.Count; i++)
            {
                if (character.MainParts[i] && character.MainParts[i].IsInsideCamera() && character.MainParts[i].CurrentHearth > 0f && (result == null || result is Character || result.CurrentHearth > character.MainParts[i].CurrentHearth))
                {
                    result = character.MainParts[i];
                }
            }
        }
        if (result)
        {
            if (result.CurrentHearth <= 0f || !result.IsInsideCamera() || (result.Collider2D != null && !result.Collider2D.enabled))
            {
                return null;
            }
        }
        return result;
    }

	/// <summary>
	/// Uses the same scan as the non-random FindWeakEnemy, with one more switch. A current
	/// ENEMY_SMALL gives way to any non-small candidate, so non-small enemies win over small ones.
	/// The lowest-hearth on-camera rule still applies, followed by the same lowest-hearth part pass
	/// and the same null checks.
	/// </summary>
	public IngameObject FindStrongEnemy()
	{
        if (ListEnemy.Count == 0)
        {
            return null;
        }
        IngameObject result = ListEnemy[0];
        Character character = ListEnemy[0];
        for (int i = 0; i < ListEnemy.Count; i++)
        {
            if (!character.IsInsideCamera() || ((character.CurrentHearth > ListEnemy[i].CurrentHearth &&ListEnemy[i].IsInsideCamera()) || (character.CharacterInfo.CharacterType == CharacterType.ENEMY_SMALL && ListEnemy[i].CharacterInfo.CharacterType != CharacterType.ENEMY_SMALL)))
            {
                character = ListEnemy[i];
            }
        }
        result = character;
        for (int i = 0; i < character.MainParts.Count; i++)
        {
            if (character.MainParts[i] && character.MainParts[i].IsInsideCamera() && character.MainParts[i].CurrentHearth > 0f && (result == null || result is Character || result.CurrentHearth > character.MainParts[i].CurrentHearth))
            {
                result = character.MainParts[i];
            }
        }
        if (result)
        {
            if (result.CurrentHearth <= 0f || !result.IsInsideCamera() || (result.Collider2D != null && !result.Collider2D.enabled))
            {
                return null;
            }
        }
        return result;
    }
}
