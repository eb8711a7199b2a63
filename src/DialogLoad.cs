using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.Events;

/// <summary>
/// Manager Dialog Load
/// </summary>
public class DialogLoad : Popup {

    public Text Text;
    public Image Logo;

    bool _isMoveLogo = false;
    Vector2 _shipPos;

    /// <summary>
    /// Init dialog load
    /// </summary>

    void Start () {

    }

    /// <summary>
    /// update dialog load
    /// </summary>

    void Update () {
    }

    /// <summary>
    /// Show Dialog load
    /// </summary>

    public override void Show () {
        transform.SetAsLastSibling();
        if (!this.gameObject.activeInHierarchy) {
            // A new tip is picked only when the dialog was hidden, so calling Show again while it
            // is already open keeps the same tip.
            this.Text.text = "TIP: " + TextData.TIPS[Random.Range(0, TextData.TIPS.Length)];
        }
        this.gameObject.SetActive(true);
        // The logo slide plays only on the first Show; later calls leave the logo where the tween
        // left it.
        if (!_isMoveLogo) {
            _isMoveLogo = true;

            // Moves the logo to y = -122 over 0.5 s after a 0.2 s delay, with an overshoot ease.
            Logo.rectTransform.DOAnchorPosY (-122, 0.5f).SetEase (Ease.OutBack).SetDelay (0.2f);
            
        }
    }
}
