/*
 * Purchase confirmation popup that shows the amount gained, the VIP points and the package icon
 * for a package id. On OK it plays a gem effect, plus a coin effect for package 7, and for package
 * 0 it opens the daily premium dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public class DialogPurchaseSuccess : Popup
{
    public UnityEngine.UI.Button ButtonOk;
    public UnityEngine.UI.Image ImagePackageIcon;
    public UnityEngine.UI.Text TextValue;
    public UnityEngine.UI.Text TextVipPoint;

    private int _packageId;

    public GameObject GoCoin;

    public void Show(int value, int vipPoint, int id)
    {
		base.Show();
        GameController.AudioController.PlayOneShot("Audios/Effect/reward");
        TextValue.text = "+" + FormatUtil.FormatMoneyDetail(value);
        TextVipPoint.text = "+"+vipPoint+" VIP POINT";
        ImagePackageIcon.sprite = GameController.PrefabController.IconPackage[id];
        _packageId = id;
        // The coin graphic is shown only for package 7, matching the extra coin effect on OK.
        GoCoin.gameObject.SetActive(id == 7);


    }

    void Start()
    {
        ButtonOk.onClick.AddListener(()=> {
            Hide();
			// The gem effect plays for every package. Packages 0 and 7 add their own extra steps
			// below.
			GameController.DialogManager.StartGemEffect(ButtonOk.gameObject.transform.position);
			// Package 0 opens the daily premium dialog and clears the IsDailyPremium flag.
			if (_packageId == 0)
			{
				GameController.DialogManager.DialogDailyPremium.Show(1);
				DataManager.Instance.IsDailyPremium = false;
			}

            if (_packageId == 7)
            {
                GameController.DialogManager.StartCoinEffect(ButtonOk.gameObject.transform.position);
            }
		}
        );
    }

    void Update()
    {
        
    }
}
