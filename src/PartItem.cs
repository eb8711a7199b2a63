/*
 * Shows one selectable part slot. SetInfo marks whether the slot holds the current part, can move
 * the focus frame onto it, and dims the background, icon and Spine skin while the part is locked.
 * The Spine skin name is read from the player profile at index PartId: from ShipParts for MAIN
 * parts and from TinyParts for every other type.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PartItem : BaseController
{
    public int PartId;
    public Image Background;
    public Image ImageIcon;
    public Image ImageFocus;
    public Image ImageCurrent;
    public PartType PartType;
    public SkeletonGraphic SkeletonGraphicIcon;
    public bool IsUnlock;
    private int _idCurrent;
    private void Awake()
    {
    }
    public void SetFocus(bool focus)
    {
        ImageFocus.gameObject.SetActive(focus);
    }

    private void Update()
    {

    }
    public void SetInfo(bool isUnlock, int idCurrent, int idDefault = -1, bool setfocus = true)
    {
        // An idCurrent of -1 leaves the stored id as it was. The marker and focus checks below
        // still compare the raw argument, though, so with -1 the slot is neither marked current
        // nor focused unless its PartId is -1.
        _idCurrent = idCurrent == -1 ? _idCurrent : idCurrent;

        ImageCurrent.gameObject.SetActive(idCurrent == PartId);
        if (setfocus)
        {
            SetFocus(idCurrent == PartId);
        }
        Background.color = isUnlock ? Color.white : new Color(1f, 1f, 1f, 0.5f);

        IsUnlock = isUnlock;
        if (ImageIcon)
        {
            ImageIcon.color = isUnlock ? Color.white : new Color(0f, 0f, 0f, 0.5f);

        }
        // A locked core-power icon replaces the black half-alpha tint set just above with a
        // half-alpha mid grey.
        if (ImageIcon && !isUnlock && PartType == PartType.COREPOWER)
        {
            ImageIcon.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }
        if (SkeletonGraphicIcon)
        {
            if (PartType == PartType.MAIN)
            {
                SetSkeletionSkin(SkeletonGraphicIcon, Preference.Instance.DataGame.PlayerProfile.ShipParts[PartId].NameSkin);
            }
            else
            {
                SetSkeletionSkin(SkeletonGraphicIcon, Preference.Instance.DataGame.PlayerProfile.TinyParts[PartId].NameSkin);
            }
            // Unlocked parts get the normal Spine material and locked ones get the other material
            // from the prefab controller, matching the dimmed background.
            if (SkeletonGraphicIcon)
            {
                SkeletonGraphicIcon.material = isUnlock ? GameController.PrefabController.NormalSpinMaterial : GameController.PrefabController.ScaleScaleMaterial;
            }
        }
    }
}
