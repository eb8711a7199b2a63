/*
 * Evolution popup for one part. Show stores the part and its UpgradeItem and turns on only the
 * preview widgets for the part's type: main ship, sub ship or power core. It then compares current
 * and next-rank visuals and power and shows piece progress toward 40. Upgrade spends 40 pieces,
 * raises the rank by one and opens the new-device dialog. Offer hides this popup and hands the
 * same part and item to the instant-evolution dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class DialogEvolution : Popup
{
    public SkeletonGraphic PartOld;
    public SkeletonGraphic PartNew;
    public SkeletonGraphic PartTinyOld;
    public SkeletonGraphic PartTinyNew;
    public Image ImagePowerCoreOld;
    public Image ImagePowerCoreNew;
    public Text TextOldPower;
    public Text TextNewPower;
    public Text TextRank;
    public Text TextMorelevel;
    public Text TextSkill;
    public Image ImageSkill;
    public Image ImageSkill2;
    public Image[] ImageMoreStars;
    public ProgressBar ProgressBarPieces;
    public Image ImageIconPiece;
    public Button ButtonUpgrade;
    public Button ButtonOffer;
    public Button ButtonBack;
    public Text TextNeedMorePieces;

    Part _currentPart;
    UpgradeItem _upgradeItem;
    // Start is called before the first frame update
    void Start()
    {
        ButtonBack.onClick.AddListener(Hide);
        ButtonOffer.onClick.AddListener(()=> {
            Hide();
            GameController.AnalyticsController.LogEvent("click_offer_evotution");
            GameController.DialogManager.DialogInstantEvolution.Show(_currentPart,_upgradeItem);
        });
        ButtonUpgrade.onClick.AddListener(()=> {
            // With fewer than 40 pieces the press does nothing. Pieces are spent before the rank
            // rises: 47 pieces at rank 0 become 7 pieces at rank 1.
            if (_currentPart.Piece >= 40)
            {
                _currentPart.Piece -= 40;
                Hide();
                _currentPart.Rank += 1;
                // Called after Rank changes so the item reflects the new rank.
                _upgradeItem.RefeshInfo();
                GameController.DialogManager.DialogNewDevice.Show(_currentPart ,_upgradeItem.GetIconTransform());
            }
        });
    }

    public override void OnLoadComplete()
    {
        base.OnLoadComplete();

    }



    public void Show(Part part, UpgradeItem upgradeItem)
    {
        base.Show();
        _currentPart = part;
        _upgradeItem = upgradeItem;
        // Skill icon and text preview the next rank (Rank + 1), not the current one.
        ImageSkill.sprite = ImageSkill2.sprite = GameController.PrefabController.GetSkillSprite(part,part.Rank+1);
        TextSkill.text = TextData.GetSkillDescription(part, part.Rank+1); 
        int attackPoint = 0;
        // All six preview widgets are hidden first so only the branch matching part.Type turns its
        // pair back on. A type matching no branch leaves them all hidden and the power at 0.
        PartOld.gameObject.SetActive(false);
        PartNew.gameObject.SetActive(false);
        PartTinyOld.gameObject.SetActive(false);
        PartTinyNew.gameObject.SetActive(false);
        ImagePowerCoreOld.gameObject.SetActive(false);
        ImagePowerCoreNew.gameObject.SetActive(false);
        if (part.Type==(int)PartType.MAIN)
        {
            PartOld.gameObject.SetActive(true);
            PartNew.gameObject.SetActive(true);
            ImageIconPiece.sprite = GameController.PrefabController.SpriteShipItem[part.Id];
            attackPoint = DataManager.Instance.GetAttackMainShipPoint(part.Id);
            SetSkeletonDataAsset(PartOld, GameController.PrefabController.ShipsConstructAsset[part.Id]);
            SetSkeletonDataAsset(PartNew, GameController.PrefabController.ShipsConstructAsset[part.Id]);
            // Both main-ship skins come from the profile's ShipParts entry at part.Id: the current
            // skin for the old preview and the next-rank skin for the new one.
            SetSkeletionSkin(PartOld, Preference.Instance.DataGame.PlayerProfile.ShipParts[part.Id].NameSkin);
            SetSkeletionSkin(PartNew, Preference.Instance.DataGame.PlayerProfile.ShipParts[part.Id].GetNameSkin(part.Rank + 1));
        }
        if (part.Type == (int)PartType.SUB)
        {
            PartTinyOld.gameObject.SetActive(true);
            PartTinyNew.gameObject.SetActive(true);
            // Sub ship skins come from the part itself, and the skeleton asset is not changed
            // here.
            SetSkeletionSkin(PartTinyOld, part.NameSkin);
            SetSkeletionSkin(PartTinyNew, part.GetNameSkin(part.Rank+1));
            ImageIconPiece.sprite = GameController.PrefabController.SpriteTinyShipItem[part.Id];
            attackPoint = DataManager.Instance.GetAttackSubShipPoint(part.Id);
        }
        if (part.Type==(int)PartType.COREPOWER)
        {
            ImagePowerCoreOld.gameObject.SetActive(true);
            ImagePowerCoreNew.gameObject.SetActive(true);
            ImageIconPiece.sprite = GameController.PrefabController.PowerCore[part.Id];
            attackPoint = DataManager.Instance.GetPowerCorePoint(part.Id);
            ImagePowerCoreOld.sprite = GameController.PrefabController.GetPowerCoreSprite(part.Rank, part.Id);
            ImagePowerCoreNew.sprite = GameController.PrefabController.GetPowerCoreSprite(part.Rank + 1, part.Id);
        }
        TextOldPower.text = string.Empty + (attackPoint);
        // The new power is shown as double the current value, so an attack of 150 reads 150 and
        // 300.
        TextNewPower.text = string.Empty + (attackPoint * 2);
        ProgressBarPieces.SetProgress(part.Piece, 40);
        // Rank 0 shows "S" and "+20"; any other rank shows "SS" and "+10".
        TextRank.text = part.Rank == 0 ? "S" : "SS";
        TextMorelevel.text = part.Rank == 0 ? "+20" : "+10";
        // The star layout changes only for ranks 0 and 1; other ranks keep the previous layout.
        if(part.Rank==0)
        {
            ImageMoreStars[0].gameObject.SetActive(true); ImageMoreStars[1].gameObject.SetActive(true);
            ImageMoreStars[2].transform.parent.gameObject.SetActive(false);
        }
        else if(part.Rank==1)
        {
            ImageMoreStars[0].gameObject.SetActive(false); ImageMoreStars[1].gameObject.SetActive(false);
            ImageMoreStars[2].transform.parent.gameObject.SetActive(true);
        }
        // A null material gives the default look when 40 pieces are held; otherwise
        // ScaleScaleMaterial is applied. The button stays clickable either way, and its click
        // handler rechecks the 40-piece rule.
        ButtonUpgrade.GetComponent<Image>().material = part.Piece >= 40 ? null : GameController.PrefabController.ScaleScaleMaterial;
        // The offer button and need-more text show exactly when the part is short of 40 pieces.
        if (part.Piece>=40)
        {
            ButtonOffer.gameObject.SetActive(false);
            TextNeedMorePieces.gameObject.SetActive(false);
        }
        else
        {
            ButtonOffer.gameObject.SetActive(true);
            TextNeedMorePieces.gameObject.SetActive(true);
        }    
    }
}
