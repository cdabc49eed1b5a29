/*
 * Keeps the most recently awakened instance in a static field, so other code can play the click
 * clip through this object's AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioClip clickSound;
    AudioSource audioSource;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayClickSound()
    {
        audioSource.clip = clickSound;
        audioSource.Play();
    }
}
