/*
 * Holds the sound clips and this object's AudioSource, which other scripts load with a clip and
 * play.
 */
using UnityEngine;

public class Sonidos : MonoBehaviour
{
    public AudioClip clip_choca;
    public AudioClip clip_meta;
    public AudioClip clip_newRecord;
    public AudioClip clip_return;
    public AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }
}
