/*
 * Plays narration clips through the one AudioSource on its object; the clips are loaded once from
 * Audio/Voices and keyed by clip name. The first instance registers in the static Instance and
 * persists, and later copies destroy themselves. PlayVoices(string[]) plays names one after
 * another. A coroutine waits each clip's length before starting the next, and IsFinishEffect is
 * set when the list runs out. StopDelayCallVoices cuts a sequence short and parks _index at 1000.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class VoiceManager : MonoBehaviour
{
    public static VoiceManager Instance;

    private Dictionary<string, AudioClip> _voiceDictionary;

    private AudioSource _voiceSource;

    private int _index = 0;

    [HideInInspector]
    public bool IsFinishEffect = false;
    // Use this for initialization
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            _voiceSource = GetComponent<AudioSource>();
            LoadVoice();       
        }

        if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        _voiceSource.playOnAwake = false;
        _voiceSource.loop = false;     
    }

    private void LoadVoice()
    {
        _voiceDictionary = new Dictionary<string, AudioClip>();
        AudioClip[] voiceClips = Resources.LoadAll<AudioClip>("Audio/Voices");
        foreach (AudioClip clip in voiceClips)
        {
            // Clip names must be unique, because Dictionary.Add throws on a repeated key.
            _voiceDictionary.Add(clip.name,clip);
        }
    }

    public AudioClip PlayVoices(string voiceName)
    {
        // An unknown name returns null without changing the current clip.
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

    public void PlayVoices(string[] voiceNames)
    {
        if (voiceNames == null || voiceNames.Length <= 0)
        {
            return;
        }
        // 1000 is the marker left by StopDelayCallVoices, so a sequence started after a stop or a
        // finish restarts from its first name.
        if(_index == 1000)
        {
            _index = 0;
        }
        // For example, with two names, index 0 plays, and after its length index 1 plays. After
        // that, index 2 is past the end, so IsFinishEffect is set and the index is parked at 1000.
        if(_index >= voiceNames.Length)
        {
            IsFinishEffect = true;
            StopDelayCallVoices();
            return;
        }
        // A missing name is skipped, so the chain still ends with IsFinishEffect and a reset index.
        if (_voiceDictionary.ContainsKey(voiceNames[_index]))
        {
            _voiceSource.clip = _voiceDictionary[voiceNames[_index]];
            _voiceSource.Play();
            IsFinishEffect = false;
            StartCoroutine(DelayCallBack(_voiceSource.clip.length, voiceNames));
        }
        else
        {
            _index++;
            PlayVoices(voiceNames);
        }
    }

    private IEnumerator DelayCallBack(float time, string[] voiceNames)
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
        // Stopping all coroutines also ends any DelayCallBack still pending on this component.
        StopAllCoroutines();
    }
}
