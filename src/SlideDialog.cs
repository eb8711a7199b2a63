/*
 * Popup that slides in from the edge chosen by DialogType. Show records the group's resting
 * position once, then moves the group off that edge by its own height or width. TweenGroup
 * animates it back to rest, and Hide fades the blur and slides the group out to the same offset
 * before deactivating it. All tweens use SetUpdate(true), so they run on unscaled time even when
 * Time.timeScale is 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SlideDialog : Popup
{
	#region members

	public Button ButtonBackground;
	public DIALOG_TYPE DialogType;
	private Vector3 _origilPosition = Vector3.zero;
	private bool _isOrigilTaken;

	public enum DIALOG_TYPE
	{
		TOP,
		BOT,
		LEFT,
		RIGHT
	}

	#endregion

	#region implementation

	public virtual void Start()
	{
		if (this.ButtonBackground)
		{
			this.ButtonBackground.onClick.AddListener(this.Hide);
		}
	}

	public override void Show()
	{
		base.Show();
		Group.transform.localScale = Vector3.one;
		// The home position is captured on the first Show, before any offset is applied.
		if (!this._isOrigilTaken)
		{
			this._isOrigilTaken = true;
			this._origilPosition = Group.anchoredPosition;
		}

		if (this.DialogType == DIALOG_TYPE.BOT)
		{
			// With a resting y of 0 and a height of 400, a BOT dialog starts at y = -400.
			Group.anchoredPosition = new Vector2(this._origilPosition.x, this._origilPosition.y - Group.rect.height);
		}
		else if (this.DialogType == DIALOG_TYPE.TOP)
		{
			Group.anchoredPosition = new Vector2(this._origilPosition.x, this._origilPosition.y + Group.rect.height);
		}
		else if (this.DialogType == DIALOG_TYPE.LEFT)
		{
			Group.anchoredPosition = new Vector2(this._origilPosition.x - Group.rect.width, this._origilPosition.y);
		}
		else if (this.DialogType == DIALOG_TYPE.RIGHT)
		{
			Group.anchoredPosition = new Vector2(this._origilPosition.x + Group.rect.width, this._origilPosition.y);
		}
	}

	/// <summary>
	/// delayTime is ignored. Killing the group's tweens first stops a running hide from fighting
	/// the open, including its deactivation callback.
	/// </summary>
	public override void TweenGroup(float delayTime = 0f)
	{
		DOTween.Kill(Group);
		Group.DOAnchorPos(this._origilPosition, this._timeOpen).SetUpdate(true);
	}

	public override void Hide()
	{
		DOTween.Kill(this.BackgroundBlur);
		DOTween.Kill(Group);
		this.BackgroundBlur.DOFade(0, this._timeOpen).SetUpdate(true);

		if (this.DialogType == DIALOG_TYPE.BOT)
		{
			// The object is deactivated only when the slide finishes. If the tween is killed
			// first, for example by TweenGroup, it stays active.
			Group.DOAnchorPosY(this._origilPosition.y - Group.rect.height, this._timeOpen).SetUpdate(true).OnComplete(() => { this.gameObject.SetActive(false); });
		}
		else if (this.DialogType == DIALOG_TYPE.TOP)
		{
			Group.DOAnchorPosY(this._origilPosition.y + Group.rect.height, this._timeOpen).SetUpdate(true).OnComplete(() => { this.gameObject.SetActive(false); });
		}
		else if (this.DialogType == DIALOG_TYPE.LEFT)
		{
			Group.DOAnchorPosX(this._origilPosition.x - Group.rect.width, this._timeOpen).SetUpdate(true).OnComplete(() => { this.gameObject.SetActive(false); });
		}
		else if (this.DialogType == DIALOG_TYPE.RIGHT)
		{
			Group.DOAnchorPosX(this._origilPosition.x + Group.rect.width, this._timeOpen).SetUpdate(true).OnComplete(() => { this.gameObject.SetActive(false); });
		}
	}

	#endregion
}
