/*
 * A selectable drone tile. SetInfo highlights it when idCurrent equals DroneId, draws the
 * background at half alpha and swaps the Spine icon to the alternate material when the drone is
 * locked, and records the lock state in IsUnlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class DroneItem : BaseController
{
    public int DroneId;
    public Image Background;
    public Spine.Unity.SkeletonGraphic SkeletonGraphicIcon;
    public Image ImageFocus;
    public bool IsUnlock;

    void Start()
    {

    }


    void Update()
    {

    }

    public void SetFocus(bool focus)
    {
        ImageFocus.gameObject.SetActive(focus);
    }

    public void SetInfo(bool isUnlock, int idCurrent)
    {
        SetFocus(idCurrent == DroneId);
        Background.color = isUnlock ? Color.white : new Color(1, 1, 1, 0.5f);
        IsUnlock = isUnlock;

        // The Spine icon is optional, and an unassigned one is skipped.
        if (SkeletonGraphicIcon)
        {
            SkeletonGraphicIcon.material = isUnlock ? GameController.PrefabController.NormalSpinMaterial : GameController.PrefabController.ScaleScaleMaterial;
        }
    }
}
