// A stand-in for Unity's engine, not Unity: the UI, event system and scene members that the scripts call.
namespace UnityEngine.UI
{
    public class LayoutElement : Behaviour
    {
        public float preferredWidth, preferredHeight, flexibleWidth, flexibleHeight;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerDrag;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loaded at the start of the next frame.
        public static void LoadScene(string sceneName) => PlayerLoop.next = sceneName;
    }
}
