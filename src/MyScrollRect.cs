using UnityEngine.UI;

/// <summary>
/// The shop's scroll view; MainController scrolls it through normalizedPosition.
/// </summary>
public class MyScrollRect : ScrollRect
{
}
