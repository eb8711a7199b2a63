/*
 * Cycles Sprites on a SpriteRenderer, a UI Image or both, showing the next sprite once Speed
 * seconds have built up and wrapping after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteSheetEff : MonoBehaviour
{
    public SpriteRenderer SpriteRenderer = null;
    public Image Image = null;
    public Sprite[] Sprites;
    public float Speed = 0.1f;

    private int _currentSprite;
    private float _frameTimer;

    private void Start()
    {
    }

    private void Update()
    {
        _frameTimer += Time.deltaTime;

        if (_frameTimer >= Speed)
        {
            // Zeroing instead of subtracting Speed drops the overshoot, so a long frame never
            // skips a sprite.
            _frameTimer = 0.0f;
            ++_currentSprite;

            if (_currentSprite >= Sprites.Length)
            {
                _currentSprite = 0;
            }

            if (SpriteRenderer)
            {
                SpriteRenderer.sprite = Sprites[_currentSprite];
            }

            if (Image)
            {
                Image.sprite = Sprites[_currentSprite];
            }
        }
    }
}
