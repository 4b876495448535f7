/*
 * Gives a UI button a hover look. On pointer enter the label turns hoverColor, slides right by
 * shiftAmount and a left marker line appears; on exit all three revert. Start records the label's
 * resting anchored position, and both handlers use it as their base.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class AAAButtonEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TextMeshProUGUI buttonText;
    public Image leftLine;
    public float shiftAmount = 8f;
    public Color hoverColor = Color.white;
    public Color normalColor = new Color(0.63f, 0.63f, 0.63f);

    private Vector3 originalPosition;

    void Start()
    {
        if (buttonText != null)
        {
            // Captured once; the enter offset is added to this base rather than to the current
            // position, so repeated enter events never accumulate drift.
            originalPosition = buttonText.rectTransform.anchoredPosition;
            buttonText.color = normalColor;
        }

        if (leftLine != null)
        {
            leftLine.gameObject.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (buttonText != null)
        {
            buttonText.color = hoverColor;
            buttonText.rectTransform.anchoredPosition = originalPosition + new Vector3(shiftAmount, 0, 0);
        }

        if (leftLine != null)
        {
            leftLine.gameObject.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (buttonText != null)
        {
            buttonText.color = normalColor;
            buttonText.rectTransform.anchoredPosition = originalPosition;
        }

        if (leftLine != null)
        {
            leftLine.gameObject.SetActive(false);
        }
    }
}
