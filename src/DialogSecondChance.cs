/*
 * Offers a revive after defeat, paid for by a rewarded ad or by a Purchase of 10 with byGold
 * false. Declining resets the time scale to 1 and ends the run.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogSecondChance : Popup
{
	public Button ButtonNo;

	public Button ButtonYes;

	public Image ImageGirl;

	public Button ButtonGem;

	private void Start()
	{
		ButtonNo.onClick.AddListener(delegate
		{
			Time.timeScale = 1f;
			Hide();
			if (DataManager.Instance.MatchData.IsEndless)
			{
				// Endless runs end in place with no second chances left; other modes return to the
				// main scene and open its defeat view once it loads.
				GameController.ScreenManager.PlayController.NumSecondChance = 0;
				GameController.ScreenManager.PlayController.GameOver();
			}
			else
			{
				GameController.ScreenManager.OpenStage(ScreenManager.GAME_SCENE.MAIN, delegate
				{
					GameController.ScreenManager.MainController.GameDefeat.Open();
				});
			}
		});
		ButtonYes.onClick.AddListener(delegate
		{
			GameController.AdsController.ShowReward(delegate
			{
				GameController.ScreenManager.PlayController.SecondChance();
				Hide();
			});
		});
		ButtonGem.onClick.AddListener(delegate
		{
			if (BaseController.GameController.Purchase(byGold: false, 10))
			{
				GameController.ScreenManager.PlayController.SecondChance();
				Hide();
			}
		});
	}

	private void Update()
	{
	}

	public override void Show()
	{
		base.Show();
		ImageGirl.sprite = GameController.PrefabController.SpriteCharacters[BaseController.PlayController.Player.CurrentShip];
	}
}
