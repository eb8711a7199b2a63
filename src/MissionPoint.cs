/*
 * A stage node on the map. SetInfo treats a null or unopened stage as locked, hides the value
 * group and gives the mission and boss images the locked material. The stars are filled only when
 * info exists. SetFocus makes the mission image bob.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MissionPoint : BaseController
{
    public int Id;
    public Button Button;
    public Transform ShipTranform;
    public GameObject GoValue;
    public Image ImageMission;
    public Image ImageBoss;
    public NineStars NineStars;

    public bool IsLock;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetInfo(StageInfo info)
    {
        GoValue.SetActive(info != null && info.IsOpen);
        IsLock = info == null || !info.IsOpen;
        // A null material restores the image's default material.
        ImageMission.material = IsLock ? GameController.PrefabController.ScaleScaleMaterial : null;
        if (ImageBoss)
        {
            ImageBoss.material = IsLock ? GameController.PrefabController.ScaleScaleMaterial : null;
        }

        if (info != null)
        {
            NineStars.SetInfo(info);
        }
    }


    public void SetFocus(bool focus)
    {
        ImageMission.transform.DOKill();
        // Killing the tween and resetting the position makes unfocus stop at rest, and keeps a
        // repeated focus from drifting. When focused, the image moves 20 units up and back every
        // 0.5 s, forever.
        ImageMission.transform.localPosition = Vector3.zero;
           

        if (focus)
        {
            ImageMission.transform.DOLocalMoveY(20, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
