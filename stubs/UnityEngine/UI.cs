// Stand-in for the Unity engine (UnityEngine): UI components (UnityEngine.UI), event system handler
// interfaces (UnityEngine.EventSystems), UnityAction (UnityEngine.Events), SceneManager
// (UnityEngine.SceneManagement) and a placeholder for UnityEngine.AI. Nothing is drawn and no pointer
// events are generated.

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors;
    }

    public class Button : Selectable { }

    public class GridLayoutGroup : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem = null) { }
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.AI
{
    // Placeholder so that `using UnityEngine.AI;` resolves; no navigation.
    public class NavMeshAgent : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    // The scene is replaced at the end of the frame (Host.LoadScene does it at once).
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
