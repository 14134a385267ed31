/*
 * Syncs a Toggle with SoundManager's music: Start reads the state, ToggleMusic writes changes
 * back.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicToggle : MonoBehaviour {

	public void Start()
    {
        GetComponent<Toggle>().isOn = SoundManager.isPlaying;
    }

    // Toggles Music
    public void ToggleMusic(bool state)
    {
        SoundManager.ToggleMusic(state);    
    }
}
