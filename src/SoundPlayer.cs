/*
 * Plays one-shot sound effects through the required AudioSource, scaled by MSound.volume. A sound
 * is chosen either as a clip or by an id looked up in a serialized list. The last SoundPlayer to
 * run Awake becomes Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;
    AudioSource _audioSource;
    

    [SerializeField]
    List<SoundKeyValuePair> _soundsCollection;

    void Awake()
    {
        Instance = this;
    }

	void Start ()
    {
        _audioSource = GetComponent<AudioSource>();
        _audioSource.playOnAwake = false;
	}

    void Update()
    {
        
    }

    public void Play(string id)
    {
        // Unknown ids and entries without a clip play nothing and log nothing.
        var skvp = _soundsCollection.Find(x => x.Id == id);
        if (skvp != null && skvp.Clip != null)
        {
            Play(skvp.Clip);
        }
    }

    public void Play(AudioClip clip)
    {
        _audioSource.PlayOneShot(clip, MSound.volume);
    }

    public void Play(AudioClip clip, float volume)
    {
        // volume scales the global effect volume, e.g. 0.5 with MSound.volume 0.8 plays at 0.4.
        _audioSource.PlayOneShot(clip, volume * MSound.volume);
    }

    public void PlayAtPoint(AudioClip clip, Vector3 point)
    {
        // PlayClipAtPoint plays through a temporary object at point, so the sound is placed in the
        // world rather than on this object.
        AudioSource.PlayClipAtPoint(clip, point, MSound.volume);
    }

    public void PlayAtPoint(AudioClip clip, float volume, Vector3 point)
    {
        AudioSource.PlayClipAtPoint(clip, point, volume * MSound.volume);
    }
}

[System.Serializable]
public class SoundKeyValuePair
{
    public string Id;
    public AudioClip Clip;
}
