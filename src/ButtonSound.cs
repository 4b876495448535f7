/*
 * Plays hover and click sounds through the AudioManager singleton when the pointer enters or
 * clicks this object, each enabled by its own flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    [Header("Настройки звука")]
    [SerializeField] private bool playHoverSound = true;
    [SerializeField] private bool playClickSound = true;
    
    private Button button;
    
    void Start()
    {
        button = GetComponent<Button>();
        if (button == null)
        {
            Debug.LogWarning("ButtonSound: компонент Button не найден!");
        }
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!playHoverSound) return;
        // Disabled buttons stay silent; if no Button component was found, button is null and
        // sounds play regardless of interactability.
        if (button != null && !button.interactable) return;
        
        // With no AudioManager instance the sound is skipped without error.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlayButtonHover();
        }
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!playClickSound) return;
        if (button != null && !button.interactable) return;
        
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlayButtonClick();
        }
    }
}
