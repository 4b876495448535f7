/*
 * Plays the button hover and click clips as one-shots on a single AudioSource. Other scripts reach
 * it through Instance, which each Awake overwrites.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; }

    [Header("Звуки кнопок")]
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip buttonHoverClip;
    [SerializeField] private AudioClip buttonClickClip;

    void Awake()
    {
        Instance = this;
    }

    public void PlayButtonHover()
    {
        audioSource.PlayOneShot(buttonHoverClip);
    }

    public void PlayButtonClick()
    {
        audioSource.PlayOneShot(buttonClickClip);
    }
}
