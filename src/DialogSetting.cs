/*
 * Settings popup that writes sound, music, vibration and control mode straight into
 * Preference.Instance.DataGame as they change. Show reloads the toggles and the control-mode
 * highlight from those saved values. Turning music on or off also starts or stops the menu loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogSetting : Popup
{
	public Button ButtonClose;

	public Button ButtonAbout;

	public Button ButtonMoregame;

	public Button ButtonModeControl1;

	public Button ButtonModeControl2;

	public Image ImageFocusControl1;

	public Image ImageFocusControl2;

	public MyToggle MyToggleSound;

	public MyToggle MyToggleMusic;

	public MyToggle MyToggleVibrate;

	private void Start()
	{
		ButtonModeControl1.onClick.AddListener(delegate
		{
			SetModeControl(0);
		});
		ButtonModeControl2.onClick.AddListener(delegate
		{
			SetModeControl(1);
		});
		ButtonClose.onClick.AddListener(Hide);
		ButtonMoregame.onClick.AddListener(delegate
		{
			Hide();
			Application.OpenURL(BaseController.GameController.LinkStore());
		});
		ButtonAbout.onClick.AddListener(delegate
		{
			// About opens over this dialog without hiding it.
			GameController.DialogManager.DialogAboutUs.Show();
		});
		MyToggleSound.CallBack = delegate
		{
			Preference.Instance.DataGame.IsSound = MyToggleSound.Value;
		};
		MyToggleMusic.CallBack = delegate
		{
			Preference.Instance.DataGame.IsMusic = MyToggleMusic.Value;
			if (Preference.Instance.DataGame.IsMusic)
			{
				// The menu track is toggled directly, so the change is heard at once.
				GameController.AudioController.PlayLoop("Audios/ss_menu");
			}
			else
			{
				GameController.AudioController.StopBackgroundMusic("Audios/ss_menu");
			}
		};
		MyToggleVibrate.CallBack = delegate
		{
			Preference.Instance.DataGame.IsVibrate = MyToggleVibrate.Value;
		};
	}

	/// <summary>
	/// Mode 0 highlights the first control button; any other value, such as 1, highlights the
	/// second.
	/// </summary>
	private void SetModeControl(int mode)
	{
		Preference.Instance.DataGame.ModeControl = mode;
		if (mode == 0)
		{
			ImageFocusControl1.gameObject.SetActive(true);
			ImageFocusControl2.gameObject.SetActive(false);
		}
		else
		{
			ImageFocusControl1.gameObject.SetActive(false);
			ImageFocusControl2.gameObject.SetActive(true);
		}
	}

	public override void Show()
	{
		base.Show();
		SetModeControl(Preference.Instance.DataGame.ModeControl);
		MyToggleSound.SetValue(Preference.Instance.DataGame.IsSound);
		MyToggleMusic.SetValue(Preference.Instance.DataGame.IsMusic);
		MyToggleVibrate.SetValue(Preference.Instance.DataGame.IsVibrate);
	}

	private void Update()
	{
	}
}
