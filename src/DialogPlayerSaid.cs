/*
 * Slide-in speech dialog that shows either the NPC portrait or the player's character portrait,
 * then sets the spoken text once the slide finishes. The blur colour from the base class is saved
 * on Awake, so each Show can either restore it or raise its alpha for end-of-scene lines.
 */
using UnityEngine;
using UnityEngine.UI;
public class DialogPlayerSaid : SlideDialog
{
    public Image ImageCharacter;
    public Image ImageNPC;
    public TextTalk TextTalk;
	
	private string _text;

    private Color _originalBlurColor;

    public override void Awake()
    {
        base.Awake();
        _originalBlurColor = _blurColor;
    }

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
        // Set after base.Start, so this 0.3 s open time replaces whatever the base assigned.
        _timeOpen = 0.3f;
    }

	public void Show(string text, bool isNPC, bool isEnd = false, bool isBlur = true)
	{
		TextTalk.SetText(string.Empty);
		_text = text;
        ImageCharacter.sprite = GameController.PrefabController.SpriteCharacters[DataManager.Instance.CurrentShip];
        // While a play session exists, the ship the player is actually flying overrides the ship
        // selected in DataManager.
        if (BaseController.PlayController)
        {
            ImageCharacter.sprite = GameController.PrefabController.SpriteCharacters[BaseController.PlayController.Player.CurrentShip];
        }
        ImageNPC.gameObject.SetActive(isNPC);
        ImageCharacter.gameObject.SetActive(!isNPC);
		if (!isEnd)
        {
            _blurColor = _originalBlurColor;
        }
        else
        {
            // End lines keep the original blur RGB but raise its alpha to 0.9.
            _blurColor = new Color(_originalBlurColor.r, _originalBlurColor.g, _originalBlurColor.b, 0.9f);
        }
        BackgroundBlur.gameObject.SetActive(isBlur);
		base.Show();
	}

    public override void OnShowComplete()
    {
        base.OnShowComplete();
        // The text is cleared in Show and only set here, so it does not appear until the dialog
        // has finished opening.
        TextTalk.SetText(_text);
    }
}
