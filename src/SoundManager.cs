/*
 * Keeps one object with two audio sources: a looping background source started in Awake, which
 * bgPause and bgResume stop and restart, and an effect source playing click and collision clips as
 * one-shots, each loaded by path per call. The static constructor creates the object on first use
 * of the class.
 */
using UnityEngine;

/// <summary>
/// Plays the looping background music and the effect sounds; the object survives scene loads.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    AudioSource bgSource;
    AudioSource effectSource;

    static SoundManager()
    {
        var soundManagerGameObject = new GameObject("SoundManager");
        DontDestroyOnLoad(soundManagerGameObject);
        instance = soundManagerGameObject.AddComponent<SoundManager>();
    }

    void Awake()
    {
        // Added first, so GetComponent<AudioSource> on this object returns the music source.
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.clip = Resources.Load<AudioClip>("Sounds/bg");
        bgSource.loop = true;
        bgSource.Play();
        effectSource = gameObject.AddComponent<AudioSource>();
    }
    public void bgPause()
    {
        bgSource.Pause();
    }
    public void bgResume()
    {
        bgSource.UnPause();
    }
    public void playClick()
    {
        effectSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/click"));
    }
    public void playCollision()
    {
        effectSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/collision"));
    }
}
