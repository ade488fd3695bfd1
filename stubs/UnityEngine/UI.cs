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
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f
        };
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
    }

    public class Button : Selectable { }

    public class GridLayoutGroup : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
        public float alpha = 1f;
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
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    // The scene is replaced at the end of the frame (Host.LoadScene does it at once).
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static Scene GetActiveScene() => new(Engine.activeScene);
    }
}
