/*
 * Shows a spinning loader and disables the button while GameController.AdsController reports no ad
 * ready. Once an ad is ready, it shows the icon and enables the button.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AdButton : MonoBehaviour
{
    public Button Button;
    public Image Load;
    public Image Icon;

    // Use this for initialization
    void Start()
    {
        // Spins the loader one full turn every two seconds at constant speed, forever.
        Load.transform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
    }

    void Update()
    {
        // Polled every frame, so the button follows readiness changes without any callback.
        if (GameController.AdsController.IsReady())
        {
            Load.gameObject.SetActive(false);
            Icon.gameObject.SetActive(true);
            Button.enabled = true;
        }
        else
        {
            Load.gameObject.SetActive(true);
            Icon.gameObject.SetActive(false);
            Button.enabled = false;
        }
    }
}
