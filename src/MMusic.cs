/*
 * Plays background music through the AudioSource on its own object, taking clips from a serialized
 * list keyed by MusicType. In Awake each instance registers itself under its game object name in
 * the static musics table, unless that name is already taken. It leaves the table in OnDestroy.
 * The table lets the static volume setter, Stop and StopAll reach every registered player. Volume
 * is saved in PlayerPrefs under "MusicVolume".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MMusic : MonoBehaviour
{
    /// <summary>
    /// A serializable pair so the inspector can edit the playlist, since Unity does not serialize
    /// dictionaries.
    /// </summary>
    [System.Serializable]
    public class SerializedKeyValuePair
    {
        public MusicType Type;
        public AudioClip Value;
        public SerializedKeyValuePair()
        {
            
        }

        public SerializedKeyValuePair(MusicType type, AudioClip value)
        {
            Type = type;
            Value = value;
        }
    }


    /// <summary>
    /// Keys are game object names and values the MMusic instances; only the first instance with a
    /// given name is registered.
    /// </summary>
    public static Hashtable musics;
    public static MMusic Instance
    {
        get
        {
            if (_instance==null)
            {
                _instance = FindObjectOfType<MMusic>();
            }

            return _instance;
        }
    }

    private static MMusic _instance;

    AudioSource _mainAudioSource;

    [SerializeField]
    List<SerializedKeyValuePair> playlist = new List<SerializedKeyValuePair>();

    private MusicType _currentClip;

    public MusicType CurrentClip
    {
        get
        {
            return _currentClip;
        }
    }

    private static float _volume = 1.0f;

    /// <summary>
    /// The getter rereads PlayerPrefs on every access, defaulting to 1. The setter saves the value
    /// and applies it at once to every registered player.
    /// </summary>
    public static float volume
    {
        get
        {
            _volume = PlayerPrefs.GetFloat("MusicVolume", 1);
            return _volume;
        }
        set
        {
            _volume = value;
            PlayerPrefs.SetFloat("MusicVolume", value);
            if (musics != null)
            {
                foreach (MMusic m in musics.Values)
                {
                    m.GetComponent<AudioSource>().volume = _volume;
                }
            }
        }
    }

    void Awake()
    {
        if (musics==null)
            musics = new Hashtable();
           
        // The starting volume comes from the saved setting rather than from the AudioSource's
        // inspector value.
        GetComponent<AudioSource>().volume = volume;

        if (!musics.ContainsKey(name))
            musics.Add(name, this);
    }

    // Use this for initialization
    void Start()
    {
        _mainAudioSource = GetComponent<AudioSource>();
    }

    public void Play()
    {
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// An unknown type logs an error and leaves the playing clip and CurrentClip unchanged.
    /// </summary>
    public void Play(MusicType type)
    {
        if (playlist.Find(x => x.Type == type) != null)
        {
            GetComponent<AudioSource>().clip = playlist.Find(x => x.Type == type).Value;
            Play();
            _currentClip = type;
        }
        else
        {
            Debug.LogError("[MMusic] Audioclip with this name doesnt exist");
        }
    }

    /// <summary>
    /// Unlike Play, an unknown type is ignored without a log. CurrentClip changes immediately,
    /// before the fade finishes.
    /// </summary>
    public void CrossFade(MusicType type)
    {
        SerializedKeyValuePair skvp = playlist.Find(x => x.Type == type);
        if (skvp != null)
        {
            _currentClip = type;
            StartCoroutine(CrossFadeCoroutine(skvp.Value, 1.0f));
        }
    }

    /// <summary>
    /// Fades out at crossfadeSpeed volume units per second until the volume is 0.1, swaps the clip,
    /// then fades back up to the saved volume. With speed 1.0 and a saved volume of 1, each half
    /// takes about 0.9 seconds.
    /// </summary>
    IEnumerator CrossFadeCoroutine(AudioClip clip, float crossfadeSpeed)
    {
        while (_mainAudioSource.volume > 0.1f)
        {
            _mainAudioSource.volume = Mathf.MoveTowards(_mainAudioSource.volume, 0, crossfadeSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        _mainAudioSource.Stop();
        _mainAudioSource.clip = clip;
        _mainAudioSource.Play();

        while (_mainAudioSource.volume < volume)
        {
            _mainAudioSource.volume = Mathf.MoveTowards(_mainAudioSource.volume, volume, crossfadeSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    /// <summary>
    /// Stops only the first registered player whose object name equals name.
    /// </summary>
    public static void Stop(string name)
    {
        foreach (MMusic mm in musics.Values)
        {
            if (mm.gameObject.name == name)
            {
                mm.GetComponent<AudioSource>().Stop();
                return;
            }
        }
    }

    public static void StopAll()
    {
        foreach (MMusic m in musics.Values)
        {
            m.GetComponent<AudioSource>().Stop();
        }
    }

    void OnDestroy()
    {
        // Removal uses the current name, which is the key used when the object was registered,
        // and only when this object holds that key.
        if (musics[name] == (object)this)
            musics.Remove(name);
    }
}
