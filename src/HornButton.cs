/*
 * Plays the horn while the button is held. Pointer down and up set playSound, and Update restarts
 * the clip whenever it ends during the press and stops it on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HornButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Button hornBtn;
    AudioSource hornSound;

    void OnEnable()
    {
        playSound = false;
        hornSound = GetComponent<AudioSource>();
    }

    bool playSound;
    public void OnPointerDown(PointerEventData eventData)
    {
        playSound = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        playSound = false;
    }

    void Update()
    {
        if (playSound)
        {
            if (!hornSound.isPlaying)
            {
                hornSound.Play();
            }
        }
        else
        {
            hornSound.Stop();
        }
    }
}
