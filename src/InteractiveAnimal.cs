/*
 * A tappable animal that plays its own sound and animation when clicked, and plays its name in one
 * of four languages when a language button calls it. It uses two audio sources: animalAudioSource
 * for the animal sound and languageBtnAudioSource for spoken names. If a name starts while the
 * animal sound is playing, the animal source fades to silence. It fades back after the name clip's
 * length, through StartSound. The routine field holds the running volume fade, so a new fade or a
 * click can stop it first.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider))]
public class InteractiveAnimal : MonoBehaviour, IPointerClickHandler
{
    public AudioClip ENSound;
    public AudioClip FRSound;
    public AudioClip ARSound;
    public AudioClip DESound;
    public AudioClip animalSound;
    private Animation animalAnim;
    public AudioSource languageBtnAudioSource;
    public AudioSource animalAudioSource;

    public int tier;

    private Camera cam;

    void Awake()
    {
        animalAnim = GetComponent<Animation>();
    }

    public void PlayEnglishName()
    {	
        PlayAudioClip(ENSound);
    }

    public void PlayGermanName()
    {	
		PlayAudioClip(DESound);
    }

    public void PlayArabicName()
    {	
		PlayAudioClip(ARSound);
    }

    public void PlayFrenchName()
    {	
		PlayAudioClip(FRSound);
	}

	void PlayAudioClip(AudioClip ac) 
	{
		if (animalAudioSource.isPlaying)
        {		    
            // Example: a 1.5-second name clip fades the animal sound out now and schedules the
            // fade back 1.5 seconds later. Any earlier pending restore is cancelled, so only the
            // latest clip's end counts.
            SetMusicVolumeLevel(0);
            CancelInvoke("StartSound");
            Invoke("StartSound", ac.length);
		}

		languageBtnAudioSource.Stop();
        languageBtnAudioSource.clip = ac;
        languageBtnAudioSource.Play();
	}

    void StartSound()
    {
        SetMusicVolumeLevel(1f);
    }


    void Click()
    {
        // Click animal sound effect
        if (animalSound != null)
        {
            languageBtnAudioSource.Stop();
            // A non-null routine means a fade is running, and it is stopped. Resetting to full volume,
            // even after a fade to zero has finished, lets the animal sound play at once, and the
            // pending restore is dropped.
            if (routine != null)
            {
                StopCoroutine(routine);
            }
            animalAudioSource.volume = 1;
            CancelInvoke("StartSound");
            animalAudioSource.clip = animalSound;
            animalAudioSource.Play();
        }

        if (animalAnim != null)
        {
            // Calling Stop and Rewind before Play restarts the clip from its first frame, even
            // when it is part-way through.
            animalAnim.Stop();
            animalAnim.Rewind();
            animalAnim.Play();

        }
    }

    public void SetMusicVolumeLevel(float volume)
    {
        if (routine != null)
        {
            StopCoroutine(routine);
        }

        routine = SetVolumeLevelCoroutine(volume);
        StartCoroutine(routine);
    }

    IEnumerator routine;
    IEnumerator SetVolumeLevelCoroutine(float volume)
    {
        var timer = 1f;
        var startTime = Time.time;
        // Over one second, each frame eases the volume toward the target by the elapsed fraction.
        // The loop can end short of the target, so the assignment after it sets the exact value.
        while (Time.time < startTime + timer)
        {           
            animalAudioSource.volume = Mathfx.Sinerp(animalAudioSource.volume, volume, (Time.time - startTime) / timer);
            yield return null;
        }
        animalAudioSource.volume = volume;
        routine = null;
    }  
    
    void StopAnimalActions()
    {
        animalAnim.Stop();
        animalAnim.Rewind();
        animalAnim.Play();
        animalAnim.Sample();
        animalAnim.Stop();

        animalAudioSource.Stop();
        languageBtnAudioSource.Stop();
    }

    #region Work with touch

    public void OnPointerClick(PointerEventData eventData)
    {
        Click();
    }
    #endregion
}
