/*
 * Confirmation popup for resetting a part to default. Show stores a callback and previews the
 * part: a ship skeleton for main parts, a tiny-ship skeleton for sub parts and a power-core sprite
 * otherwise. Either confirm button runs the callback, closes the popup and logs an event.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class DialogReplacePlane : Popup
{
	public Image ImageIcon;

	public Button ButtonCancel;

	public Button ButtonOk;

	public Button ButtonFree;

	/// <summary>
	/// Set by Show and invoked by both confirm buttons, so Show must run before either is clicked.
	/// </summary>
	private ScreenManager.CallBack _callBack;

	public SkeletonGraphic SkeletonGraphicShip;

	public SkeletonGraphic SkeletonGraphicTiny;

	public Text TextPrice;

	private void Start()
	{
		ButtonCancel.onClick.AddListener(Hide);
		ButtonOk.onClick.AddListener(delegate
		{
			_callBack();
			Hide();
			GameController.AnalyticsController.LogEvent("set_defaul_part");
		});
		ButtonFree.onClick.AddListener(delegate
		{
			_callBack();
			Hide();
			GameController.AnalyticsController.LogEvent("set_defaul_part");
		});
	}

	private void Update()
	{
	}

	public void Show(Part part, ScreenManager.CallBack callBack, int price)
	{
		base.Show();
		_callBack = callBack;
		// All three previews are hidden first, so only the one matching the part type stays
		// visible.
		ImageIcon.gameObject.SetActive(false);
		SkeletonGraphicShip.gameObject.SetActive(false);
		SkeletonGraphicTiny.gameObject.SetActive(false);
		if (part.Type == (int)PartType.MAIN)
		{
			SkeletonGraphicShip.gameObject.SetActive(true);
			BaseController.SetSkeletonDataAsset(SkeletonGraphicShip, GameController.PrefabController.ShipsConstructAsset[part.Id]);
			BaseController.SetSkeletionSkin(SkeletonGraphicShip, Preference.Instance.DataGame.PlayerProfile.ShipParts[part.Id].NameSkin);
		}
		else if (part.Type == (int)PartType.SUB)
		{
			SkeletonGraphicTiny.gameObject.SetActive(true);
			BaseController.SetSkeletionSkin(SkeletonGraphicTiny, part.NameSkin);
		}
		else
		{
			ImageIcon.gameObject.SetActive(true);
			ImageIcon.sprite = GameController.PrefabController.GetPowerCoreSprite(part.Rank, part.Id);
		}
		// Premium players see the free button and others the priced one; both run the same
		// callback.
		ButtonFree.gameObject.SetActive(Preference.Instance.DataGame.IsPremium);
		ButtonOk.gameObject.SetActive(!Preference.Instance.DataGame.IsPremium);
		TextPrice.text = price + string.Empty;
	}
}
