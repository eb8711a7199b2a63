/*
 * Shows the daily quest list and achievements, and grants gem bonuses as more daily quests reach
 * status 2. Quest rows are rebuilt from saved QuestInfos. RefeshDailyQuest counts the status-2
 * quests, sizes the progress bar and sets the three bonus flags that the bonus button listeners
 * read. Open and Update both reset daily data through DataManager when a new day starts. Update
 * also counts down to local midnight once per second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AchievPanel : GameState
{
	#region members

	public GameObject QuestItemPrefab;
	public Text TextTimeReset;
	public Transform QuestContent;
	private float _time = 0f;
	/// <summary>
	/// Gem reward for each bonus button, by index. Index i pairs with _doneDailyComBo[i] and
	/// ReceiveDailyCombo[i], which need 2, 4 and 6 completed quests.
	/// </summary>
	private int[] _rewardCombo = {5, 10, 20};
	/// <summary>
	/// Not saved; RefeshDailyQuest recomputes it on every refresh. It stays false until the first
	/// refresh, so clicks before Open grant nothing.
	/// </summary>
	private bool[] _doneDailyComBo = new bool[3];
	public Button[] ButtonBonusQuests;
	public Image ImageProcessQuest;
	public Image ImageBackgroundProcess;
	public Tab AchievTab;
	public Text VipRequire;

	[HideInInspector]
	public List<QuestItem> QuestItems = new List<QuestItem>();

	public List<AchievItem> AchieveItems = new List<AchievItem>();

	#endregion

	#region implementation

	// Update is called once per frame
	private void Update()
	{
		// Frame time is summed so the countdown and the day check run about once per second
		// instead of every frame.
		this._time += Time.deltaTime;
		if (this._time >= 1.0f)
		{
			this._time = 0;
			DateTime localNow = DateTime.Now;
			DateTime tomorrow = localNow.AddDays(1).Date;
			// Time left until the next local midnight: at 23:59:30 this gives 30. The cast drops
			// the fractional second.
			long remainingSeconds = (long) (tomorrow - localNow).TotalSeconds;
			this.TextTimeReset.text = string.Format(TextData.RESET_QUEST, FormatUtil.FormatTime(remainingSeconds));

			// On a new day, daily data is reset, the quest rows are rebuilt from the new
			// QuestInfos and the progress is redrawn.
			if (DataManager.Instance.NextDay())
			{
				DataManager.Instance.InitDaily();
				this.MainController.CheckDailyPremium();
				this.InitQuest(Preference.Instance.DataGame.QuestInfos);
				this.RefeshDailyQuest();
			}
		}
	}

	public override void Start()
	{
		for (var i = 0; i < this.ButtonBonusQuests.Length; i++)
		{
			// Copies the loop index so each listener keeps its own button index instead of the
			// shared loop variable.
			var finalI = i;
			this.ButtonBonusQuests[i].onClick.AddListener(() =>
			{
				// A bonus pays out only once its threshold is met and its saved flag is still
				// false. Setting the flag first blocks a second claim.
				if (this._doneDailyComBo[finalI] && !Preference.Instance.DataGame.ReceiveDailyCombo[finalI])
				{
					Preference.Instance.DataGame.ReceiveDailyCombo[finalI] = true;
					DOTween.Kill(this.ButtonBonusQuests[finalI].transform);
					this.ButtonBonusQuests[finalI].transform.localScale = Vector3.one;
					GameController.DialogManager.StartGemEffect(this.ButtonBonusQuests[finalI].transform.position);
					Preference.Instance.DataGame.PlayerProfile.Gem += _rewardCombo[finalI];
					GameController.AudioController.PlayOneShot("Audios/Effect/quest");
					this.RefeshDailyQuest();
				}
			});
		}
	}

	public void Sort()
	{
		// Goes through the rows in list order, moving status-2 rows to the end and status-1 rows
		// to the front. Rows with other statuses end up between them.
		for (var i = 0; i < this.QuestItems.Count; i++)
		{
			if (this.QuestItems[i].QuestInfo.Status == 2)
			{
				this.QuestItems[i].gameObject.transform.SetAsLastSibling();
			}

			if (this.QuestItems[i].QuestInfo.Status == 1)
			{
				this.QuestItems[i].gameObject.transform.SetAsFirstSibling();
			}
		}
	}

	public void RefeshDailyQuest()
	{
		var numberWinThisDay = 0;
		for (var i = 0; i < this.QuestItems.Count; i++)
		{
			// QuestItems[i] is matched with QuestInfos[i], so there must be at least as many infos
			// as rows.
			this.QuestItems[i].SetInfo(Preference.Instance.DataGame.QuestInfos[i],
				GameController.PrefabController.QuestSprites[(int) Preference.Instance.DataGame.QuestInfos[i].QuestType], this);
			numberWinThisDay += Preference.Instance.DataGame.QuestInfos[i].Status == 2 ? 1 : 0;
		}

		// The bar fills in six steps. For example, 3 wins with a 600-wide background animates it
		// to width 300 over 0.3s.
		this.ImageProcessQuest.rectTransform.DOSizeDelta(new Vector2(numberWinThisDay * this.ImageBackgroundProcess.rectTransform.sizeDelta.x / 6f,
			this.ImageProcessQuest.rectTransform.sizeDelta.y), 0.3f);
		this._doneDailyComBo[0] = numberWinThisDay >= 2;
		this._doneDailyComBo[1] = numberWinThisDay >= 4;
		this._doneDailyComBo[2] = numberWinThisDay >= 6;

		for (var i = 0; i < this.ButtonBonusQuests.Length; i++)
		{
			if (this._doneDailyComBo[i])
			{
				this.ButtonBonusQuests[i].GetComponent<CanvasGroup>().alpha = 1f;
				// Any earlier tween is killed before a new pulse starts, so tweens do not stack.
				// Reached bonuses that are still unclaimed pulse between scale 1 and 1.2 without
				// end.
				DOTween.Kill(this.ButtonBonusQuests[i].transform);
				this.ButtonBonusQuests[i].transform.localScale = Vector3.one;
				if (!Preference.Instance.DataGame.ReceiveDailyCombo[i])
				{
					this.ButtonBonusQuests[i].transform.DOScale(1.2f, 0.3f).SetLoops(-1, LoopType.Yoyo);
				}
			}
			else
			{
				this.ButtonBonusQuests[i].GetComponent<CanvasGroup>().alpha = 0.6f;
			}
		}

		this.MainController.CheckAchievementAndQuest();
	}

	public override void Open()
	{
		base.Open();
		this.MainController.SwipeMenu.gameObject.SetActive(true);
		this.VipRequire.gameObject.SetActive(Preference.Instance.DataGame.PlayerProfile.VipRank < 2);
		if (DataManager.Instance.NextDay())
		{
			DataManager.Instance.InitDaily();
		}

		// Rows are built only once. Later Opens reuse them and refresh their data through
		// RefeshDailyQuest.
		if (this.QuestItems.Count == 0)
		{
			this.InitQuest(Preference.Instance.DataGame.QuestInfos);
		}

		this.RefeshDailyQuest();
		this.Sort();
		this.StartCoroutine(this._StartEffect());
		for (int i = 0; i < this.AchieveItems.Count; i++)
		{
			// AchieveItems[i] is matched with AchieveInfos[i]. Status-1 achievements are moved to
			// the front.
			this.AchieveItems[i].SetInfo(Preference.Instance.DataGame.AchieveInfos[i], this);
			if (this.AchieveItems[i].AchieveInfo.Status == 1)
			{
				this.AchieveItems[i].gameObject.transform.SetAsFirstSibling();
			}
		}

		// With only an achievement warning, tab 1 opens. Any quest warning opens tab 0. With
		// neither warning, the current tab stays.
		if (this.MainController.IsAchievementWarning && !this.MainController.IsDailyQuestWarning)
		{
			this.AchievTab.SetFocus(1);
		}
		else if (this.MainController.IsDailyQuestWarning)
		{
			this.AchievTab.SetFocus(0);
		}
	}

	public IEnumerator _StartEffect()
	{
		// Waits until the end of the frame, then animates every active QuestItem under this panel.
		yield return new WaitForEndOfFrame();
		var questItems = this.GetComponentsInChildren<QuestItem>();
		for (var i = 0; i < questItems.Length; i++)
		{
			questItems[i].transform.localScale = Vector3.zero;
			DOTween.Kill(questItems[i].GetComponent<CanvasGroup>());
			DOTween.Kill(questItems[i].transform);
			var alpha = questItems[i].QuestInfo.Status == 2 ? 0.6f:1f;
			questItems[i].GetComponent<CanvasGroup>().alpha = 0f;
			// Each row's fade and scale take longer by position: row 0 takes 0.15s and row 2 takes
			// 0.45s, so the rows cascade in. Status-2 rows fade in only to alpha 0.6.
			questItems[i].GetComponent<CanvasGroup>().DOFade(alpha, 0.15f * (i + 1));
			questItems[i].transform.DOScale(1, 0.15f * (i + 1)).SetEase(Ease.OutBack);
		}
	}

	/// <summary>
	/// Destroys any existing rows, then creates one per info under QuestContent. Passing false to
	/// SetParent keeps the prefab's local layout.
	/// </summary>
	public void InitQuest(List<QuestInfo> questInfos)
	{
		for (int i = 0; i < this.QuestItems.Count; i++)
		{
			Destroy(this.QuestItems[i].gameObject);
		}

		this.QuestItems.Clear();
		for (int i = 0; i < questInfos.Count; i++)
		{
			var questItem = Instantiate(this.QuestItemPrefab).GetComponent<QuestItem>();
			questItem.transform.SetParent(this.QuestContent.transform, false);
			questItem.SetInfo(questInfos[i], GameController.PrefabController.QuestSprites[(int) questInfos[i].QuestType], this);
			this.QuestItems.Add(questItem);
		}
	}

	#endregion
}
