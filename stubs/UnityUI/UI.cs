// Stand-in for Unity's UI packages (UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UI):
// UnityEvent with runtime and persistent (scene-wired) listeners, pointer-event interfaces and the
// event system, and the uGUI components as data holders: Button (click runs onClick), Toggle,
// Image (fill, colour), Text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners added in code, plus persistent calls (a target object, a method name, an argument) as a scene wires them.</summary>
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> runtime = new List<Delegate>();
        internal readonly List<(Object target, string method, object arg, bool hasArg)> persistent = new List<(Object, string, object, bool)>();

        /// <summary>A scene's wiring: calls target's public method by name, with or without an argument.</summary>
        public void AddPersistentListener(Object target, string method) => persistent.Add((target, method, null, false));
        public void AddPersistentListener(Object target, string method, object arg) => persistent.Add((target, method, arg, true));
        public void RemoveAllListeners() => runtime.Clear();

        internal UnityEventBase CopyFor(Func<object, object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in persistent) copy.persistent.Add(((Object)remap(p.target), p.method, p.arg is Object o ? remap(o) : p.arg, p.hasArg));
            return copy;
        }

        protected void InvokeAll(object[] args)
        {
            foreach (var p in persistent.ToList())
            {
                if (!Object.Alive(p.target)) continue;
                MethodInfo m = p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == p.method && x.GetParameters().Length == (p.hasArg ? 1 : args.Length));
                if (m == null) { Debug.LogError($"Missing method {p.method} on {p.target.name}"); continue; }
                PlayerLoop.Messages.InvokeMethod(p.target, m, p.hasArg ? new[] { Convert(p.arg, m.GetParameters()[0].ParameterType) } : args);
            }
            foreach (Delegate d in runtime.ToList())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }

        static object Convert(object arg, Type t) => arg == null || t.IsInstanceOfType(arg) ? arg : t.IsEnum ? Enum.ToObject(t, arg) : System.Convert.ChangeType(arg, t);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveListener(UnityAction call) => runtime.Remove(call);
        public void Invoke() => InvokeAll(new object[0]);
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void RemoveListener(UnityAction<T0> call) => runtime.Remove(call);
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => runtime.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => runtime.Remove(call);
        public void Invoke(T0 a, T1 b) => InvokeAll(new object[] { a, b });
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { public GameObject selectedObject { get; set; } }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public GameObject pointerPress { get; set; }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        /// <summary>
        /// The event system argument is ignored, so selectedObject is only this object's own
        /// property, while in Unity it reads and sets the event system's current selection.
        /// </summary>
        public PointerEventData(EventSystem es) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem current_;
        public static EventSystem current { get => Object.Alive(current_) ? current_ : current_ = Object.FindObjectOfType<EventSystem>(); set => current_ = value; }
        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>
        /// Only the property changes, whereas Unity also sends OnDeselect to the previous selection
        /// and OnSelect to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject go) => currentSelectedGameObject = go;
    }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [Serializable]
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();
        void Execute(EventTriggerType id, BaseEventData data) { foreach (Entry e in triggers.ToList()) if (e.eventID == id) e.callback.Invoke(data); }
        public virtual void OnPointerClick(PointerEventData d) => Execute(EventTriggerType.PointerClick, d);
        public virtual void OnPointerDown(PointerEventData d) => Execute(EventTriggerType.PointerDown, d);
        public virtual void OnPointerUp(PointerEventData d) => Execute(EventTriggerType.PointerUp, d);
        public virtual void OnPointerEnter(PointerEventData d) => Execute(EventTriggerType.PointerEnter, d);
        public virtual void OnPointerExit(PointerEventData d) => Execute(EventTriggerType.PointerExit, d);
    }

    /// <summary>What a click on a UI object does: the pointer-click handlers on it or its nearest parent that has one.</summary>
    public static class ExecuteEvents
    {
        public static bool Click(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.GetComponents<IPointerClickHandler>().Where(h => !(h is Behaviour b) || b.enabled).ToList();
                if (handlers.Count == 0) continue;
                var data = new PointerEventData(EventSystem.current) { pointerPress = t.gameObject };
                foreach (var h in handlers) h.OnPointerClick(data);
                return true;
            }
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public abstract class UIBehaviour : MonoBehaviour { }

    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public Type type { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        [SerializeField] float fill = 1f;
    }
    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public bool IsInteractable() => interactable && enabled;
    }

    /// <summary>A click runs onClick when the button is interactable and enabled.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
        bool IsActive() => gameObject.activeInHierarchy;
        public virtual void OnPointerClick(PointerEventData eventData) => Press();
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsInteractable() && gameObject.activeInHierarchy) isOn = !isOn; }
    }


}
