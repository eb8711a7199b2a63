/*
 * Popup that shows VIP tiers in a scroll-snap carousel. Show sets _vipTier, either to the player's
 * rank or to a given tier, and hides the detail panels. OnLoadComplete scrolls to that tier's
 * page. When a snap finishes, SetFocus reads the tier from the current page and fills in the
 * benefits, rewards, progress and claim state. The claim handler uses the tier from the most
 * recent SetFocus.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class DialogVip : Popup
{
	#region members

	public Button ButtonClose;
	public HorizontalScrollSnap HorizontalScrollSnap;
	public RewardItem[] RewardItems;
	public Text[] TextBenefit;
	public ProgressBar ProgressBar;
	public Button ButtonClaim;
	public GameObject ClaimDisable;
	public Text TextVip;
	public GameObject GoBenefit;
	public GameObject Vip1;
	public Image ImageAvatar;

	/// <summary>
	/// Zero-based tier shared by Show, OnLoadComplete, SetFocus and the claim handler. It is shown
	/// to the player as tier + 1.
	/// </summary>
	private int _vipTier;

	#endregion

	#region implementaion

	private void Start()
	{
		ButtonClose.onClick.AddListener(this.Hide);
		this.HorizontalScrollSnap.OnSelectionChangeStartEvent.AddListener(delegate() { });
		this.HorizontalScrollSnap.OnSelectionChangeEndEvent.AddListener(delegate(int a)
		{
			this.SetFocus(this.HorizontalScrollSnap.CurrentPageObject().gameObject.GetComponentInChildren<Image>());
		});
		this.HorizontalScrollSnap._scroll_rect.onValueChanged.AddListener(delegate(Vector2 p) { this.UpdateScale(); });
		ButtonClaim.onClick.AddListener(delegate
		{
			// Marks the reward as received first, then swaps in the disabled button and pays out
			// the gems and coins for this tier.
			Preference.Instance.DataGame.PlayerProfile.VipRewardReceiver[this._vipTier] = true;
			this.ButtonClaim.gameObject.SetActive(false);
			this.ClaimDisable.gameObject.SetActive(true);

			GameController.AudioController.PlayOneShot("Audios/Effect/quest");
			Preference.Instance.DataGame.PlayerProfile.Gem += DataManager.Instance.VipRewardGem[this._vipTier];
			Preference.Instance.DataGame.PlayerProfile.Coin += DataManager.Instance.VipRewardCoin[this._vipTier];
			GameController.DialogManager.StartGemEffect(this.ButtonClaim.transform.position);
			GameController.DialogManager.StartCoinEffect(this.ButtonClaim.transform.position);
			GameController.ScreenManager.MainController.Home.CheckVipWarning();
			// A card index of -1 means this tier gives no card. Otherwise it indexes CardsInfo and
			// sets IsUnlock[2].
			if (DataManager.Instance.VipRewardCard[this._vipTier] != -1)
			{
				Preference.Instance.DataGame.PlayerProfile.CardsInfo[DataManager.Instance.VipRewardCard[this._vipTier]].IsUnlock[2] = true;
			}
		});
	}

	private void UpdateScale()
	{
		foreach (GameObject child in this.HorizontalScrollSnap.ChildObjects)
		{
			float scale = 0.7f;
			// Scale drops with distance from the centre. With childSize 200, a child whose offset
			// sum is 0 gets scale 1. At 200 away, the ratio is 200/400 = 0.5, so the scale is 0.5,
			// clamped up to 0.7.
			float offsetRatio = Mathf.Abs(this.HorizontalScrollSnap._scroll_rect.content.localPosition.x + child.transform.localPosition.x + this.HorizontalScrollSnap._childSize / 2) / (this.HorizontalScrollSnap._childSize * 2);
			scale = 1 - offsetRatio;
			scale = Mathf.Clamp(scale, .7f, 1f);
			child.GetComponentInChildren<Image>().transform.localScale = Vector3.one * scale;
		}
	}

	public override void Show()
	{
		this.GoBenefit.gameObject.SetActive(false);
		this.Vip1.gameObject.SetActive(false);
		// Without an argument, the dialog opens at the player's current VIP rank.
		this._vipTier = Preference.Instance.DataGame.PlayerProfile.VipRank;

		base.Show();
	}

	public void Show(int vipTier)
	{
		this._vipTier = vipTier;

		this.GoBenefit.gameObject.SetActive(false);
		this.Vip1.gameObject.SetActive(false);

		base.Show();
	}

	private void SetFocus(Image vipIcon)
	{
		foreach (GameObject child in this.HorizontalScrollSnap.ChildObjects)
		{
			DOTween.Kill(child.GetComponentInChildren<Image>());
			child.GetComponentInChildren<Image>().DOFade(0.5f, 0.2f);
		}

		if (vipIcon)
		{
			vipIcon.DOFade(1f, 0.2f);
		}

		// The tier comes from the current page index, not from the icon passed in.
		this._vipTier = this.HorizontalScrollSnap._currentPage;

		this.TextVip.text = "VIP " + (this._vipTier + 1);

		{
			// Tier 0 shows only the Vip1 panel, with no rewards, progress or claim button.
			if (this._vipTier == 0)
			{
				this.GoBenefit.gameObject.SetActive(false);
				this.Vip1.gameObject.SetActive(true);
			}
			else
			{
				this.GoBenefit.gameObject.SetActive(true);
				this.Vip1.gameObject.SetActive(false);
				for (int i = 0; i < this.RewardItems.Length; i++)
				{
					this.RewardItems[i].gameObject.SetActive(true);
				}

				this.TextBenefit[0].text = TextData.VIP_BENEFIT1[this._vipTier];
				this.TextBenefit[1].text = TextData.VIP_BENEFIT2[this._vipTier];
				this.RewardItems[0].Textvalue.text = "+" + DataManager.Instance.VipRewardCoin[this._vipTier] + string.Empty;
				this.RewardItems[1].Textvalue.text = "+" + DataManager.Instance.VipRewardGem[this._vipTier] + string.Empty;
				// Hides the card slot when this tier has no card reward.
				if (DataManager.Instance.VipRewardCard[this._vipTier] == -1)
				{
					this.RewardItems[2].gameObject.SetActive(false);
				}
				else
				{
					this.RewardItems[2].ImageIcon.sprite = GameController.PrefabController.SpritesCardLegend[DataManager.Instance.VipRewardCard[this._vipTier]];
				}

				this.ProgressBar.SetProgress(Preference.Instance.DataGame.PlayerProfile.VipPoint, DataManager.Instance.VipPointRequire[this._vipTier]);
				// A reward can be claimed only when the player's rank is at least the viewed tier
				// and that tier's reward has not been received.
				if (Preference.Instance.DataGame.PlayerProfile.VipRank >= this._vipTier && !Preference.Instance.DataGame.PlayerProfile.VipRewardReceiver[this._vipTier])
				{
					this.ButtonClaim.gameObject.SetActive(true);
					this.ClaimDisable.gameObject.SetActive(false);
				}
				else
				{
					this.ButtonClaim.gameObject.SetActive(false);
					this.ClaimDisable.gameObject.SetActive(true);
				}
			}
		}
	}

	public override void OnLoadComplete()
	{
		base.OnLoadComplete();
		// Jumps the carousel to the tier set by Show once loading is done.
		this.HorizontalScrollSnap.GoToScreen(this._vipTier);
	}

	public override void OnShowComplete()
	{
		base.OnShowComplete();
	}

	private void Update()
	{
	}

	#endregion
}
