/*
 * Plays background music and sound effects from audio configs looked up by id, reusing hidden
 * player objects from a pool. Awake publishes the singleton, and Init must run before any other
 * call because it creates the clip cache and the pool and reads the on/off switches from
 * PlayerPrefs. Music takes the single _musicAudioSource slot and is swapped with a fade. Sounds
 * stay in _soundAudioSources until AudioIns.WaitRecycle or StopSound returns them through
 * RecycleAudio. Clips are loaded once per config name and then kept.
 */
using UnityEngine;
using System.Collections;
using IxneLix.Common.Config;
using System.Collections.Generic;

public class AudioMgr : MonoBehaviour
{
    public const int BGMBegin = 10000;
    public static AudioMgr Instance { get; private set; }

    private const string sMusicEnabledKey = "MusicEnabledKey";
    private const string sSoundEnabledKey = "SoundEnabledKey";

    private bool _musicEnabled;
    private bool _soundEnabled;

    private Dictionary<string, AudioClip> _audioClipCaches;

    private AudioSourcePool _audioSourcePool;
    private AudioIns _musicAudioSource;
    private List<AudioIns> _soundAudioSources = new List<AudioIns>();
    private PBAudioConfigsMgr _audioConfigsMgr;
    private int _musicId = -1;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        _audioClipCaches = new Dictionary<string, AudioClip>();
        _audioSourcePool = new AudioSourcePool(transform);
        // A missing key reads as 1, so both switches start on.
        _musicEnabled = PlayerPrefs.GetInt(sMusicEnabledKey, 1) == 1;
        _soundEnabled = PlayerPrefs.GetInt(sSoundEnabledKey, 1) == 1;
        _audioConfigsMgr = SingletonBase<PBAudioConfigsMgr>.GetInstance();
    }

    #region 音频管理接口
    /// <summary>
    /// 获取背景音乐音量开关
    /// </summary>
    public bool GetMusicEnabled()
    {
        return _musicEnabled;
    }

    public void RecycleAudio(AudioIns audioIns)
    {
        // Removing the player from the list before pooling it stops CheckSoundPlayed from treating
        // a finished sound as still playing.
        _soundAudioSources.Remove(audioIns);
        _audioSourcePool.Recycle (audioIns);
    }

    /// <summary>
    /// 设置背景音乐音量开关
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void SetMusicEnabled(bool enable)
    {
        // Returning when nothing changes skips the PlayerPrefs write and avoids restarting music
        // that is already playing.
        if (_musicEnabled == enable)
        {
            return;
        }
        _musicEnabled = enable;
        PlayerPrefs.SetInt(sMusicEnabledKey, enable ? 1 : 0);
        if (!enable)
        {
            StopMusic();
        }
        else
        {
            // Turning music back on replays the last id passed to PlayMusic; -1 means no id was
            // ever requested.
            if (_musicId >= 0)
            {
                PlayMusic(_musicId);
            }
        }
    }

    /// <summary>
    /// 获取音效音量开关
    /// </summary>

    public bool GetSoundEnabled()
    {
        return _soundEnabled;
    }

    /// <summary>
    /// 设置音效音量开关
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void SetSoundEnabled(bool enable)
    {
        if (_soundEnabled == enable)
        {
            return;
        }
        _soundEnabled = enable;
        PlayerPrefs.SetInt(sSoundEnabledKey, enable ? 1 : 0);
        if (!enable)
        {
            // Disabling returns every tracked sound to the pool and empties the list. Music is not
            // affected, and enabling again restarts nothing.
            for (int i = _soundAudioSources.Count - 1; i >= 0; i--)
            {
                _audioSourcePool.Recycle(_soundAudioSources[i]);
            }
            _soundAudioSources.Clear();
        }
    }

    bool IsLoopForever(AudioIns audioSource)
    {
        return audioSource.IsBGM;
    }

    void SetAudioConfig(AudioIns audioIns, AudioClip audioClip, PBAudioConfig audioConfig)
    {
        audioIns.clip = audioClip;
        // BGM players loop inside the AudioSource. Other players stay unlooped and repeat through
        // the loops counter in AudioIns instead.
        if (IsLoopForever(audioIns))
        {
            audioIns.loop = true;
        }
        else
        {
            audioIns.loop = false;
        }

        // Example: end 0, delay 0.2 and a 1.5 second clip give playTime 1.7; end 3 gives 3
        // whatever the clip length.
        audioIns.playTime = audioConfig.end > 0 ? audioConfig.end : (audioConfig.delay + audioIns.clip.length);
        audioIns.delayTime = audioConfig.delay;
        // A config loop of 0 becomes int.MaxValue, so the sound keeps repeating; a loop of 3 gives
        // three plays.
        audioIns.loops = audioConfig.loop == 0 ? int.MaxValue : (int)audioConfig.loop;
        // Volumes above 1 are capped at 1. A volume of zero or less leaves the player's current
        // volumeRatio unchanged.
        if (audioConfig.volume > 0)
        {
            audioIns.volumeRatio = audioConfig.volume > 1 ? 1 : audioConfig.volume;
        }
    }

    // Names the player after the config's clip (CheckSoundPlayed and StopSound find it by that
    // name), loads the clip once and keeps it, then applies the config and starts it.
    void PlayAudio(AudioIns audioSource, PBAudioConfig audioConfig)
    {
        audioSource.name = audioConfig.name;
        AudioClip audioClip;
        if (_audioClipCaches.TryGetValue(audioConfig.name, out audioClip))
        {
            SetAudioConfig(audioSource, audioClip, audioConfig);
            audioSource.PlayAudio();
            return;
        }
        IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.Load.GeneralResLoader>.GetInstance().LoadRes<AudioClip>(
            IxneLix.Common.Load.EResType.AssetType_Audio, audioConfig.name, (clip, arms) =>
        {
            if (clip == null)
            {
                Debug.LogError("No audio clip: " + audioConfig.name);
                return;
            }
            // The cache is keyed by config name, so later plays of the same name start without
            // loading.
            _audioClipCaches[audioConfig.name] = clip;
            SetAudioConfig(audioSource, clip, audioConfig);
            audioSource.PlayAudio();
        });
    }

    /// 播放背景音乐
    // The id is kept even while music is off, so switching music on plays it. The same music
    // already playing goes on; another one fades out first.
    public void PlayMusic(int id, float fadeTime = 0.5f)
    {
        _musicId = id;
        if (!_musicEnabled)
        {
            return;
        }
        PBAudioConfig audioConfig;
        if (!_audioConfigsMgr.TryGetValue(id, out audioConfig))
        {
            Debug.LogError(string.Format("No Find id:{0} In Audio Xml", id));
            return;
        }
        // A player that is fading out does not count as playing, so requesting the same music
        // during its fade starts it again.
        if (_musicAudioSource != null && _musicAudioSource.IsBGM && !_musicAudioSource.IsFadeOut && _musicAudioSource.name == audioConfig.name)
        {
            return;
        }
        // StopMusic fades or cuts off the old player while a fresh one comes from the pool.
        // EnableBGM runs before PlayAudio so that SetAudioConfig turns looping on and PlayAudio
        // skips the recycle countdown.
        StopMusic(fadeTime);
        _musicAudioSource = _audioSourcePool.Get();
        _musicAudioSource.EnableBGM();
        PlayAudio(_musicAudioSource, audioConfig);
    }

    /// 停止背景音乐
    public void StopMusic(float fadeTime = 0.5f)
    {
        // Only a playing source is stopped. With fadeTime above 0 a fade starts, but a player
        // already fading is cut off at once; a fadeTime of 0 or less also cuts it off.
        if (_musicAudioSource != null && _musicAudioSource.isPlaying)
        {
            if (fadeTime > 0)
            {
                if (!_musicAudioSource.IsFadeOut)
                {
                    _musicAudioSource.StartFadeOut(fadeTime, (AudioIns audioIns) =>
                    {
                        audioIns.Recycle();
                    });
                }
                else
                {
                    _musicAudioSource.Recycle();
                }
            }
            else
            {
                _musicAudioSource.Recycle();
            }
        }
    }

    /// 播放音效
    public void PlaySound(int id)
    {
        // Because this check comes first, an unknown id is logged even while sounds are switched
        // off.
        if (!_audioConfigsMgr.ContainsKey(id))
        {
            Debug.LogError(string.
                Format("No Find id:{0} In Audio Xml", id));
            return;
        }

        if (GetSoundEnabled() == false)
            return;
        
        PBAudioConfig audioConfig = _audioConfigsMgr.Get(id);
        
        //检查是否已经播放
        if(CheckSoundPlayed(audioConfig))
        {
            // Reached only when no tracked sound shares this clip name, so each name plays at most
            // once at a time.
            AudioIns audioSource = _audioSourcePool.Get();
            _soundAudioSources.Add(audioSource);
            PlayAudio(audioSource, audioConfig);
        }
    }

    private bool CheckSoundPlayed(PBAudioConfig audioConfig)
    {
        var oldAudioName = audioConfig.name;

        // True means the sound may start. A config with an empty name never plays.
        if (string.IsNullOrEmpty(oldAudioName))
            return false;

        foreach (var e in _soundAudioSources)
        {
            if (e.name == oldAudioName)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 按音效配置的id停止
    /// </summary>
    /// <param name="id">音效配置的id</param>
    public void StopSound(int id)
    {
        // The id is looked up again for each tracked player, and an unknown id matches nothing.
        // Only the first player with that name is stopped, and only if it is playing.
        var audioIns = _soundAudioSources.Find((a) =>
        {
            PBAudioConfig audioConfig;
            if (_audioConfigsMgr.TryGetValue(id, out audioConfig))
            {
                if (a.name == audioConfig.name)
                {
                    return true;
                }
            }
            return false;
        });
        if (audioIns != null && audioIns.isPlaying)
        {
            RecycleAudio(audioIns);
        }
    }

    /// 播放按钮点击音效
    public void PlayButtonSound()
    {
        PlaySound(41);
    }

    /// <summary>
    /// Keeps deactivated players on a stack. Get reactivates the last one pushed, or builds a new
    /// child GameObject carrying an AudioIns wired to its own AudioSource. Recycle resets a player
    /// before pushing it, and Clear destroys only the idle ones.
    /// </summary>
    class AudioSourcePool
    {
        private Transform _audioRoot;
        private Stack<AudioIns> _audioSourceCaches = new Stack<AudioIns>();

        public AudioSourcePool(Transform audioRoot)
        {
            _audioRoot = audioRoot;
        }

        public AudioIns Get()
        {
            AudioIns audioSource;
            if (_audioSourceCaches.Count > 0)
            {
                audioSource = _audioSourceCaches.Pop();
				audioSource.gameObject.SetActive(true);
            }
            else
            {
                var root = new GameObject ();
                root.transform.SetParent (_audioRoot);
                audioSource = root.AddComponent<AudioIns>();
                audioSource.SetAudioSource (root.AddComponent<AudioSource>());
            }

            return audioSource;
        }

        public void Recycle(AudioIns audioSource)
        {
            audioSource.Recycle();
            _audioSourceCaches.Push(audioSource);
        }

        public void Clear()
        {
            while (_audioSourceCaches.Count > 0)
            {
                Destroy(_audioSourceCaches.Pop().gameObject);
            }
        }
    }
    #endregion
}
