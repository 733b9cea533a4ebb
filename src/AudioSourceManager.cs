/*
 * Keeps one persistent audio object that spawns a child GameObject with an AudioSource for each
 * sound it plays, loading the clip from Resources under audio/. Looping background tracks (type 0)
 * are kept in audioSourceList, so they can later be paused, resumed, re-volumed, queried or
 * deleted by clip name. One-shot effects are destroyed by a coroutine once their clip has played.
 * Three on/off flags gate playback; Start reads them from PlayerPrefs and the toggle methods write
 * them back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioSourceManager : MonoBehaviour
{

    /// <summary>
    /// Awake sets this and Instance fills it lazily; when a second manager wakes up, it replaces
    /// the earlier reference.
    /// </summary>
    public static AudioSourceManager _instance;
    private List<AudioSource> audioSourceList = new List<AudioSource>();
    public static AudioSourceManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<AudioSourceManager>();
            return _instance;
        }
    }

    public bool _music;
    public bool _audio;
    public bool _shock;

    private AudioSource audioSource;

    void Test()
    {
        PlayAudio("BGM", 1);
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Stored values are inverted, with 0 meaning on, so a key that was never saved (GetInt
        // returns 0) starts enabled; until Start runs, the flags keep their serialized values.
        _music = PlayerPrefs.GetInt("_music") == 0 ? true : false;
        _audio = PlayerPrefs.GetInt("_audio") == 0 ? true : false;
        _shock = PlayerPrefs.GetInt("_shock") == 0 ? true : false;
    }

    public void onMusicStateChange()
    {
        _music = !_music;
        PlayerPrefs.SetInt("_music", _music ? 0 : 1);
        // Turning music on calls Play on every listed track and turning it off pauses them, so
        // tracks resume from where they stopped.
        if (_music)
        {
            StopAudio(false);
        }
        else {
            StopAudio(true);
        }
    }
    public void onAudioStateChange()
    {
        _audio = !_audio;
        PlayerPrefs.SetInt("_audio", _audio ? 0 : 1);
    }
    public void onShockStateChange()
    {
        _shock = !_shock;
        PlayerPrefs.SetInt("_shock", _shock ? 0 : 1);
    }

    public void UpdateAudioVal()
    {
        foreach (var item in audioSourceList)
        {
            if (item)
            {
                // Only looping tracks are in the list, so effects keep their volume; an unset
                // BgmVal key reads as 0.
                item.volume = PlayerPrefs.GetFloat("BgmVal");
            }
        }
    }

    public void DeleteAudio(string audioName)
    {
        foreach (var item in audioSourceList)
        {
            if (item && item.clip.name == audioName)
            {
                Destroy(item.gameObject);
            }
        }
        // Destroy is deferred to the end of the frame, so the sources are still present here and
        // are matched again by clip name; entries that are already destroyed are pruned in the
        // same pass.
        audioSourceList.RemoveAll(item => !item || item.clip.name == audioName);
    }

    public void StopAudio(bool isStop)
    {
        foreach (var item in audioSourceList)
        {
            if (isStop && item)
            {
                item.Pause();
            }
            else if (item)
            {
                item.Play();
            }
        }
    }

    public bool AudioIsTrue(string audioName)
    {
        foreach (var item in audioSourceList)
        {
            if (item && item.clip.name == audioName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the first direct child with this name, such as one PlayAudio created, and plays its
    /// existing source again.
    /// </summary>
    public void PlayAudioActive(string audioName)
    {
        if ((transform.Find(audioName) != null))
        {

            transform.Find(audioName).GetComponent<AudioSource>().Play();
        }
    }
    /// <summary>
    /// 播放音频
    /// audioType 0:背景 1:音效
    /// </summary>
    public void PlayAudio(string name, int type = 1, bool DontDestroy = false)
    {

        // && binds tighter than ||, so type 1 is dropped when effects are off and type 0 when
        // music is off; any other type is never dropped and takes the one-shot branch below.
        if (type == 1 && !_audio || type == 0 && !_music)
        {
            print("不播放");
            return;
        }
        GameObject pg = new GameObject();
        if (DontDestroy)
        {
            DontDestroyOnLoad(pg);
        }
        pg.transform.SetParent(transform);
        pg.name = name;
        // audioSource is shared and holds only the most recently created source.
        audioSource = pg.AddComponent<AudioSource>();
        AudioClip a = Resources.Load<AudioClip>("audio/" + name);
        audioSource.clip = a;

        if (type == 0)
        {
            audioSource.loop = true;
            if (name == "BGM")
            {
                audioSource.volume = 0.5f;
            }
            audioSourceList.Add(audioSource);
            audioSource.Play();

        }
        else
        {
            audioSource.Play();
            // Effects are not listed, so StopAudio, DeleteAudio and AudioIsTrue never see them;
            // the coroutine removes them instead.
            StartCoroutine(RemoAudio(pg, audioSource));
        }
    }


    IEnumerator RemoAudio(GameObject obj, AudioSource audioClip)
    {
        if (audioClip && obj)
        {
            // Waits the clip length plus 0.3 s of scaled time, e.g. a 1.2 s clip is removed after
            // 1.5 s; if either argument is already gone, nothing is destroyed.
            yield return new WaitForSeconds(audioClip.clip.length + 0.3f);
            Destroy(obj);
        }
    }

    IEnumerator LoadMusic(string filepath, int type, GameObject obj)
    {
        yield return new WaitForSeconds(1f);
    }

}
