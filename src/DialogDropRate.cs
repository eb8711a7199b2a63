using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static info panel whose only action is closing.
/// </summary>
public class DialogDropRate : Popup
{
    public Button ButtonClose;
    // Start is called before the first frame update
    void Start()
    {
        ButtonClose.onClick.AddListener(Hide);
    }
}
