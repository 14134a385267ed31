/*
 * Plays SoundManager's shared button sound on each pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSound : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.PlayButtonSound();
    }
}
