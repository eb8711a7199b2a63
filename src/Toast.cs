/*
 * Shows text at full opacity, waits 2 seconds, then fades out while rising 150 units over 0.5s and
 * hides itself. Any tweens still running are killed first, so a new message restarts the
 * animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Toast : Popup
{
	#region members

	public CanvasGroup CanvasGroup;
	public Text Text;

	#endregion

	#region implementation

	public void Show(string text)
	{
		this.Text.text = text;
		base.Show();

		DOTween.Kill(this.CanvasGroup);
		DOTween.Kill(this.CanvasGroup.transform);
		this.CanvasGroup.alpha = 1f;
		this.CanvasGroup.transform.localPosition = Vector3.zero;
		this.CanvasGroup.DOFade(0f, 0.5f).SetDelay(2f).OnComplete(this.Hide);
		this.CanvasGroup.transform.DOLocalMoveY(150, 0.5f).SetDelay(2f);
	}

	#endregion
}
