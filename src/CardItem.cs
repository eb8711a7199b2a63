/*
 * Shows one card in the UI. SetInfo shows the lock overlay when the card is locked, writes the
 * card's value for this item's Level with an "s" or "%" suffix, and picks the icon from a sprite
 * set chosen by Level. SetFocus toggles the highlight image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardItem : MonoBehaviour
{
    public Image ImageIcon;
    public Text TextPercent;
    public int Level;
    public Image ImageLock;
    public Image ImageFocus;
    public Button Button;

    [HideInInspector] public CardInfo CardInfol;
    [HideInInspector] public bool IsUnlock;

    private void Start()
    {

    }

    private void Update()
    {

    }

    public void SetInfo(CardInfo cardInfo, bool isUnlock)
    {
        ImageLock.gameObject.SetActive(!isUnlock);

        // Level indexes CardValues, so it must be a valid index into that collection.
        TextPercent.text = cardInfo.CardValues[Level] + (cardInfo.CardId==(int)CardType.SUPER_TIME? "s":"%");
        // Level 0 uses the common sprites, 1 the rare sprites, and any other value the legend
        // sprites.
        if (Level == 0)
        {
            ImageIcon.sprite = GameController.PrefabController.SpritesCardCommon[cardInfo.CardId];
        }
        else if (Level == 1)
        {
            ImageIcon.sprite = GameController.PrefabController.SpritesCardRare[cardInfo.CardId];
        }
        else
        {
            ImageIcon.sprite = GameController.PrefabController.SpritesCardLegend[cardInfo.CardId];
        }
    }

    public void SetFocus(bool focus)
    {
        ImageFocus.gameObject.SetActive(focus);
    }

}
