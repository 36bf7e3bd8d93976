/*
 * Plays looping background music from Resources/Audio/BGM and sound effects from
 * Resources/Audio/Effect on one object that survives scene loads. Awake must run before PlayBGM,
 * since it creates the music AudioSource. Each effect name gets its own AudioSource, created on
 * first play and reused after that, so replaying one effect restarts it while different effects
 * overlap.
 */
using System.Collections.Generic;
using UnityEngine;

// 音频管理：背景音乐循环播放，每个音效名字用一个 AudioSource
public class AudioManager : Singleton<AudioManager>
{
    private AudioSource _bgmSource;
    private Dictionary<string, AudioSource> _effectSources = new Dictionary<string, AudioSource>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _bgmSource = gameObject.AddComponent<AudioSource>();
        _bgmSource.playOnAwake = false;
        _bgmSource.loop = true;
    }

    public void PlayBGM(string name)
    {
        //同一首正在播放时不重新开始
        if (_bgmSource.clip != null && _bgmSource.clip.name == name && _bgmSource.isPlaying)
        {
            return;
        }
        // If the clip is missing, the music already playing carries on unchanged.
        AudioClip clip = Resources.Load<AudioClip>("Audio/BGM/" + name);
        if (clip == null)
        {
            return;
        }
        _bgmSource.clip = clip;
        _bgmSource.Play();
    }

    public void PlayEffect(string name, bool loop = false)
    {
        PlayEffect(name, 1, loop);
    }

    public void PlayEffect(string name, float volume, bool loop)
    {
        AudioSource source;
        if (!_effectSources.TryGetValue(name, out source))
        {
            // A failed load caches nothing, so the next call for that name tries Resources.Load
            // again.
            AudioClip clip = Resources.Load<AudioClip>("Audio/Effect/" + name);
            if (clip == null)
            {
                return;
            }
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = clip;
            _effectSources.Add(name, source);
        }
        // Volume and loop are set on every call, so PlayEffect(name) after a looping call resets
        // loop to false and volume to 1.
        source.volume = volume;
        source.loop = loop;
        source.Play();
    }

    public void StopEffect(string name)
    {
        AudioSource source;
        if (_effectSources.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }
}
