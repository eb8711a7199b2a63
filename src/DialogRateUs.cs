/*
 * Rate prompt: No closes it, and Yes closes it, opens the game link and records that the player
 * has rated.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogRateUs : Popup
{
	public Button ButtonNo;

	public Button ButtonYes;

	private void Start()
	{
		ButtonNo.onClick.AddListener(Hide);
		ButtonYes.onClick.AddListener(delegate
		{
			Hide();
			Application.OpenURL(BaseController.GameController.LinkGame());
			Preference.Instance.DataGame.IsRateUs = true;
		});
	}

	private void Update()
	{
	}
}
