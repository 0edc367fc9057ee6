/*
 * Wraps one Unity AudioSource as a reusable player. AudioMgr hands it a source through
 * SetAudioSource, fills playTime, delayTime, loops and volumeRatio, and then calls PlayAudio. A
 * non-BGM player counts down loops in WaitRecycle and returns itself through AudioMgr.RecycleAudio
 * when the count runs out. A BGM player relies on AudioSource looping and fades in when it starts.
 * A fade-out ends in Recycle, which clears the per-use fields and deactivates the object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class AudioIns : MonoBehaviour
{
    /// 音频播类型
    public bool IsBGM;
    public bool IsFadeOut;
    public int loops;
    public float playTime;
    public float delayTime;
    public float volumeRatio = 1;

    /// <summary>
    /// SetAudioSource must set this before any property or play method runs, since every one of
    /// them reads it.
    /// </summary>
    private AudioSource audioSource;

    public AudioClip clip
    {
        get
        {
            return audioSource.clip;
        }
        set
        {
            audioSource.clip = value;
        }
    }
    
    public bool loop
    {
        get
        {
            return audioSource.loop;
        }
        set
        {
            audioSource.loop = value;
        }
    }
    
    public bool mute
    {
        get
        {
            return audioSource.mute;
        }
        set
        {
            audioSource.mute = value;
        }
    }

    #region public function

    public bool isPlaying
    {
        get
        {
            return audioSource.isPlaying;
        }
    }

    public void SetAudioSource(AudioSource audioSource)
    {
        this.audioSource = audioSource;
    }

    public void EnableBGM()
    {
        IsBGM = true;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// playTime is counted from this call, so any delay falls inside it. Each repeat from
    /// WaitRecycle comes back through here and waits delayTime again.
    /// </summary>
    public void PlayAudio()
    {
        if (delayTime == 0)
        {
            Play ();
        }
        else
        {
            PlayDelay (delayTime);
        }

        if (!IsBGM)
        {
            StartCoroutine (WaitRecycle ());
        }
    }

    private IEnumerator WaitRecycle()
    {
        yield return new WaitForSeconds (playTime);
        // Example: with loops 2 the clip plays, loops drops to 1 and it replays, then loops drops
        // to 0 and the player is recycled.
        loops--;
        if (loops <= 0)
        {
            AudioMgr.Instance.RecycleAudio (this);
        }
        else
        {
            PlayAudio ();
        }
    }

    private void Play()
    {
        UpdateVolume (1);

        if (IsBGM)
        {
            // The fade coroutine's first step runs at once and sets volume 0, so BGM starts silent
            // and rises over half a second.
            StartFadeIn (0.5f);
        }
        audioSource.Play();
    }

    private void PlayDelay(float time)
    {
        StartCoroutine (DelayPlay (time));
    }

    private IEnumerator DelayPlay(float time)
    {
        yield return new WaitForSeconds (time);
        Play ();
    }

    public void Recycle()
    {
        IsBGM = false;
        IsFadeOut = false;
        loops = 0;
        playTime = 0;
        audioSource.Stop ();
        audioSource.clip = null;
        // Deactivating the object also stops its coroutines, so any pending delay or recycle wait
        // ends here.
        if (gameObject.activeSelf)
        {
            gameObject.SetActive (false);
        }
    }

    //音频渐入
    void StartFadeIn(float fadeOutTime)
    {
        StartCoroutine (FadePlayAudio (true, fadeOutTime));
    }

    //音频渐出
    /// <param name="fadeOutTime">淡入出时间.</param>
    public void StartFadeOut(float fadeOutTime, Action<AudioIns> onComplete)
    {
        if (!IsFadeOut)
        {
            IsFadeOut = true;
            //音量渐出
            StartCoroutine (FadePlayAudio (false, fadeOutTime, onComplete));
        }
    }

    IEnumerator FadePlayAudio(bool fadeIn, float fadeTime, Action<AudioIns> onComplete = null)
    {
        float allTime = fadeTime;
        float timer = 0;
        while (timer < allTime)
        {
            if (audioSource != null)
            {
                // Example: with fadeTime 0.5, timer 0.1 gives 0.2 when fading in and 0.8 when
                // fading out.
                float ratio = timer / allTime;
                if (!fadeIn)
                {
                    ratio = 1 - ratio;
                }
                ratio = ratio < 0 ? 0 : ratio;
                UpdateVolume (ratio);
            }

            yield return null;

            timer += Time.deltaTime;
        }
        yield return null;
        
        if (!fadeIn)
        {
            IsFadeOut = false;
            Recycle ();

            if (onComplete != null)
            {
                onComplete (this);
                onComplete = null;
            }
        }
    }

    //更新音量
    private void UpdateVolume(float volume)
    {
        audioSource.volume = volumeRatio * volume;
    }
    #endregion
}
