/*
 * Shows a rank popup with two leaderboards, global and current, each rebuilt from fetched data
 * into its own scroll content, plus the local player's own row and a country flag. Show fetches
 * the tables only while the global list is empty, and it shows either a Facebook login button or
 * the player's row. Logging in through that button fills the row, pushes the player's info and
 * refetches both tables. Start begins the flag download for the user's country.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogRank : Popup
{
	public Button ButtonClose;

	public Image ImageLoad;

	public GameObject RankItemPrefab;

	/// <summary>
	/// Rows currently under ScrollContent. InitInfo keeps them here so it can destroy them before
	/// rebuilding, and Show uses the count to decide whether to fetch.
	/// </summary>
	public List<RankItem> ListPlayer;

	/// <summary>
	/// Rows under ScrollContentCurrent, rebuilt the same way by InitInfoCurrent.
	/// </summary>
	public List<RankItem> ListPlayerCurrent;

	public Transform ScrollContent;

	public Transform ScrollContentCurrent;

	public Button ButtonLoginFb;

	public Image ImageFlag;

	public RankItem MyInfoItem;

	private void Start()
	{
		ButtonClose.onClick.AddListener(Hide);
		ButtonLoginFb.onClick.AddListener(delegate
		{
			GameController.FacebookHelper.LoginWithCallBack(delegate
			{
				ButtonLoginFb.gameObject.SetActive(false);
				MyInfoItem.gameObject.SetActive(true);
				MyInfoItem.SetInfo(GameController.FacebookHelper.UpdateAndGetMyInfo());
				GameController.APIHelper.UpdateMyInfo();
				RefreshTable();
			});
		});
		StartCoroutine(LoadFlag(GameController.APIHelper.GetUserCountry()));
	}

	/// <summary>
	/// Builds ten players with random level, stars, endless points, country, VIP tier and id, and
	/// sends each one through APIHelper.UpdateInfo.
	/// </summary>
	private void TestUser()
	{
		string[] countries = new string[8] { "us", "vn", "kr", "jp", "de", "za", "cn", "th" };
		string[] facebookIds = new string[10] { "100000000000001", "100000000000002", "100000000000003", "100000000000004", "100000000000005", "100000000000006", "100000007", "100000000000008", "100000000000009", "100000000000010" };
		for (int i = 0; i < 10; i++)
		{
			UserInfoEntity.Param player = new UserInfoEntity.Param();
			player.Level = UnityEngine.Random.Range(40, 50);
			player.Star = UnityEngine.Random.Range(100, 150);
			player.Endless_Point = UnityEngine.Random.Range(4000, 100000);
			player.Country = countries[UnityEngine.Random.Range(0, countries.Length)];
			player.Name = "Player " + (i + 1);
			player.Vip_Tier = UnityEngine.Random.Range(3, 7);
			player.Id_Facebook = UnityEngine.Random.Range(1, 10000000) + string.Empty;
			GameController.APIHelper.UpdateInfo(player);
		}
	}

	private IEnumerator LoadFlag(string country)
	{
		yield return null;
		WWW www = new WWW(string.Format(APIHelper.FlagAPI, country.ToLower()));
		yield return www;
		// When no texture arrives, the flag image stays hidden.
		if (www.texture != null)
		{
			ImageFlag.gameObject.SetActive(true);
			ImageFlag.sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0f, 0f));
		}
	}

	private void Update()
	{
	}

	private void RefreshTable()
	{
		// Both callbacks hide the spinner, so whichever table returns first clears it, even while
		// the other is still loading.
		ImageLoad.gameObject.SetActive(true);
		GameController.FacebookHelper.GetRankTable(delegate
		{
			ImageLoad.gameObject.SetActive(false);
			InitInfo(GameController.FacebookHelper.GlobalRankInfo);
		});
		GameController.FacebookHelper.GetCurrentRankTable(delegate
		{
			ImageLoad.gameObject.SetActive(false);
			InitInfoCurrent(GameController.FacebookHelper.CurrentRankInfo);
		});
	}

	public override void Show()
	{
		transform.SetAsLastSibling();
		gameObject.SetActive(true);
		// An empty global list is the only trigger for a fetch; once it is filled, reopening
		// reuses the existing rows.
		if (ListPlayer.Count == 0)
		{
			RefreshTable();
		}
		else
		{
			ImageLoad.gameObject.SetActive(false);
		}
		ButtonLoginFb.gameObject.SetActive(!GameController.FacebookHelper.IsLoggedIn());
		if (GameController.FacebookHelper.IsLoggedIn())
		{
			MyInfoItem.gameObject.SetActive(true);
			MyInfoItem.SetInfo(GameController.FacebookHelper.UpdateAndGetMyInfo());
		}
		else
		{
			MyInfoItem.gameObject.SetActive(false);
		}
	}

	public void InitInfo(UserInfoEntity userInfoEntity)
	{
		// Old rows are destroyed before new ones are made, so each call leaves one row per entry
		// in Params.
		for (int i = 0; i < ListPlayer.Count; i++)
		{
			UnityEngine.Object.Destroy(ListPlayer[i].gameObject);
		}
		ListPlayer.Clear();
		for (int j = 0; j < userInfoEntity.Params.Count; j++)
		{
			RankItem rankItem = UnityEngine.Object.Instantiate(RankItemPrefab).GetComponent<RankItem>();
			// worldPositionStays false keeps the prefab's local layout under the scroll content
			// rather than its world transform.
			rankItem.transform.SetParent(ScrollContent, worldPositionStays: false);
			rankItem.SetInfo(userInfoEntity.Params[j]);
			ListPlayer.Add(rankItem);
		}
	}

	public void InitInfoCurrent(UserInfoEntity userInfoEntity)
	{
		for (int i = 0; i < ListPlayerCurrent.Count; i++)
		{
			UnityEngine.Object.Destroy(ListPlayerCurrent[i].gameObject);
		}
		ListPlayerCurrent.Clear();
		for (int j = 0; j < userInfoEntity.Params.Count; j++)
		{
			RankItem rankItem = UnityEngine.Object.Instantiate(RankItemPrefab).GetComponent<RankItem>();
			rankItem.transform.SetParent(ScrollContentCurrent, worldPositionStays: false);
			rankItem.SetInfo(userInfoEntity.Params[j]);
			ListPlayerCurrent.Add(rankItem);
		}
	}
}
