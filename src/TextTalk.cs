/*
 * Types out a Text component's string one character per step, then, if IsLoop is set, pauses and
 * restarts; SetText loads new content and restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTalk : MonoBehaviour
{
    public bool IsLoop = true;
    public float TimeLoop = 2.0f;
    public float TimeKey = 0.04f;

    private Text _text;
    private string _content;
    private float _time;
    private int _currentKey;

    private void Start()
    {
        _text = GetComponent<Text>();
        _content = _text.text;
    }

    private void Update()
    {
        // Time grows a fixed 0.01 per frame, not by deltaTime, so TimeKey 0.04 reveals one
        // character every four frames and TimeLoop 2.0 holds the full text 200 frames.
        _time += 0.01f;

        if (_currentKey < _content.Length)
        {
            if (_time >= TimeKey)
            {
                _time = 0.0f;
                ++_currentKey;
            }
        }
        else
        {
            if (IsLoop && _time >= TimeLoop)
            {
                _time = 0.0f;
                _currentKey = 0;
            }
        }
        _text.text = _content.Substring(0, _currentKey);
    }

    public void SetText(string text)
    {
        _text = GetComponent<Text>();
        _text.text = string.Empty;
        _content = text;
        _time = 0.0f;
        _currentKey = 0;
    }
}
