using UnityEngine;

public class SoundManager : MonoBehaviour
{
    [SerializeField]
    private AudioSource music;

    [SerializeField]
    private AudioSource button;

    [SerializeField]
    private AudioSource levelComplete;

    private static SoundManager instance;

    private void Awake()
    {
        if (instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;
    }

    // Toggles background music
    public static void ToggleMusic(bool state)
    {
        instance.music.enabled = state;
    }

    // Checks if music is playing (will be used by the Toggle switch)
    public static bool isPlaying
    {
        get
        {
            return instance.music.enabled;
        }
    }

    // Plays the button sound
    public static void PlayButtonSound()
    {
        instance.button.Play();
    }

    public static void PlayLevelCompleteSound()
    {
        instance.levelComplete.Play();
    }
}
