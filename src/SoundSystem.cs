/*
 * Keeps one AudioSource across scenes and shares it through a static field for background music
 * and one-shot effects. The field is set in Start, so the static methods have no source to use
 * before then.
 */
using UnityEngine;

public class SoundSystem : MonoBehaviour
{
    static AudioSource  sAudio;
	
	void Awake()
	{
        // Keeps the object alive across the LoadLevel calls made by the buttons, so the audio
        // source survives scene changes.
        DontDestroyOnLoad(this);
	}
	
	void Start()
	{
        sAudio = audio;
	}

    public static void PlayBGM( AudioClip bgmAudio, bool bLoop = false )
	{
		sAudio.clip = bgmAudio;
		sAudio.loop = bLoop;
        sAudio.Play();
	}
    
    public static void StopBGM()
    {
        sAudio.Stop();
    }

    public static void PlaySFX(AudioClip sfxAudio)
    {
        sAudio.PlayOneShot(sfxAudio);
    }
}
