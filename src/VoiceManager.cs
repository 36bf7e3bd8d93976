/*
 * Persistent voice player that holds every clip under Resources "Audio/Voices", keyed by name. It
 * can play one clip directly, or play a list of names back to back: each clip schedules the next
 * after its own length, unknown names are skipped, and running past the end sets IsFinishEffect.
 * The shared _index holds the position, and 1000 marks a finished or stopped run so the next call
 * restarts at 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class VoiceManager : MonoBehaviour
{
    public static VoiceManager Instance;

    private Dictionary<string,AudioClip> _voiceDictionary;

    private AudioSource _voiceSource;

    private int _index = 0;

    [HideInInspector]
    public bool IsFinishEffect = false;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            _voiceSource = GetComponent<AudioSource>();
            LoadVoice();
        }
       

        // Only the first instance survives; any later copy, such as one in a reloaded scene,
        // destroys its own object.
        if (Instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    private void Start()
    {
        _voiceSource.playOnAwake = false;
        _voiceSource.loop = false;
    }

    private void LoadVoice()
    {
        _voiceDictionary = new Dictionary<string, AudioClip>();
        var audioClips = Resources.LoadAll<AudioClip>("Audio/Voices");

        foreach (var voice in audioClips)
        {
            // Dictionary.Add throws on a repeated clip name.
            _voiceDictionary.Add(voice.name, voice);
        }
    }

    /// <summary>
    /// A call with one string binds to this overload rather than the params one, so it plays once
    /// without touching _index.
    /// </summary>
    public AudioClip PlayVoices(string voiceName)
    {
        if (_voiceDictionary.ContainsKey(voiceName))
        {
            _voiceSource.clip = _voiceDictionary[voiceName];
            _voiceSource.Play();
            return _voiceSource.clip;
        }
        return null;
    
    }

    public void ChangeVoiceMuteState(bool state)
    {
        _voiceSource.mute = state;
    }

    public void StopVoice()
    {
        _voiceSource.Stop();
        _voiceSource.clip = null;
    }

    public void PlayVoices(params string [] voiceNames)
    {
        if (voiceNames == null || voiceNames.Length <= 0)
        {
            return;
        }


        if (_index == 1000)
        {
            _index = 0;
        }

        if (_index >= voiceNames.Length)
        {
            IsFinishEffect = true;
            StopDelayCallVoices();
            return;
        }

        if (_voiceDictionary.ContainsKey(voiceNames[_index]))
        {
            _voiceSource.clip = _voiceDictionary[voiceNames[_index]];
            _voiceSource.Play();
            IsFinishEffect = false;
            // Example with ["a", "b"]: a plays; after its length _index becomes 1 and b plays.
            // Then _index 2 ends the run, and StopDelayCallVoices sets it to 1000.
            StartCoroutine(DelayCallBack(_voiceSource.clip.length, voiceNames));
        }
        else
        {
            _index++;
            PlayVoices(voiceNames);
        }

      
    }

    IEnumerator DelayCallBack(float time, string[] voiceNames)
    {

        yield return new WaitForSeconds(time);

        _index++;

        PlayVoices(voiceNames);
    }

    public void StopDelayCallVoices()
    {
        _voiceSource.Stop();
        _voiceSource.clip = null;
        _index = 1000;
        StopAllCoroutines();
    }
}
