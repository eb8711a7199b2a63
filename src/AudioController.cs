using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds from Resources: one-shot effects on one source, the looping background
/// music on another. Effects, music and vibration each follow their switch in the settings.
/// </summary>
public class AudioController : BaseController
{
    private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
    private AudioSource _effectSource;
    private AudioSource _musicSource;
    private string _musicPath;

    private AudioSource EffectSource
    {
        get
        {
            if (_effectSource == null)
            {
                _effectSource = CreateSource(false);
            }
            return _effectSource;
        }
    }

    private AudioSource MusicSource
    {
        get
        {
            if (_musicSource == null)
            {
                _musicSource = CreateSource(true);
            }
            return _musicSource;
        }
    }

    private AudioSource CreateSource(bool loop)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.loop = loop;
        return source;
    }

    /// <summary>
    /// Clips are loaded once per path and kept.
    /// </summary>
    private AudioClip GetClip(string path)
    {
        AudioClip clip;
        if (!_clips.TryGetValue(path, out clip))
        {
            clip = Resources.Load<AudioClip>(path);
            _clips[path] = clip;
        }
        return clip;
    }

    public void PlayOneShot(string path)
    {
        if (!Preference.Instance.DataGame.IsSound) return;
        AudioClip clip = GetClip(path);
        if (clip != null)
        {
            EffectSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Starts the background music from path, replacing the one playing. Asking again for the
    /// music already playing keeps it going without a restart. Nothing plays while music is off.
    /// </summary>
    public void PlayLoop(string path)
    {
        if (!Preference.Instance.DataGame.IsMusic) return;
        if (path == _musicPath && MusicSource.isPlaying) return;
        AudioClip clip = GetClip(path);
        if (clip == null) return;
        MusicSource.Stop();
        MusicSource.clip = clip;
        MusicSource.Play();
        _musicPath = path;
    }

    /// <summary>
    /// Stops the background music when it is the one from path.
    /// </summary>
    public void StopBackgroundMusic(string path)
    {
        if (path != _musicPath) return;
        MusicSource.Stop();
        _musicPath = null;
    }

    /// <summary>
    /// A short vibration, for a hit on the player.
    /// </summary>
    public void PlayVibrate()
    {
        if (Preference.Instance.DataGame.IsVibrate)
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// The vibration for the player's death.
    /// </summary>
    public void PlayDeadVibrate()
    {
        PlayVibrate();
    }
}
