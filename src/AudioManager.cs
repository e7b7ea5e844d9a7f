/*
 * Plays background music, pooled sound effects and pooled voice clips, loading each clip from
 * Resources on first use and caching it, and keeps a mute state per category in PlayerPrefs. Mute
 * and recover calls write either 0 or the default volume into PlayerPrefs and onto live sources.
 * Every play call reads its volume back from PlayerPrefs, so the saved value is what carries a
 * mute to new sounds. Effect and voice slots are GameObjects that count as free while inactive. A
 * non-looping play starts a timed coroutine that deactivates its slot once the clip's length has
 * passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : Singleton<AudioManager>
{
    /// <summary>
    /// 用来存储音频资源的字典
    /// </summary>
    private Dictionary<string, AudioClip> dicAudio = new Dictionary<string, AudioClip>();
    /// <summary>
    /// BGM
    /// </summary>
    private GameObject objBGM;
    /// <summary>
    /// 音效池
    /// </summary>
    private List<AudioData> listEffectPool = new List<AudioData>();
    /// <summary>
    /// Voice slots are kept apart from effect slots so voices can be muted separately; each entry's
    /// GameObject is free for reuse while it is inactive.
    /// </summary>
    private List<AudioData> listVoicePool = new List<AudioData>();
    /// <summary>
    /// The number of each pooled source's latest return timer, so an older timer leaves the slot alone.
    /// </summary>
    private Dictionary<AudioSource, int> dicTimer = new Dictionary<AudioSource, int>();
    /// <summary>
    /// 是否禁用音乐
    /// </summary>
    private bool muteBGM;
    /// <summary>
    /// 是否禁用音效
    /// </summary>
    private bool muteEffect;

    /// <summary>
    /// Derived in Awake from the saved VoiceVolume, the same way as the other two flags.
    /// </summary>
    private bool muteVoice;

    /// <summary>
    /// 是否永久静音
    /// </summary>
    public bool muteVoiceForever = false;

    /// <summary>
    /// 默认音乐的音量
    /// </summary>
    private float defaultBGMVolume = 0.4f;
    /// <summary>
    /// 默认音效的音量
    /// </summary>
    private float defaultEffectVolume = 1f;

    /// <summary>
    /// The recover methods restore these defaults, and Awake treats a saved volume equal to its
    /// default as unmuted.
    /// </summary>
    private float defaultVoiceVolume = 1f;
    /// <summary>
    /// 初始化音频静音状态
    /// </summary>
    private void Awake()
    {
        // Instance finds or creates an AudioManager; if that is another object, this one is a
        // duplicate and is destroyed before any PlayerPrefs work.
        if (Instance.gameObject != gameObject)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            // Kept across scene loads so the BGM object, the pools and the clip cache stay with
            // this one manager.
            DontDestroyOnLoad(gameObject);
        }
        //初始化背景音乐静音状态
        if (!PlayerPrefs.HasKey("BGMVolume"))
        {
            PlayerPrefs.SetFloat("BGMVolume", defaultBGMVolume);
        }

        // The saved volume doubles as the mute flag. The default 0.4 means unmuted, and anything
        // else, such as the 0 written by MuteBGM, means muted. The comparison is exact.
        if (PlayerPrefs.GetFloat("BGMVolume") == defaultBGMVolume)
        {
            muteBGM = false;
        }
        else
        {
            muteBGM = true;
        }

        //初始化音效静音状态
        if (!PlayerPrefs.HasKey("EffectVolume"))
        {
            PlayerPrefs.SetFloat("EffectVolume", defaultEffectVolume);
        }

        if (PlayerPrefs.GetFloat("EffectVolume") == defaultEffectVolume)
        {
            muteEffect = false;
        }
        else
        {
            muteEffect = true;
        }

        //初始化语音静音状态
        if (!PlayerPrefs.HasKey("VoiceVolume"))
        {
            PlayerPrefs.SetFloat("VoiceVolume", defaultVoiceVolume);
        }

        if (PlayerPrefs.GetFloat("VoiceVolume") == defaultVoiceVolume)
        {
            muteVoice = false;
        }
        else
        {
            muteVoice = true;
        }
        //语音静音处理
        if (muteVoiceForever)
        {
            // Even when the saved VoiceVolume says unmuted, this mutes voices and overwrites the
            // saved value with 0.
            MuteVoice();
        }
    }

    /// <summary>
    /// 背景音乐是否静音状态
    /// </summary>
    /// <returns></returns>
    public bool IsMuteBGM()
    {
        return muteBGM;
    }
    /// <summary>
    /// 音效是否静音状态
    /// </summary>
    /// <returns></returns>
    public bool IsMuteEffect()
    {
        return muteEffect;
    }
    /// <summary>
    /// 语音是否静音状态
    /// </summary>
    /// <returns></returns>
    public bool IsMuteVoice()
    {
        return muteVoice;
    }
    /// <summary>
    /// 点击开关的时候，切换音乐状态
    /// </summary>
    public void OnClickBGM()
    {
        // The current flag decides which direction the toggle runs.
        if (muteBGM)
        {
            RecoverBGM();
        }
        else
        {
            MuteBGM();
        }
    }
    /// <summary>
    /// 点击开关的时候，切换音效状态
    /// </summary>
    public void OnClickEffect()
    {
        if (muteEffect)
        {
            RecoverEffect();
        }
        else
        {
            MuteEffect();
        }
    }
    /// <summary>
    /// 点击开关的时候，切换声音状态
    /// </summary>
    public void OnClickVoice()
    {
        if (muteVoice)
        {
            RecoverVoice();
        }
        else
        {
            MuteVoice();
        }
        //语音静音处理
        if (muteVoiceForever)
        {
            // Applied after the toggle, so a click never leaves voices unmuted while
            // muteVoiceForever is set.
            MuteVoice();
        }
    }
    /// <summary>
    /// 静音BGM
    /// </summary>
    public void MuteBGM()
    {
        // When already muted, returning early leaves the volumes and the saved 0 untouched.
        if (muteBGM)
        {
            return;
        }
        muteBGM = true;
        if (objBGM != null)
        {
            // Only the live source changes here; a later PlayBGM reads the saved 0 back from
            // PlayerPrefs.
            objBGM.GetComponent<AudioSource>().volume = 0;
        }
        PlayerPrefs.SetFloat("BGMVolume", 0);
    }
    /// <summary>
    /// 静音音效
    /// </summary>
    public void MuteEffect()
    {
        if (muteEffect)
        {
            return;
        }
        muteEffect = true;
        // Idle slots are zeroed too, and each new play applies the saved 0 itself.
        for (int i = 0; i < listEffectPool.Count; i++)
        {
            listEffectPool[i].audio.volume = 0;
        }
        PlayerPrefs.SetFloat("EffectVolume", 0);
    }

    public void MuteVoice()
    {
        if (muteVoice)
        {
            return;
        }
        muteVoice = true;
        for (int i = 0; i < listVoicePool.Count; i++)
        {
            listVoicePool[i].audio.volume = 0;
        }
        PlayerPrefs.SetFloat("VoiceVolume", 0);
    }
    /// <summary>
    /// 背景音乐恢复
    /// </summary>
    public void RecoverBGM()
    {
        // Unlike the mute methods there is no early return, so calling this while unmuted just
        // rewrites the default volume.
        muteBGM = false;
        if (objBGM != null)
        {
            objBGM.GetComponent<AudioSource>().volume = defaultBGMVolume;
        }
        PlayerPrefs.SetFloat("BGMVolume", defaultBGMVolume);
    }
    /// <summary>
    /// 音量恢复
    /// </summary>
    public void RecoverEffect()
    {
        muteEffect = false;
        for (int i = 0; i < listEffectPool.Count; i++)
        {
            listEffectPool[i].audio.volume = defaultEffectVolume;
        }
        PlayerPrefs.SetFloat("EffectVolume", defaultEffectVolume);
    }

    public void RecoverVoice()
    {
        muteVoice = false;
        for (int i = 0; i < listVoicePool.Count; i++)
        {
            listVoicePool[i].audio.volume = defaultVoiceVolume;
        }
        PlayerPrefs.SetFloat("VoiceVolume", defaultVoiceVolume);
    }

    /// <summary>
    /// 播放器背景音乐
    /// </summary>
    /// <param name="bgmName">背景音乐clip资源名字</param>
    public AudioSource PlayBGM(string bgmName)
    {
        AudioClip clip = null;
        //从音频资源包里取出相应的资源
        if (dicAudio.TryGetValue(bgmName, out clip))
        {
            // One BGM object is created lazily and reused, so starting a new track replaces the
            // one that is playing.
            if (objBGM == null)
            {
                objBGM = new GameObject();
                objBGM.AddComponent<AudioSource>();
            }
            objBGM.name = bgmName;
            AudioSource audioSource = objBGM.GetComponent<AudioSource>();
            audioSource.clip = clip;
            audioSource.loop = true;
            audioSource.playOnAwake = false;
            // Reads the saved volume, so a muted BGM starts at 0.
            audioSource.volume = PlayerPrefs.GetFloat("BGMVolume");
            audioSource.Play();
            DontDestroyOnLoad(objBGM);
            Debug.Log(clip.name);
            return audioSource;
        }
        else
        {
            // On a cache miss the clip is loaded from Audio/BGM, stored, and the method calls
            // itself once, which then takes the cached branch. The cache key is the bare name
            // shared with effects and voices, so a name already cached from another folder skips
            // this load.
            clip = Resources.Load<AudioClip>("Audio/BGM/" + bgmName);
            if (clip != null)
            {
                dicAudio.Add(bgmName, clip);
                return PlayBGM(bgmName);
            }
            Debug.Log("找不到音频文件" + bgmName);
            // Returns null when no clip exists; a failed name is not cached, so the load is tried
            // again on every call.
            return null;
        }
    }
    /// <summary>
    /// 停止播放某音效
    /// </summary>
    public bool StopEffect(string effectName)
    {
        // Matches by object name, which is the clip name, and stops only the first active match;
        // a finished slot keeps its name but is skipped.
        for (int i = 0; i < listEffectPool.Count; i++)
        {
            if (listEffectPool[i].obj.activeSelf && listEffectPool[i].obj.name == effectName)
            {
                listEffectPool[i].audio.Stop();
                listEffectPool[i].obj.SetActive(false);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 停止播放一切音效
    /// </summary>
    public void StopAllEffectAndVoice()
    {
        // Every slot, looping or not, is stopped and freed; the BGM keeps playing.
        for (int i = 0; i < listEffectPool.Count; i++)
        {
            listEffectPool[i].audio.Stop();
            listEffectPool[i].obj.SetActive(false);
        }
        for (int i = 0; i < listVoicePool.Count; i++)
        {
            listVoicePool[i].audio.Stop();
            listVoicePool[i].obj.SetActive(false);
        }
    }

    /// <summary>
    /// 监测音效池中有没有空闲的游戏物体
    /// </summary>
    /// <param name="effectName">音效名字</param>
    /// <param name="loop">是否循环</param>
    public AudioSource PlayEffect(string effectName, bool loop = false)
    {
        // Null or empty names return null before any cache or Resources lookup.
        if (string.IsNullOrEmpty(effectName))
        {
            return null;
        }
        AudioClip clip = null;
        //从音频资源包里取出相应的资源
        if (dicAudio.TryGetValue(effectName, out clip))
        {
            //从池子里取出一个可用的音效
            bool isNew = false;
            Debug.Log(clip.name);
            // The first inactive slot is used; active slots, including looping ones, are never
            // taken over.
            for (int i = 0; i < listEffectPool.Count; i++)
            {
                if (listEffectPool[i].obj.activeSelf == false)
                {
                    listEffectPool[i].obj.SetActive(true);
                    // The object takes the clip's name, which StopEffect later matches.
                    listEffectPool[i].obj.name = clip.name;
                    listEffectPool[i].audio.clip = clip;
                    listEffectPool[i].audio.playOnAwake = false;
                    listEffectPool[i].audio.volume = PlayerPrefs.GetFloat("EffectVolume");
                    listEffectPool[i].audio.loop = loop;
                    listEffectPool[i].audio.Play();
                    //自动回池
                    if (!loop)
                    {
                        // Looping plays get no return timer, so their slot stays active until
                        // StopEffect or StopAllEffectAndVoice frees it.
                        StartCoroutine(InitEffectAudio(clip.length, listEffectPool[i]));
                    }
                    isNew = true;
                    return listEffectPool[i].audio;
                }
            }
            //没有可用的就创建新的
            if (!isNew)
            {
                // With no free slot the pool grows by one, so its size ends up as the largest
                // number of effects that played at once.
                AudioData effect = new AudioData();
                effect.obj = new GameObject(clip.name);
                effect.audio = effect.obj.AddComponent<AudioSource>();
                effect.audio.clip = clip;
                effect.audio.playOnAwake = false;
                effect.audio.loop = loop;
                effect.audio.volume = PlayerPrefs.GetFloat("EffectVolume");
                effect.audio.Play();
                listEffectPool.Add(effect);
                if (!loop)
                {
                    StartCoroutine(InitEffectAudio(clip.length, effect));
                }
                isNew = true;
                DontDestroyOnLoad(effect.obj);
                return effect.audio;
            }
        }
        else
        {
            //从资源包取出资源，放到字典里面
            clip = Resources.Load<AudioClip>("Audio/Effect/" + effectName);

            // Same lazy load as PlayBGM, but from Audio/Effect; the recursive call passes loop
            // through.
            if (clip != null)
            {
                dicAudio.Add(effectName, clip);
                return PlayEffect(effectName, loop);
            }
            Debug.Log("找不到音频文件" + effectName);
        }
        return null;
    }

    public AudioSource PlayVoice(string voiceName)
    {
        AudioClip clip = null;
        //从音频资源包里取出相应的资源
        if (dicAudio.TryGetValue(voiceName, out clip))
        {
            //从池子里取出一个可用的音效
            bool isNew = false;
            Debug.Log(clip.name);
            for (int i = 0; i < listVoicePool.Count; i++)
            {
                if (listVoicePool[i].obj.activeSelf == false)
                {
                    listVoicePool[i].obj.SetActive(true);
                    listVoicePool[i].obj.name = clip.name;
                    listVoicePool[i].audio.clip = clip;
                    listVoicePool[i].audio.playOnAwake = false;
                    listVoicePool[i].audio.volume = PlayerPrefs.GetFloat("VoiceVolume");
                    // Voices always play once, so every voice play gets a return timer.
                    listVoicePool[i].audio.loop = false;
                    listVoicePool[i].audio.Play();
                    //自动回池
                    StartCoroutine(InitEffectAudio(clip.length, listVoicePool[i]));
                    isNew = true;
                    return listVoicePool[i].audio;
                }
            }
            //没有可用的就创建新的
            if (!isNew)
            {
                AudioData effect = new AudioData();
                effect.obj = new GameObject(clip.name);
                effect.audio = effect.obj.AddComponent<AudioSource>();
                effect.audio.clip = clip;
                effect.audio.playOnAwake = false;
                effect.audio.loop = false;
                effect.audio.volume = PlayerPrefs.GetFloat("VoiceVolume");
                effect.audio.Play();
                listVoicePool.Add(effect);
                StartCoroutine(InitEffectAudio(clip.length, effect));
                isNew = true;
                DontDestroyOnLoad(effect.obj);
                return effect.audio;
            }
        }
        else
        {
            //从资源包取出资源，放到字典里面
            clip = Resources.Load<AudioClip>("Audio/Voice/" + voiceName);

            // Same lazy load, from Audio/Voice, into the shared cache.
            if (clip != null)
            {
                dicAudio.Add(voiceName, clip);
                return PlayVoice(voiceName);
            }
            Debug.Log("找不到音频文件" + voiceName);
        }
        return null;
    }

    /// <summary>
    /// 初始化音效播放（播放完后回池）
    /// </summary>
    /// <param name="seconds"></param>
    /// <param name="effectAudio"></param>
    /// <returns></returns>
    IEnumerator InitEffectAudio(float seconds, AudioData effectAudio)
    {
        int timer;
        // TryGetValue leaves timer at 0 for a source with no entry, so its first timer gets 1. For
        // example, a slot plays a 3 s clip (timer 1) and is stopped and replayed after 1 s (timer
        // 2). When timer 1 wakes, it sees 2 and leaves the slot alone; timer 2 frees it later.
        dicTimer.TryGetValue(effectAudio.audio, out timer);
        dicTimer[effectAudio.audio] = ++timer;
        // Waits the clip length in scaled time rather than for the source to actually stop.
        yield return new WaitForSeconds(seconds);
        // A slot stopped early and reused meanwhile keeps its new sound: only the latest timer
        // frees it, and never while it loops.
        if (dicTimer[effectAudio.audio] == timer && !effectAudio.audio.loop)
        {
            effectAudio.obj.SetActive(false);
        }
    }

    /// <summary>
    /// 音频结构体存储，用于循环播放音效
    /// </summary>
    public struct AudioData
    {
        /// <summary>
        /// AudioData is a struct, so list entries and coroutine arguments are copies; both fields
        /// are references, so every copy still points at the same object and source.
        /// </summary>
        public GameObject obj;
        public AudioSource audio;
    }
}
