/*
 * Shows a drone's skin, name and skill text. The drone's Id picks the TextData entries and the
 * Spine skin "drone" plus Id+1, so Id 0 uses skin drone1.
 */
using UnityEngine;
using UnityEngine.UI;

public class DroneDetail : BaseController
{
    public Spine.Unity.SkeletonGraphic SkeletonGraphicIcon;
    public Text TextDescription;
    public Text TextName;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetInfo(DroneInfo info)
    {
        SetSkeletionSkin(SkeletonGraphicIcon, "drone" + (info.Id + 1));
        TextDescription.text = TextData.DRONE_SKILL[info.Id];
        TextName.text = TextData.DRONE_NAME[info.Id];
    }
}
