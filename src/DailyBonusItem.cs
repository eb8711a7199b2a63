/*
 * One face-down card in a daily bonus pick. Start sets Content wobbling endlessly in scale and
 * rotation, SetInfo assigns the prize and rolls its amount, and OpenCard flips the card face up.
 * OpenCard is called on each card with the chosen Id: the chosen card flips at once and shows
 * focus, while the others flip after a random 0.5–1 s delay showing their front and blur. Reset
 * turns the card face down and re-enables its button for the next round.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusItem : MonoBehaviour
{
    public Button Button;

    public int Id;

    public Transform Content;
    public Image ImageBack;
    public Image ImageFront;
    public Image ImageFocus;
    public Image ImageBlur;


    public Image ImageIcon;
    public Text TextValue;

    public DialogDailyBonus.PrizeId PrizeId;

    public int Value;
    Sequence _tweenerFlip;


    void Start()
    {
        ScaleEffect();
        RotateEffect();
    }

    void ScaleEffect()
    {
        // Each tween's OnComplete starts the next one with a new random scale of 0.95–1 and a
        // duration of 0.7–1.5 s, so the wobble never stops.
        Content.DOScale(new Vector2(Random.Range(0.95f, 1), Random.Range(0.95f, 1)), Random.Range(0.7f, 1.5f)).OnComplete(ScaleEffect);
    }
    void RotateEffect()
    {
        // Random.Range with ints excludes the maximum, so the angle is a whole degree from -3 to
        // 2.
        Content.DORotate(new Vector3(0, 0, Random.Range(-3, 3)), Random.Range(0.7f, 1.5f)).OnComplete(RotateEffect);
    }




    void Update()
    {

    }

    public void SetInfo(DialogDailyBonus.PrizeId prizeId, Sprite sprite)
    {
        PrizeId = prizeId;
        // Depends on PrizeId order. Up to CLEAR_ENEMYTER the prize is one item with no label.
        // BONUS_GEM1 up to ENERGY gives 5–14, and ENERGY onward gives 4–9. Types between
        // CLEAR_ENEMYTER and BONUS_GEM1 give 1000–9000 in steps of 1000.
        if (PrizeId <= DialogDailyBonus.PrizeId.CLEAR_ENEMYTER)
        {
            Value = 1;
            TextValue.text = string.Empty;
        }
        else if (PrizeId >= DialogDailyBonus.PrizeId.BONUS_GEM1 && PrizeId < DialogDailyBonus.PrizeId.ENERGY)
        {
            // The integer Random.Range excludes 15, so the roll is 5 to 14.
            Value = Random.Range(5, 15);
            TextValue.text = " +" + Value;
        }
        else if (PrizeId >= DialogDailyBonus.PrizeId.ENERGY)
        {
            Value = Random.Range(4, 10);
            TextValue.text = " +" + Value;
        }
        else
        {
            Value = Random.Range(1, 10) * 1000;
            TextValue.text = " +" + Value;
        }

        ImageIcon.sprite = sprite;
    }

    public void OpenCard(int id)
    {
        bool isChoose = id == Id;
        // Killing the previous sequence keeps a second call from stacking flips.
        _tweenerFlip?.Kill();
        _tweenerFlip = DOTween.Sequence();
        if (Button)
        {
            Button.enabled = false;
        }

        // The flip squashes the X scale to 0 over 0.5 s, swaps the visible parts at the edge-on
        // moment, then scales back to 1. The OutBack ease is set on the whole sequence.
        _tweenerFlip.SetDelay(isChoose ? 0 : Random.Range(0.5f, 1f)).Append(transform.DOScaleX(0, 0.5f)).
           AppendCallback(() =>
       {
           ImageIcon.gameObject.SetActive(true);
           TextValue.gameObject.SetActive(true);
           ImageFront.gameObject.SetActive(!isChoose);
           ImageFocus.gameObject.SetActive(isChoose);
           ImageBlur.gameObject.SetActive(!isChoose);
       }).Append(transform.DOScaleX(1, 0.5f)).SetEase(Ease.OutBack);
    }

    public void Reset()
    {
        ImageBack.gameObject.SetActive(true);
        ImageFront.gameObject.SetActive(false);
        ImageFocus.gameObject.SetActive(false);
        ImageIcon.gameObject.SetActive(false);
        ImageBlur.gameObject.SetActive(false);
        TextValue.gameObject.SetActive(false);
        if (Button)
        {
            Button.enabled = true;
        }


    }
}
