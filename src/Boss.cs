using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// A boss or mini boss: an enemy whose parts are brought in one by one. The bosses hide their parts
/// at zero scale in Start; AppearMainPart shows one and ScaleMainPart grows it back to the scale it
/// had in the prefab.
/// </summary>
public class Boss : Enemy
{
    public SkeletonAnimation SkeletonAnimation;

    private Dictionary<Transform, Vector3> _partScales = new Dictionary<Transform, Vector3>();

    public override void Start()
    {
        for (int i = 0; i < MainParts.Count; i++)
        {
            _partScales[MainParts[i].transform] = MainParts[i].transform.localScale;
        }

        base.Start();
    }

    public void ScaleMainPart(Transform part)
    {
        Vector3 scale;
        if (!_partScales.TryGetValue(part, out scale))
        {
            scale = Vector3.one;
        }

        part.DOScale(scale, 0.5f);
    }

    public void AppearMainPart(int index)
    {
        MainParts[index].gameObject.SetActive(true);
        ScaleMainPart(MainParts[index].transform);
    }
}
