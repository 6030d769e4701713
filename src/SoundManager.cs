/*
 * Plays background music and sound effects through two AudioSource components that Start adds to
 * this object, one per Sound.E_TYPE. PlaySound loads a clip by name from Resources and routes it
 * to the BGM source, where the same track is never restarted, or to the effect source, where
 * non-looping clips play as one-shots. eCurPlayBgm records the current track; Update and StopBgm
 * reset it so the next request plays again. When a scene loads, the manager makes sure an
 * AudioListener exists and reapplies the volume options.
 */
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager>
{
    // Audio Source
    AudioSource[] audioSource = new AudioSource[(int)Sound.E_TYPE.NUM];
    // 현재 재생되고 있는 브금
    Sound.E_AUDIOCLIP_TYPE eCurPlayBgm = Sound.E_AUDIOCLIP_TYPE.NUM;

    /// <summary>
    /// Set only after every AudioSource has been created in Start; it is logged in PlaySound but
    /// not otherwise checked.
    /// </summary>
    bool fInit = false;
    public bool isLoaded;

    #region Instance Event

    void Start()
    {
        F1Logger.Logger.Log("[SoundManager::Start] start.");

        for (int i = 0; i < audioSource.Length; i++)
        {
            // Every source starts stopped and looping. PlaySound later overwrites loop for clips
            // it assigns, and PlayOneShot ignores both the assigned clip and loop.
            audioSource[i] = base.gameObject.AddComponent<AudioSource>();
            audioSource[i].playOnAwake = false;
            audioSource[i].loop = true;
            audioSource[i].Stop();
            audioSource[i].panLevel = 0f;
        }

        CheckAudioListener();
        fInit = true;

        F1Logger.Logger.Log("[SoundManager::Start] end.");
    }
    void OnApplicationQuit()
    {
        // After this the array is gone, so the getters below would throw if called again.
        audioSource = null;
    }

    #endregion

    #region Public Func

    public void Reset()
    {
        StopBgm();
    }

    void OnLevelWasLoaded()
    {
        CheckAudioListener();

        // 볼륨 체크.
        UserManager.UniqueInstance.optionManager.EffectuateOption(option.E_TYPE.BGM);
        // Both option types are passed to the option manager again after every scene load, for
        // background music and for effects.
        UserManager.UniqueInstance.optionManager.EffectuateOption(option.E_TYPE.EFFECT_SOUND);

        // 이펙트 사운드 종료.
        AudioSource source = GetEffectAudioSource();
        if (source != null)
        {
            source.Stop();
        }
    }

    // Audio Listner가 없으면 사운드가 나오지 않는다.
    // 그래서 Audio Listener를 체크하고 없으면 Add시켜준다.
    void CheckAudioListener()
    {
        // The listener search covers the whole scene. It prefers the main camera, falls back to
        // any camera, and does nothing if there is none.
        if (GameObject.FindObjectOfType(typeof(AudioListener)) == null)
        {
            Camera camera = Camera.main;
            
            if (camera == null)
            {
                camera = GameObject.FindObjectOfType(typeof(Camera)) as Camera;
            }


            if (camera != null)
            {
                camera.gameObject.AddComponent<AudioListener>();
            }
        }
    }

    void Update()
    {
        // Once the background track has finished or stopped, the current-track marker goes back to
        // NUM. Otherwise a later request for the same track would be treated as already playing
        // and skipped.
        AudioSource source = GetBgmAudioSource();
        if (source != null)
        {
            if (source.isPlaying == false)
            {
                eCurPlayBgm = Sound.E_AUDIOCLIP_TYPE.NUM;
            }
        }
    }

    AudioSource GetBgmAudioSource()
    {
        return audioSource[(int)Sound.E_TYPE.BGM];
    }

    AudioSource GetEffectAudioSource()
    {
        return audioSource[(int)Sound.E_TYPE.EFFECT_SOUND];
    }

    // Sound를 재생한다.
    public void PlaySound(Sound.E_TYPE _eType, Sound.E_AUDIOCLIP_TYPE _eClipType, bool _fLoop = false)
    {
        if (_eType == Sound.E_TYPE.BGM)
        {
            F1Logger.Logger.Log(string.Format("[SoundManager::PlaySound] fInit[{0}] _eType[{1}] _eClipType[{2}]", fInit, _eType, _eClipType));
        }

        // 재생할 이름은 Resources 폴더가 시작이다
        string strClipFolder = string.Format("sound/{0}", _eClipType);

        // The path is the enum name lowercased, so UI_Click loads "sound/ui_click". A missing clip
        // is logged and nothing plays.
        AudioClip _clip = Resources.Load(strClipFolder.ToLower()) as AudioClip;
        if (_clip == null)
        {
            F1Logger.Logger.LogError(string.Format("[SoundManager::PlaySound], No Aucio Clip, {0}", strClipFolder));
            return;
        }

        // Switching tracks stops the old one first; asking for the track that is already playing
        // changes nothing, not even its loop setting.
        if (_eType == Sound.E_TYPE.BGM)
        {
            // 타입이 다르면
            if (eCurPlayBgm != _eClipType)
            {
                eCurPlayBgm = _eClipType;

                AudioSource source = GetBgmAudioSource();
                if (source != null)
                {
                    // Play.
                    source.Stop();                
                    source.clip = _clip;
                    source.Play();
                    source.loop = _fLoop;                
                }
            }            
        }
        else
        {
            AudioSource source = GetEffectAudioSource();
            if (source != null)
            {
                // 연속해서 재생되었으면 multi play는 안됨.
                if (_fLoop)
                {
                    source.Stop();
                    source.clip = _clip;
                    source.Play();
                    source.loop = _fLoop;
                }
                else
                {
                    // PlayOneShot lets short effects overlap on the one source, while a looping
                    // effect replaces whatever clip the source held.
                    source.PlayOneShot(_clip);
                }
            }
        }
    }

    public void PlayEffect(Sound.E_AUDIOCLIP_TYPE _eClipType, bool _fLoop = false)
    {
        PlaySound(Sound.E_TYPE.EFFECT_SOUND, _eClipType, _fLoop);
    }

    // Sound를 재생한다.
    public void PlaySound(AudioClip _clip)
    {
        // This overload always goes to the effect source as a one-shot and ignores a null clip.
        if (_clip != null)
        {
            if (audioSource[(int)Sound.E_TYPE.EFFECT_SOUND] != null)
            {
                audioSource[(int)Sound.E_TYPE.EFFECT_SOUND].PlayOneShot(_clip);
            }
        }   
    }

    // Bgm 사운드 종료.    
    public void StopBgm()
    {
        F1Logger.Logger.Log(string.Format("[SoundManager::StopBgm] eCurPlayBgm[{0}]", eCurPlayBgm));

        // Resetting the marker lets the same track start again on the next PlaySound call.
        AudioSource source = GetBgmAudioSource();
        if (source != null)
        {
            source.Stop();
            eCurPlayBgm = Sound.E_AUDIOCLIP_TYPE.NUM;
        }        
    }

    // 이펙트 사운드 종료.    
    public void StopEffectSound()
    {
        AudioSource source = GetEffectAudioSource();
        if (source != null)
        {
            source.Stop();
        }
    }

    /// <summary>
    /// The volume is a percentage: for example, 75 becomes 0.75 on the AudioSource for that type.
    /// </summary>
    public void SetVolume(Sound.E_TYPE _eType, int _nVolume)
    {
        if (audioSource[(int)_eType]!= null)
        {
            audioSource[(int)_eType].volume = (float)_nVolume / 100;
        }
    }

    #endregion    
}
