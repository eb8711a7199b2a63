using UnityEngine;

/// <summary>
/// The play content: fighters, parts, enemies, bullets, items, effects and stages, each a prefab
/// with its plain numbers given once.
/// </summary>
public sealed partial class Content
{
    private void GameplayValues()
    {
    }

    private GameObject PlayPrefab(Component owner, string fieldName)
    {
        return null;
    }

    private GameObject[] PlayPrefabs(Component owner, string fieldName)
    {
        return new GameObject[0];
    }
}
