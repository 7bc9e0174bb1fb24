// Stand-in for the game engine (not the engine itself): UI components, events, the event system and
// scene loading, keeping their state only (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current
        {
            get { foreach (EventSystem e in FindObjectsOfType<EventSystem>()) if (e.enabled) return e; return null; }
        }
    }

    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Type type;
        public Sprite sprite;
        public Color color = Color.white;
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A click: the listeners run while the button is active and interactable.
        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            // eventData is never read, so any call counts as a click. Unity's Button ignores
            // clicks from pointer buttons other than the left one.
            if (interactable && enabled && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }
}
