/*
 * A two-state toggle button. SetValue swaps the sprite and label without firing CallBack, so code
 * can set the state quietly. A click flips the value through SetValue and then runs CallBack if
 * one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyToggle : MonoBehaviour
{
    public Image Image;
    public Button Button;

    public Sprite SpriteOn;
    public Sprite SpriteOff;

    public bool Value;

    public Text TextOn;
    public Text TextOff;

    public ScreenManager.CallBack CallBack;

    public void SetValue(bool value)
    {
        Value = value;
        if (value)
        {
            Image.sprite = SpriteOn;
            TextOn.gameObject.SetActive(true);
            TextOff.gameObject.SetActive(false);

        }
        else
        {
            Image.sprite = SpriteOff;
            TextOff.gameObject.SetActive(true);
            TextOn.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        Button.onClick.AddListener(() =>
        {
            // The value changes before the callback runs, so the callback reads the new Value.
            SetValue(!Value);

            if (CallBack != null)
            {
                CallBack();
            }
        });
    }


    void Update()
    {

    }
}
