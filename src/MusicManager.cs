/*
 * Plays background music and sound effects through two AudioSources created under the main camera,
 * with on/off switches and volumes stored in PlayerPrefs. When a background track is replaced, the
 * outgoing clip is kept in a history list so stopping the current track can resume the last one.
 * Fades are driven by a GameRunner that keeps calling the current step function (fade out, switch,
 * fade in) until that step is null. Each step scales the saved volume by a 0 to 1 multiplier.
 * Clips are loaded from Resources once and cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : BaseSingle<MusicManager>
{
    /// <summary>背景音路径</summary>
    public const string BGMPath = "Music/BGM/";

    /// <summary>音效路径</summary>
    public const string SFXPath = "Music/SFX/";

    private AudioSource BGMAudio;
    /// <summary>
    /// Also the template that GetSoundEffect and PlaySoundEffect clone, so clones copy its
    /// settings, parent and active state.
    /// </summary>
    private AudioSource SoundEffectAudio;

    /// <summary>
    /// Dispatched with null whenever SoundEffectVolume is set, so listeners must read the new value
    /// themselves.
    /// </summary>
    public static EventDispatcher<EventData> OnSoundEffectVolumeChange = new EventDispatcher<EventData>();

    /// <summary>
    /// 存储音效资源
    /// </summary>
    private Hashtable sounds = new Hashtable();
    /// <summary>
    /// 存储背景音乐临时列表
    /// </summary>
    List<AudioClip> bufferList;

    #region 背景音渐变
    /// <summary>
    /// Fade multiplier from 0 to 1; the audible volume is BGMVolume times this value. BGMFadeFun is
    /// the step run on each runner tick. BGMFadeData carries the next clip, its loop flag and the
    /// callback that becomes the step when a fade ends.
    /// </summary>
    float BGMVolumeCtrlValue = 1f;
    GameRunner BGMFadeRunner;
    EventData BGMFadeData;
    System.Action BGMFadeFun;

    #endregion

    /// <summary>
    /// 初始化相关数据
    /// </summary>
    public MusicManager()
    {
        // First-launch defaults: both channels on and both volumes at 0.4.
        if (!PlayerPrefs.HasKey("IsPlayBGM"))
        {
            PlayerPrefs.SetInt("IsPlayBGM", 1);
        }

        if (!PlayerPrefs.HasKey("IsPlaySoundEffect"))
        {
            PlayerPrefs.SetInt("IsPlaySoundEffect", 1);
        }

        if (!PlayerPrefs.HasKey("BGMVolume"))
        {
            PlayerPrefs.SetFloat("BGMVolume", 0.4f);
        }

        if (!PlayerPrefs.HasKey("SoundEffectVolume"))
        {
            PlayerPrefs.SetFloat("SoundEffectVolume", 0.4f);
        }

        // Needs Camera.main at construction time; both sources are parented to it.
        BGMAudio = new GameObject().AddComponent<AudioSource>();
        BGMAudio.name = "BGMAudio";
        BGMAudio.transform.SetParent(Camera.main.transform);
        BGMAudio.transform.position = Vector3.zero;
        BGMAudio.loop = true;
        // A disabled channel is handled by deactivating its GameObject rather than by muting it.
        BGMAudio.gameObject.SetActive(this.IsPlayBGM);
        BGMAudio.volume = this.BGMVolume;


        SoundEffectAudio = new GameObject().AddComponent<AudioSource>();
        SoundEffectAudio.name = "SoundEffectAudio";
        SoundEffectAudio.transform.SetParent(Camera.main.transform);
        SoundEffectAudio.transform.position = Vector3.zero;
        SoundEffectAudio.loop = false;
        SoundEffectAudio.gameObject.SetActive(this.IsPlaySoundEffect);
        SoundEffectAudio.volume = this.SoundEffectVolume;

        bufferList = new List<AudioClip>();

        // The runner is created idle; PlayFadeBacksound and StopFadeBacksound start it.
        BGMFadeRunner = new GameRunner(BGMFadeRunnerHandle, 0f, 0f);
        BGMFadeData = new EventData();
    }

    /// <summary>
    /// 是否播放背景音
    /// </summary>
    public bool IsPlayBGM
    {
        get
        {
            return PlayerPrefs.GetInt("IsPlayBGM") == 1;
        }

        // Acts only on an actual change. The BGM object is toggled with the flag, but Play is not
        // called here.
        set
        {
            if (value != IsPlayBGM)
            {
                if (value)
                {
                    PlayerPrefs.SetInt("IsPlayBGM", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("IsPlayBGM", 0);
                }
                BGMAudio.gameObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// 背景音量
    /// </summary>
    public float BGMVolume
    {
        get
        {
            return PlayerPrefs.GetFloat("BGMVolume");
        }
        // Sets the source volume directly, without the fade multiplier.
        set
        {
            PlayerPrefs.SetFloat("BGMVolume", value);
            BGMAudio.volume = value;
        }
    }

    /// <summary>
    /// 是否播放音效
    /// </summary>
    public bool IsPlaySoundEffect
    {
        get
        {
            return PlayerPrefs.GetInt("IsPlaySoundEffect") == 1;
        }

        set
        {
            if (value != this.IsPlaySoundEffect)
            {
                if (value)
                {
                    PlayerPrefs.SetInt("IsPlaySoundEffect", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("IsPlaySoundEffect", 0);
                }
                SoundEffectAudio.gameObject.SetActive(value);
            }

        }
    }

    /// <summary>
    /// 音效音量
    /// </summary>
    public float SoundEffectVolume
    {
        get
        {
            return PlayerPrefs.GetFloat("SoundEffectVolume");
        }
        set
        {
            PlayerPrefs.SetFloat("SoundEffectVolume", value);
            SoundEffectAudio.volume = value;
            MusicManager.OnSoundEffectVolumeChange.Dispatcher(null);
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayBacksound(string path, bool isLoop = true)
    {
        // A path that contains the current clip's name counts as the same track, so the call
        // returns without restarting it. With clip "Shop" playing, PlayBacksound("Shop") does
        // nothing.
        if (BGMAudio.clip != null && path.IndexOf(BGMAudio.clip.name) > -1)
        {
            return;
        }
        path = BGMPath + path;
        AudioClip clip = LoadAudioClip(path);
        if (clip == null)
            return;
        // The outgoing clip is pushed onto bufferList for StopBacksound(path) to resume later, and
        // the incoming clip is removed from that list.
        if (BGMAudio.clip != null)
        {
            bufferList.Add(BGMAudio.clip);
        }
        bufferList.Remove(clip);
        BGMAudio.clip = clip;
        BGMAudio.loop = isLoop;
        // With the BGM switch off, the clip is assigned but not played.
        if (IsPlayBGM)
        {
            BGMAudio.Play();
        }
    }

    /// <summary>
    /// 渐变播放背景音乐
    /// </summary>
    public void PlayFadeBacksound(string path, bool isLoop = true)
    {
        if (BGMAudio.clip != null && path.IndexOf(BGMAudio.clip.name) > -1)
        {
            return;
        }
        path = BGMPath + path;
        AudioClip clip = LoadAudioClip(path);
        if (clip == null)
            return;
        // With a track already playing, that track fades out from full over about one second.
        // SwitchBacksound, stored as the fade-out callback, then swaps in the new clip.
        if (BGMAudio.clip != null)
        {
            BGMVolumeCtrlValue = 1;
            BGMFadeFun = FadeOutBacksound;

            BGMFadeData.SetParameter("clip", clip);
            BGMFadeData.SetParameter("isLoop", isLoop);
            BGMFadeData.SetParameter("fadeOutBGMCallback", new System.Action(SwitchBacksound));
        }
        else
        {
            // With no current track, the new clip starts at a zero multiplier and fades straight
            // in. The null fade-in callback ends the fade once it completes.
            BGMVolumeCtrlValue = 0;
            BGMAudio.clip = clip;
            BGMAudio.loop = isLoop;
            if (IsPlayBGM)
            {
                BGMAudio.Play();
            }

            BGMFadeFun = FadeInBacksound;
            BGMFadeData.SetParameter("fadeInBGMCallback", null);
        }

        BGMFadeRunner.Start();
    }


    /// <summary>
    /// Runs on the tick after the fade-out reaches zero. BGMFadeFun is cleared first so that, if no
    /// clip was stored, the next tick stops the runner. Otherwise it swaps clips with the same
    /// bufferList handling as PlayBacksound and starts the fade-in.
    /// </summary>
    void SwitchBacksound()
    {
        BGMFadeFun = null;

        AudioClip clip;
        if (!BGMFadeData.TryGetParameter("clip", out clip))
        {
            return;
        }
        bool isLoop = true;
        BGMFadeData.TryGetParameter("isLoop", out isLoop);
        if (BGMAudio.clip != null)
        {
            bufferList.Add(BGMAudio.clip);
        }
        bufferList.Remove(clip);
        BGMAudio.clip = clip;
        BGMAudio.loop = isLoop;
        if (IsPlayBGM)
        {
            BGMAudio.Play();
        }

        BGMFadeFun = FadeInBacksound;
        BGMFadeData.SetParameter("fadeInBGMCallback", null);
    }

    /// <summary>
    /// Lowers the multiplier by unscaled frame time, so a fade from 1 to 0 takes about one second
    /// and still runs while Time.timeScale is 0. On reaching 0, the step is replaced by the stored
    /// fade-out callback, which runs on the next tick.
    /// </summary>
    void FadeOutBacksound()
    {
        BGMVolumeCtrlValue -= Time.unscaledDeltaTime;
        if (BGMVolumeCtrlValue <= 0)
        {
            BGMFadeData.TryGetParameter("fadeOutBGMCallback", out BGMFadeFun);
            BGMVolumeCtrlValue = 0;
        }
        BGMAudio.volume = BGMVolume * BGMVolumeCtrlValue;
    }

    /// <summary>
    /// Raises the multiplier at half that rate, so a fade from 0 to 1 takes about two seconds; at
    /// 60 fps each step adds about 0.0083. At 1 the step becomes the fade-in callback, which is
    /// null here, so the runner stops on the next tick.
    /// </summary>
    void FadeInBacksound()
    {
        BGMVolumeCtrlValue += Time.unscaledDeltaTime * 0.5f;
        if (BGMVolumeCtrlValue >= 1)
        {
            BGMFadeData.TryGetParameter("fadeInBGMCallback", out BGMFadeFun);
            BGMVolumeCtrlValue = 1;
        }
        BGMAudio.volume = BGMVolume * BGMVolumeCtrlValue;
    }

    /// <summary>
    /// Stops the runner as soon as no step is set; otherwise it runs the current step.
    /// </summary>
    void BGMFadeRunnerHandle(float t)
    {
        if (BGMFadeFun == null)
        {
            BGMFadeRunner.Stop();
            return;
        }
        BGMFadeFun();
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopBacksound(string path)
    {
        // Stopping a track that is not current only removes it from the history. Stopping the
        // current one plays the most recent buffered clip instead, or stops and clears the source
        // when the history is empty.
        path = BGMPath + path;
        AudioClip clip = LoadAudioClip(path);
        if (clip == null)
            return;
        bufferList.Remove(clip);

        if (BGMAudio.clip == clip)
        {
            if (bufferList.Count > 0)
            {
                clip = bufferList[bufferList.Count - 1];
                bufferList.Remove(clip);
                BGMAudio.clip = clip;
                BGMAudio.Play();
            }
            else
            {
                BGMAudio.Stop();
                BGMAudio.clip = null;
            }
        }
    }

    /// <summary>
    /// 停止所有背景音
    /// </summary>
    public void StopBacksound()
    {
        if (BGMAudio.clip != null)
        {
            BGMAudio.Stop();
            BGMAudio.clip = null;
        }
        // Also clears the history, so nothing can be resumed afterwards.
        bufferList.Clear();
    }

    /// <summary>
    /// 渐变停止所有背景音
    /// </summary>
    public void StopFadeBacksound()
    {
        // Fades the current track out over about one second, then StopFadeBacksoundEnd stops
        // everything.
        BGMVolumeCtrlValue = 1;
        BGMFadeFun = FadeOutBacksound;

        BGMFadeData.SetParameter("fadeOutBGMCallback", new System.Action(StopFadeBacksoundEnd));
        BGMFadeRunner.Start();
    }

    /// <summary>
    /// Resets the multiplier and restores the source to the saved volume, so the next track does
    /// not start silent.
    /// </summary>
    private void StopFadeBacksoundEnd()
    {
        BGMFadeFun = null;
        StopBacksound();
        BGMVolumeCtrlValue = 1;
        BGMAudio.volume = BGMVolume;
    }

    /// <summary>
    /// 获取音效组件
    /// </summary>
    public AudioSource GetSoundEffect(string path)
    {
        // Returns a clone that is set active but not played, even when sound effects are switched
        // off. Nothing here destroys it.
        path = SFXPath + path;
        AudioClip clip = LoadAudioClip(path);
        if (clip == null)
            return null;

        AudioSource audio = GameObject.Instantiate<AudioSource>(SoundEffectAudio, SoundEffectAudio.transform.parent);
        audio.clip = clip;
        audio.volume = SoundEffectVolume;
        audio.gameObject.SetActive(true);

        return audio;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public AudioSource PlaySoundEffect(string path, float time = 0, bool isLoop = false)
    {
        // Returns null when effects are off or the clip could not be loaded.
        if (!IsPlaySoundEffect) return null;
        path = SFXPath + path;
        AudioClip clip = LoadAudioClip(path);
        if (clip == null)
            return null;

        AudioSource audio = GameObject.Instantiate<AudioSource>(SoundEffectAudio, SoundEffectAudio.transform.parent);
        audio.clip = clip;
        audio.loop = isLoop;
        audio.volume = SoundEffectVolume;
        audio.Play();

        // A nonzero time destroys the clone that many seconds after it starts, e.g. 2 removes it
        // after two seconds. With the default 0 the clone is kept, and the caller must destroy it.
        if (time != 0)
        {
            GameObject.Destroy(audio.gameObject, time);
        }

        return audio;
    }

    public void PlaySoundEffect(string path, Vector3 position)
    {
        if (!IsPlaySoundEffect) return;
        path = SFXPath + path;
        AudioClip clip = LoadAudioClip(path);
        if (clip == null)
            return;
        // Unity plays the clip through its own temporary source at the given world position, so no
        // clone is involved.
        AudioSource.PlayClipAtPoint(clip, position, SoundEffectVolume);
    }

    public void PlayOneShotSoundEffect(string path)
    {
        if (!IsPlaySoundEffect) return;
        path = SFXPath + path;
        AudioClip clip = LoadAudioClip(path);
        if (clip == null)
            return;
        // Uses the shared source, so overlapping one-shots mix on it and follow its volume.
        SoundEffectAudio.PlayOneShot(clip);
    }

    /// <summary>
    /// Checks the cache first and loads from Resources on a miss. A failed load returns null and is
    /// not cached, so the load is retried on every later call.
    /// </summary>
    AudioClip LoadAudioClip(string path)
    {
        AudioClip clip = Get(path);
        if (clip == null)
        {
            clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
            Add(path, clip);
        }
        return clip;
    }

    /// <summary>
    /// 获取由Resources动态加载的资源
    /// </summary>
    /// <param name="key"></param>
    private AudioClip Get(string key)
    {
        // The Hashtable indexer returns null for a missing key, so an uncached path gives null
        // here.
        if (sounds[key] == null)
            return null;
        return sounds[key] as AudioClip;
    }

    /// <summary>
    /// 添加由Resources动态加载的资源
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void Add(string key, AudioClip value)
    {
        // Keeps the first clip stored for a key and ignores nulls, so Hashtable.Add never sees a
        // duplicate key.
        if (sounds[key] != null || value == null)
            return;

        sounds.Add(key, value);
    }
}
