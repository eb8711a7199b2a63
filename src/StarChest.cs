/*
 * The star-chest button on stage select. SetProgress shows collected stars out of StarChestRequire
 * as text and a fill, and once the requirement is met it loops a shake-and-hop animation on the
 * chest. A click before then shows a toast. A click after it sets the saved star count to zero,
 * empties the display, closes stage select and shows the open-chest dialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StarChest : BaseController
{
    private Button _button;
    public Text TextProgress;
    public Image ImageProgress;
    public float WProgress;
    public Image ImageChess;
    private Tween _tween;
    void Start()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(() =>
        {
            if (Preference.Instance.DataGame.StarColect < DataManager.Instance.StarChestRequire)
            {
                GameController.DialogManager.Toast.Show("Collect " + DataManager.Instance.StarChestRequire + " stars to open chest");
            }
            else
            {
                // The saved count is reset before the display is refreshed, so the bar shows empty
                // when the dialog opens.
                Preference.Instance.DataGame.StarColect = 0;
                SetProgress(0);
                GameController.ScreenManager.MainController.SelectStage.Close();
                GameController.DialogManager.DialogOpenChest.Show();
            }

        });
    }


    void Update()
    {

    }

    public void SetProgress(int star)
    {
        // Clamping keeps the fill and text at full, so 35 stars with a requirement of 30 shows
        // 30/30.
        if (star > DataManager.Instance.StarChestRequire)
        {
            star = DataManager.Instance.StarChestRequire;
        }
        ImageProgress.rectTransform.DOSizeDelta(new Vector2(WProgress * star / DataManager.Instance.StarChestRequire, ImageProgress.rectTransform.sizeDelta.y), 0.3f);
        TextProgress.text = star + "/" + DataManager.Instance.StarChestRequire;
        // The previous loop is killed and the chest is put back at y 38 so that each call starts
        // from rest. Below the requirement the chest stays still.
        if (_tween != null)
        {
            _tween.Kill();
        }

        ImageChess.transform.localPosition = new Vector2(ImageChess.transform.localPosition.x, 38f);
        if (star >= DataManager.Instance.StarChestRequire)
        {
            DOTween.Kill(ImageChess.transform);
            ImageChess.transform.eulerAngles = new Vector3(0f, 0, 0);

            // Each loop waits 0.5 s, fires a -10/+10/0 degree wobble and an x-scale pulse
            // alongside, hops the chest up to y 55, bounces it back to 38 and waits another 0.5 s.
            // SetLoops(-1) repeats this until the next SetProgress kills it.
            _tween = DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                ImageChess.transform.DORotate(new Vector3(0f, 0, -10f), 0.1f).OnComplete(() =>
                {
                    ImageChess.transform.DORotate(new Vector3(0f, 0, 10f), 0.2f).OnComplete(() =>
                    {
                        ImageChess.transform.DORotate(new Vector3(0f, 0, 0f), 0.1f);
                    });
                });

                ImageChess.transform.DOScaleX(1.05f, 0.25f).SetLoops(2, LoopType.Yoyo);
            }).Append(ImageChess.transform.DOLocalMoveY(55f, 0.25f)).Append(ImageChess.transform.DOLocalMoveY(38f, 0.25f).SetEase(Ease.OutBounce)).AppendInterval(0.5f).SetLoops(-1);
        }
    }

    private void ChestAnim()
    {

    }
}
