// Engine stand-in (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events, UnityEngine.Sprites):
// the UI components, their events and the event system. Written for this project from the scripts' calls.
// Nothing is drawn: texts, pictures, colours, fades, toggles and scroll positions are kept as state.
// The player's side is on EventSystem: Click, Drag, PointerDown, PointerUp, PointerExit, SetText.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    /// <summary>Persistent calls (added by the player as the editor would, copied by Instantiate onto the
    /// copy's objects) run first, then the runtime listeners (never copied).</summary>
    public abstract class UnityEventBase : ICopyable
    {
        readonly List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)>();
        protected readonly List<Delegate> calls = new List<Delegate>();

        /// <summary>A call set in the inspector: a method of a component, or of a GameObject (SetActive);
        /// without a fixed argument it gets the event's own.</summary>
        public void AddPersistentListener(Object target, string method, object argument = null) => persistent.Add((target, method, argument));

        protected void InvokePersistent(object value)
        {
            foreach (var (target, method, argument) in persistent.ToArray())
            {
                if (target == null) continue;
                if (target is Component c) { Engine.Call(c, method, argument ?? value); continue; }
                var m = Engine.FindMethod(target.GetType(), method);
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument ?? value });
            }
        }

        public object CopyWith(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (target, method, argument) in persistent) copy.persistent.Add((remap(target), method, argument));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction a) => calls.Add(a);
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction a in calls.ToArray()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> a) => calls.Add(a);
        public void Invoke(T0 value)
        {
            InvokePersistent(value);
            foreach (UnityAction<T0> a in calls.ToArray()) a(value);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        float fadeFrom = 1, fadeTo = 1, fadeStart, fadeTime;
        /// <summary>The alpha the graphic is drawn with (its CanvasRenderer's), moved by CrossFadeAlpha over game time;
        /// color.a is apart from it, as in Unity.</summary>
        public float alpha => fadeTime <= 0 ? fadeTo : Mathf.Lerp(fadeFrom, fadeTo, (Time.time - fadeStart) / fadeTime);
        public void CrossFadeAlpha(float target, float duration, bool ignoreTimeScale)
        {
            fadeFrom = alpha; fadeTo = target; fadeStart = Time.time; fadeTime = duration;
        }
    }

    public class Text : Graphic
    {
        string value = "";
        public string text { get => value; set => this.value = value ?? ""; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Selectable
    {
        string value = "";
        public string text { get => value; set => this.value = value ?? ""; }
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        /// <summary>True while the field has the cursor: it is the event system's selected object.</summary>
        public bool isFocused => EventSystem.current.currentSelectedGameObject == gameObject;
        public void ActivateInputField() { if (isActiveAndEnabled) EventSystem.current.SetSelectedGameObject(gameObject); }
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;
        ToggleGroup groupField;
        public ToggleGroup group { get => groupField; set { groupField = value; if (on && value != null) value.TurnOthersOff(this); } }
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (on && groupField != null) groupField.TurnOthersOff(this);
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal void TurnOthersOff(Toggle keep)
        {
            foreach (var g in Engine.AllObjects())
                foreach (var t in g.GetComponents<Toggle>()) if (t.group == this && t != keep) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        float v;
        public float value { get => v; set => v = Mathf.Clamp01(value); }
    }

    /// <summary>Normalized positions are not clamped: above 1 is the content pulled past its top.</summary>
    public class ScrollRect : MonoBehaviour
    {
        public bool horizontal = true, vertical = true;
        public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();
        Vector2 position = new Vector2(0, 1);
        public Vector2 normalizedPosition
        {
            get => position;
            set { if (value == position) return; position = value; onValueChanged.Invoke(value); }
        }
        public float horizontalNormalizedPosition { get => position.x; set => normalizedPosition = new Vector2(value, position.y); }
        public float verticalNormalizedPosition { get => position.y; set => normalizedPosition = new Vector2(position.x, value); }
    }

    public class Canvas : Behaviour { }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    /// <summary>One event system that is always there (on no object): the pointer over UI and the selected object.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; } = new EventSystem();
        bool overUI;
        GameObject selected, pendingClick;
        public GameObject currentSelectedGameObject => selected;
        public void SetSelectedGameObject(GameObject g) => selected = g;
        public bool IsPointerOverGameObject() => overUI;
        public bool IsPointerOverGameObject(int pointerId) => overUI;

        static EventSystem()
        {
            Engine.BeforeUpdate += () => { if (current.pendingClick is GameObject g) { current.pendingClick = null; ClickNow(g); } };
            Engine.EndOfFrame += () => { if (current.overUI) { current.overUI = false; Input.Release(Input.mousePosition); } };
        }

        // ---- the player's side ----
        /// <summary>A touch on a UI object during the next frame (call, then Engine.RunFrame): before Update, touch 0
        /// goes down at the object's position, the pointer is over UI, the object is selected and its Button or
        /// Toggle (if active, enabled and interactable) and click handlers fire; at the frame's end the touch ends.</summary>
        public static void Click(GameObject target) => current.pendingClick = target;

        static void ClickNow(GameObject target)
        {
            Input.Press(target.transform.position);
            current.overUI = true;
            current.selected = target;
            var button = target.GetComponent<Button>();
            if (button != null && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
            var toggle = target.GetComponent<Toggle>();
            if (toggle != null && toggle.isActiveAndEnabled && toggle.interactable) toggle.isOn = toggle.group != null || !toggle.isOn;
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData()));
        }

        /// <summary>Drags a ScrollRect to normalized position v (vertical if it scrolls vertically, else horizontal)
        /// and lets go, with the drag handlers of its object.</summary>
        public static void Drag(GameObject target, float v)
        {
            var data = new PointerEventData();
            var scroll = target.GetComponent<ScrollRect>();
            Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
            if (scroll.vertical) scroll.verticalNormalizedPosition = v;
            else scroll.horizontalNormalizedPosition = v;
            Send<IDragHandler>(target, h => h.OnDrag(data));
            Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
        }

        public static void PointerDown(GameObject target) => Send<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData()));
        public static void PointerUp(GameObject target) => Send<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData()));
        public static void PointerExit(GameObject target) => Send<IPointerExitHandler>(target, h => h.OnPointerExit(new PointerEventData()));

        /// <summary>Types into an InputField: sets its text and ends the edit (onEndEdit).</summary>
        public static void SetText(GameObject target, string text)
        {
            var field = target.GetComponent<InputField>();
            field.text = text;
            field.onEndEdit.Invoke(field.text);
        }

        static void Send<T>(GameObject target, Action<T> call)
        {
            foreach (var h in target.GetComponents<T>()) if (h is Behaviour b && b.isActiveAndEnabled) call(h);
        }
    }
}

namespace UnityEngine.Sprites
{
    /// <summary>Only named by a using directive of the scripts (a namespace needs a type to exist).</summary>
    public static class DataUtility { }
}
