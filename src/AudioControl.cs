using UnityEngine;

/// <summary>
/// Plays the game's sounds by name: "bg" as the looping music, the others as effects, and nothing
/// while sound is off.
/// </summary>
public class AudioControl : MonoBehaviour
{
    public static AudioControl Instance;
    /// <summary>
    /// Static, so the setting survives scene loads.
    /// </summary>
    public static bool enableSound = true;
    public AudioSource music;
    public AudioSource effect;
    public AudioClip[] clips;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        OpenSound("bg");
    }

    public void OpenSound(string name)
    {
        if (!enableSound)
        {
            return;
        }
        foreach (AudioClip clip in clips)
        {
            if (clip.name == name)
            {
                if (name == "bg")
                {
                    music.clip = clip;
                    music.loop = true;
                    music.Play();
                }
                else
                {
                    effect.PlayOneShot(clip);
                }
            }
        }
    }

    public void Stop()
    {
        music.Stop();
        effect.Stop();
    }
}
