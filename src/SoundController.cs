using UnityEngine;

/// <summary>
/// The gameplay sounds: the background music, which pausing and the level's end stop, and the
/// one-shot effects.
/// </summary>
public class SoundController : MonoBehaviour
{
    public AudioSource backgroundMusic;
    public AudioSource effects;
    public AudioClip blastClip, levelFailClip, levelCompleteClip, transformationClip;

    void Start()
    {
        backgroundMusic.Play();
    }

    public void onBlast()
    {
        effects.PlayOneShot(blastClip);
    }

    public void ResumeSound()
    {
        backgroundMusic.Play();
    }

    public void StopSound()
    {
        backgroundMusic.Stop();
    }

    public void LevelFailSound()
    {
        effects.PlayOneShot(levelFailClip);
    }

    public void LevelCompleteSound()
    {
        effects.PlayOneShot(levelCompleteClip);
    }

    public void PlayTranformationSound()
    {
        effects.PlayOneShot(transformationClip);
    }
}
