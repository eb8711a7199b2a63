using UnityEngine;
using UnityEngine.UI;

public class DialogAboutUs : Popup
{
    public Button ButtonClose;
    // Start is called before the first frame update
    void Start()
    {
        ButtonClose.onClick.AddListener(Hide);
    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Moves itself to the last sibling before activating, so it draws above every other dialog
    /// under the same parent.
    /// </summary>
    public override void Show()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }
}
