// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events and
// Canvas; the Unity engine is not on this machine): the widgets hold their state, and a view's
// handlers are persistent calls invoked by name on the component they name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField]
        private RenderMode m_RenderMode;
        [SerializeField]
        private Camera m_Camera;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
    }
}

namespace UnityEngine.Events
{
    /// <summary> A handler from a view: the method's name on a target component, with an optional literal argument. </summary>
    [Serializable]
    internal sealed class PersistentCall
    {
        [SerializeField]
        internal Object m_Target;
        [SerializeField]
        internal string m_MethodName;
        [SerializeField]
        internal string m_Argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        internal List<PersistentCall> m_Calls = new List<PersistentCall>();

        /// <summary> Calls each handler: with its literal, else with the event's own argument when the method takes it. </summary>
        internal void InvokeCalls(object argument, Type argumentType)
        {
            foreach (PersistentCall call in m_Calls.ToArray())
            {
                if (!Object.Alive(call.m_Target))
                {
                    continue;
                }
                Type type = call.m_Target.GetType();
                MethodInfo m1 = StandInEngine.FindMethod(type, call.m_MethodName, 1);
                MethodInfo m0 = StandInEngine.FindMethod(type, call.m_MethodName, 0);
                if (null != m1 && null != call.m_Argument)
                {
                    StandInEngine.Call(call.m_Target, m1, new object[] { StandInEngine.Literal(call.m_Argument, m1.GetParameters()[0].ParameterType) });
                }
                else if (null != m1 && null != argumentType && m1.GetParameters()[0].ParameterType.IsAssignableFrom(argumentType))
                {
                    StandInEngine.Call(call.m_Target, m1, new object[] { argument });
                }
                else if (null != m0)
                {
                    StandInEngine.Call(call.m_Target, m0, null);
                }
                else
                {
                    Debug.LogError("no method " + type.Name + "." + call.m_MethodName + " to call");
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Runs only the persistent calls from the view; this stub has no AddListener, unlike
        /// Unity, whose Invoke also runs listeners added at runtime.
        /// </summary>
        public void Invoke()
        {
            InvokeCalls(null, null);
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0)
        {
            InvokeCalls(arg0, typeof(T0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system passed in is dropped here, whereas Unity's event data keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        [SerializeField]
        private int m_DragThreshold = 10;

        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public int pixelDragThreshold { get { return m_DragThreshold; } set { m_DragThreshold = value; } }

        public void SetSelectedGameObject(GameObject selected)
        {
            // Only records the object; Unity also sends deselect and select events to the old and
            // new selections.
            currentSelectedGameObject = selected;
        }

        internal override void EngineEnable(bool on)
        {
            if (on)
            {
                current = this;
            }
            else if (current == this)
            {
                current = null;
            }
        }
    }

    public class StandaloneInputModule : UIBehaviour
    {
    }

    /// <summary> The pointer handlers a view gives an object ("onPointerDown", "onPointerUp"). </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private UnityEvent m_OnPointerDown = new UnityEvent();
        [SerializeField]
        private UnityEvent m_OnPointerUp = new UnityEvent();

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // Raises a plain UnityEvent without the pointer data; Unity's EventTrigger keeps a
            // list of entries whose callbacks receive the event data, and handles more event types
            // than these two.
            m_OnPointerDown.Invoke();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            m_OnPointerUp.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Image : Graphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    [Serializable]
    public struct ColorBlock
    {
        [SerializeField]
        private Color m_NormalColor;
        [SerializeField]
        private Color m_DisabledColor;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block = new ColorBlock();
                block.m_NormalColor = Color.white;
                block.m_DisabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f);
                return block;
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

        public virtual void Select()
        {
            if (null != EventSystem.current)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary> Raises onClick when the button is on and interactable. </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer click counts here because the event data carries no button; Unity's
            // Button reacts only to the left button, and its interactable check also honours
            // enclosing CanvasGroups.
            if (isActiveAndEnabled && interactable)
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private bool m_IsOn;
        [SerializeField]
        private ToggleGroup m_Group;
        [SerializeField]
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary> In a group that does not allow all off, a toggle turned off while no other is on stays on. </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (null != m_Group && m_Group.isActiveAndEnabled && isActiveAndEnabled
                    && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (null != m_Group)
                {
                    m_Group.toggles.Remove(this);
                }
                m_Group = value;
                // Joining a group while on leaves the group's other toggles as they are in this
                // stub; Unity's Toggle then also turns them off.
                EngineEnable(isActiveAndEnabled);
            }
        }

        /// <summary> A tap flips it (the group then turns the others off). </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                isOn = !isOn;
            }
        }

        internal override void EngineEnable(bool on)
        {
            if (null != m_Group)
            {
                m_Group.toggles.Remove(this);
                if (on)
                {
                    m_Group.toggles.Add(this);
                }
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        internal bool AnyTogglesOn()
        {
            return toggles.Exists(t => t.isOn);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t != toggle)
                {
                    t.isOn = false;
                }
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
    }

    /// <summary>
    /// Only holds its settings; unlike Unity's CanvasScaler, it sets no scale factor on the canvas.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        [SerializeField]
        private ScaleMode m_UiScaleMode;
        [SerializeField]
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField]
        private float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
    }

    /// <summary>
    /// Empty here; Unity's GraphicRaycaster finds the graphics under a pointer for the event
    /// system.
    /// </summary>
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
