/*
 * Slide dialog for choosing the main ship, tiny ship or power core. Show activates only the
 * selector for the given part type. OnLoadComplete focuses that selector on the current choice and
 * refreshes every item's unlock state. Change then writes the focused id from the active selector
 * back to DataManager. ButtonChange charges 1000 before changing, but SetFree can show the free
 * button instead, and OnLoadComplete calls it with true.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogSelectPart : SlideDialog
{
	public Button ButtonClose;

	public Button ButtonChange;

	public Button ButtonChangeFree;

	public SelectPart SelectPartMainShip;

	public SelectPart SelectPartTinyShip;

	public SelectPart SelectPartPowerCore;

	public Text TextTitle;

	public override void Start()
	{
		base.Start();
		ButtonClose.onClick.AddListener(Hide);
		ButtonChange.onClick.AddListener(delegate
		{
			int num = 1000;
			// Change runs only when Purchase returns true.
			if (BaseController.GameController.Purchase(byGold: false, num))
			{
				Change();
			}
		});
		ButtonChangeFree.onClick.AddListener(Change);
	}

	public void Change()
	{
		GameController.AudioController.PlayOneShot("Audios/Effect/changeship");
		// Checking activeInHierarchy means only the selector that Show opened writes its focus
		// back; the hidden ones leave their stored values alone.
		if (SelectPartMainShip.gameObject.activeInHierarchy)
		{
			DataManager.Instance.CurrentShip = SelectPartMainShip.FocusId;
		}
		if (SelectPartTinyShip.gameObject.activeInHierarchy)
		{
			DataManager.Instance.CurrentTinyShip = SelectPartTinyShip.FocusId;
		}
		if (SelectPartPowerCore.gameObject.activeInHierarchy)
		{
			DataManager.Instance.CurrentPowerCore = SelectPartPowerCore.FocusId;
		}
		// Any main ship other than id 0 clears the first-change tutorial flag.
		if (DataManager.Instance.CurrentShip != 0)
		{
			Preference.Instance.DataGame.TutorialInfo.FirstChangePart = false;
		}
		// Home is refreshed before hiding so that it shows the new selection.
		GameController.ScreenManager.MainController.Home.InitInfo();
		Hide();
		GameController.AnalyticsController.LogEvent("select_part");
	}

	public void Show(PartType partType)
	{
		base.Show();
		SelectPartMainShip.gameObject.SetActive(false);
		SelectPartTinyShip.gameObject.SetActive(false);
		SelectPartPowerCore.gameObject.SetActive(false);
		string title = string.Empty;
		switch (partType)
		{
		case PartType.MAIN:
			SelectPartMainShip.gameObject.SetActive(true);
			title = "MAIN SHIP";
			break;
		case PartType.SUB:
			SelectPartTinyShip.gameObject.SetActive(true);
			title = "TINY SHIP";
			break;
		case PartType.COREPOWER:
			SelectPartPowerCore.gameObject.SetActive(true);
			title = "POWER CORE";
			break;
		}
		TextTitle.text = title;
	}

	public override void OnLoadComplete()
	{
		base.OnLoadComplete();
		if (SelectPartMainShip.gameObject.activeInHierarchy)
		{
			SelectPartMainShip.SetFocus(DataManager.Instance.CurrentShip);
		}
		if (SelectPartTinyShip.gameObject.activeInHierarchy)
		{
			SelectPartTinyShip.SetFocus(DataManager.Instance.CurrentTinyShip);
		}
		if (SelectPartPowerCore.gameObject.activeInHierarchy)
		{
			SelectPartPowerCore.SetFocus(DataManager.Instance.CurrentPowerCore);
		}
		// Items are matched to profile entries by index, so each profile list needs at least as
		// many entries as its selector has items.
		for (int i = 0; i < SelectPartMainShip.PartItems.Length; i++)
		{
			SelectPartMainShip.PartItems[i].SetInfo(Preference.Instance.DataGame.PlayerProfile.ShipParts[i].IsUnlock, DataManager.Instance.CurrentShip, Preference.Instance.DataGame.PlayerProfile.DefaultShip, true);
		}
		for (int j = 0; j < SelectPartTinyShip.PartItems.Length; j++)
		{
			SelectPartTinyShip.PartItems[j].SetInfo(Preference.Instance.DataGame.PlayerProfile.TinyParts[j].IsUnlock, DataManager.Instance.CurrentTinyShip, Preference.Instance.DataGame.PlayerProfile.DefaultTinyShip, true);
		}
		for (int k = 0; k < SelectPartPowerCore.PartItems.Length; k++)
		{
			SelectPartPowerCore.PartItems[k].SetInfo(Preference.Instance.DataGame.PlayerProfile.PowerCoreParts[k].IsUnlock, DataManager.Instance.CurrentPowerCore, Preference.Instance.DataGame.PlayerProfile.DefaultPowerCore, true);
		}
		SetFree(isFree: true);
	}

	public void SetFree(bool isFree)
	{
		// A VIP rank of 6 or higher, or premium, forces the free button whatever the argument.
		if (Preference.Instance.DataGame.PlayerProfile.VipRank >= 6 || Preference.Instance.DataGame.IsPremium)
		{
			isFree = true;
		}
		ButtonChangeFree.gameObject.SetActive(isFree);
		ButtonChange.gameObject.SetActive(!isFree);
	}
}
