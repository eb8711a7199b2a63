using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Booster purchase confirmation. Show stores the caller's callback and puts one sprite into all
/// three icons; OK runs that callback and then hides, while Cancel only hides.
/// </summary>
public class DialogBuyBooster : Popup
{
    public Image Icon1;
    public Image Icon2;
    public Image Icon3;
    public Button ButtonCancel;
    public Button ButtonOk;
    ScreenManager.CallBack _callBack;
    public Text TextDes;
    // Start is called before the first frame update
    void Start()
    {
        ButtonCancel.onClick.AddListener(Hide);
        ButtonOk.onClick.AddListener(()=> { 
            // Uses the callback from the most recent Show, so Show must have run before OK is
            // pressed.
            _callBack.Invoke();
            Hide();
        });
    }
    public void Show(Sprite sprite,string content, ScreenManager.CallBack callBack)
    {
        base.Show();
        _callBack = callBack;
        Icon1.sprite = sprite;
        Icon2.sprite = sprite;
        Icon3.sprite = sprite;
        TextDes.text = content;

    }
}
