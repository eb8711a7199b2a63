/*
 * Renders one reward from a box. SetInfo picks the background, icon and piece badge from the
 * reward's BoxItemType and shows its formatted amount, relying on the enum's order for its range
 * checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxItem : MonoBehaviour
{
    public Image ImageBackground;
    public Image ImagePiece;
    public Image ImagIcon;
    public Text TextAmount;
    public Sprite SpriteBkgNormal;
    public Sprite SpriteBkgPieces;
    public GameObject GoEfect;


    private void Start()
    {

    }

    void Update()
    {

    }

    public void SetInfo(BoxItemInfo info, bool isEffect)
    {
        // Types from SHIP_PIECES onward take the pieces background, and each gets its icon below
        // from a per-kind sprite array indexed by info.Id. Earlier types index IconRewardBox by
        // their enum value.
        if (info.BoxItemType >= DialogBox.BoxItemType.SHIP_PIECES)
        {
            ImageBackground.sprite = SpriteBkgPieces;
        }
        else
        {
            ImageBackground.sprite = SpriteBkgNormal;

            ImagIcon.sprite = GameController.PrefabController.IconRewardBox[(int)info.BoxItemType];
        }

        // The piece badge starts at TINYSHIP_PIECES in enum order, a separate threshold from the
        // background check above.
        ImagePiece.gameObject.SetActive(info.BoxItemType >= DialogBox.BoxItemType.TINYSHIP_PIECES);

        TextAmount.text = FormatUtil.FormatMoneyDetail( info.Amount);
        if (info.BoxItemType == DialogBox.BoxItemType.SHIP_PIECES)
        {
            ImagIcon.sprite = GameController.PrefabController.SpriteShipItem[info.Id];
        }
        else if (info.BoxItemType == DialogBox.BoxItemType.TINYSHIP_PIECES)
        {
            ImagIcon.sprite = GameController.PrefabController.SpriteTinyShipItem[info.Id];
        }
        else if (info.BoxItemType == DialogBox.BoxItemType.POWERCORE_PIECES)
        {
            ImagIcon.sprite = GameController.PrefabController.PowerCore[info.Id];
        }
        else if (info.BoxItemType == DialogBox.BoxItemType.KEY)
        {
            ImagIcon.sprite = GameController.PrefabController.IconRewardBox[(int)info.BoxItemType];
        }
        // GoEfect is optional, and Unity's object check skips it when it is unassigned.
        if (GoEfect)
        {
            GoEfect.SetActive(isEffect);
        }
    }
}
