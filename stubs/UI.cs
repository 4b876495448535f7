// Plain stand-in for Unity UI, its event system and TextMeshPro, so that the game's scripts run
// here. The example sends the pointer events itself.
namespace UnityEngine
{
    public class RectTransform { public Vector2 anchoredPosition; }
}

namespace UnityEngine.UI
{
    public class Image : Component { }
    public class Button : Component { public bool interactable = true; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Component
    {
        public Color color;
        public RectTransform rectTransform = new RectTransform();
    }
}
