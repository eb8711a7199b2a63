/*
 * Victory popup. Show resets percent destroyed, score and play time to zero and sets the character
 * portrait. OnShowComplete then tweens each value up over half a second, starting 0, 0.25 and 0.5
 * seconds apart. Next returns to the main scene and opens its victory view. CreateDot moves a
 * pooled effect image across the portrait and starts a new one each time one finishes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogVictory : Popup
{
	public Button ButtonNext;

	public Image ImageEff;

	public Text TextPercentDestroy;

	public Text TextScore;

	public Text TextTime;

	public Image ImageGirl;

	private void Start()
	{
		ButtonNext.onClick.AddListener(delegate
		{
			Hide();
			GameController.ScreenManager.OpenStage(ScreenManager.GAME_SCENE.MAIN, delegate
			{
				GameController.ScreenManager.MainController.GameVictory.Open();
			});
		});
	}

	public override void Show()
	{
		base.Show();
		TextPercentDestroy.text = "0%";
		TextScore.text = "0";
		TextTime.text = "00:00";
		ImageGirl.sprite = GameController.PrefabController.SpriteCharacters[BaseController.PlayController.Player.CurrentShip];
	}

	public override void OnShowComplete()
	{
		base.OnShowComplete();
		float time = 0.5f;
		// Integer percentage: 7 of 20 enemies gives 700 / 20 = 35. TotalEnemy must be nonzero.
		BaseController.TweenNumber(0, 100 * DataManager.Instance.MatchData.EnemyDestroy / DataManager.Instance.MatchData.TotalEnemy, TextPercentDestroy, time, "%", 0f);
		BaseController.TweenNumber(0, DataManager.Instance.MatchData.Score, TextScore, time, string.Empty, 0.25f);
		BaseController.TweenTime(0, (int)DataManager.Instance.MatchData.TimePlay, TextTime, time, 0.5f);
	}

	public void CreateDot()
	{
		Image image = IxraTixPool.Spawn(ImageEff.gameObject, ImageGirl.rectTransform).GetComponent<Image>();
		// Each dot starts near the centre, within 15 units vertically, at scale zero. It then
		// drifts to the left or right edge of the portrait, which is half its width from the
		// centre.
		image.transform.localPosition = new Vector2(0f, UnityEngine.Random.Range(-15, 15));
		image.transform.localScale = Vector3.zero;
		image.color = Color.white;
		float moveTime = UnityEngine.Random.Range(1f, 2f);
		float delay = UnityEngine.Random.Range(0f, 2f);
		image.DOFade(1f, 0.2f).SetDelay(delay);
		// The fade-out takes moveTime - 0.2 s after the 0.2 s fade-in, so the whole fade matches the
		// moveTime-second move.
		image.DOFade(0f, moveTime - 0.2f).SetDelay(delay + 0.2f).OnPlay(delegate
		{
			image.transform.localScale = UnityEngine.Random.Range(0.5f, 1f) * Vector2.one;
		});
		image.transform.DOLocalMoveX(ImageGirl.rectTransform.sizeDelta.x / 2f * ((UnityEngine.Random.Range(0, 2) == 0) ? 1 : (-1)), moveTime).OnComplete(delegate
		{
			IxraTixPool.Despawn(image.gameObject);
			CreateDot();
		})
			.SetDelay(delay);
	}

	private void Update()
	{
	}
}
