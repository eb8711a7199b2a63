using UnityEngine;
using UnityEngine.UI;

public class DialogDailyPremium : Popup
{
    public Text TextDay;
    public Button ButtonClaim;
    // Start is called before the first frame update
    void Start()
    {
        ButtonClaim.onClick.AddListener(()=> {
            GameController.DialogManager.StartGemEffect(ButtonClaim.transform.position);
            Hide();
        });
    }

    public void Show(int day)
    {
        // The 400 gems are added when Show is called, before the player presses Claim. Claim only
        // plays the gem effect.
        Preference.Instance.DataGame.PlayerProfile.Gem += 400;
        TextDay.text = string.Format(TextData.DAY, day);
        base.Show();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
