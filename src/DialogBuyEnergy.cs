using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Energy popup. The premium button swaps to the premium dialog, and the buy button spends through
/// GameController.Purchase.
/// </summary>
public class DialogBuyEnergy : Popup
{
    public Button ButtonClose;
    public Button ButtonBuy;
    public Button ButtonPremium;
    // Start is called before the first frame update
    void Start()
    {
        ButtonClose.onClick.AddListener(Hide);
        ButtonPremium.onClick.AddListener(()=> {
            Hide();
            GameController.DialogManager.DialogPremium.Show();
        });
        ButtonBuy.onClick.AddListener(() => {
            Hide();
            // The popup is already hidden whatever the result; only when Purchase returns true is
            // energy set straight to MaxEnergy, a refill rather than an addition.
            if (GameController.Purchase(false, 30))
            {
                Preference.Instance.DataGame.PlayerProfile.Energy = DataManager.Instance.MaxEnergy;
                GameController.DialogManager.StartEnergyEffect(ButtonBuy.transform.position);
            }
           
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
