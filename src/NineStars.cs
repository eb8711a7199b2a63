using UnityEngine;

/// <summary>
/// The nine mission stars of a stage, three per mode in StageInfo.MissionsStatus order; a star is
/// shown for each completed mission.
/// </summary>
public class NineStars : MonoBehaviour
{
    public GameObject[] Stars;

    public void SetInfo(StageInfo info)
    {
        for (int i = 0; i < info.MissionsStatus.Length; i++)
        {
            Stars[i].SetActive(info.MissionsStatus[i].IsComplete);
        }
    }
}
