// Stand-in for UnityEngine's Object, GameObject, Component and Behaviour (the Unity engine is not on
// this machine): the object model. A destroyed Object, or a component never added to an object,
// compares equal to null as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Unity's RequireComponent also has constructors taking two or three types (m_Type1,
        /// m_Type2); this stub keeps only one, so each required type needs its own attribute.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public class Object
    {
        private string m_Name = string.Empty;
        internal bool destroyed;

        public string name
        {
            get { return this is Component ? ((Component)this).gameObject.name : m_Name; }
            set
            {
                if (this is Component)
                {
                    ((Component)this).gameObject.name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        internal static bool Alive(Object o)
        {
            if (o is null || o.destroyed)
            {
                return false;
            }
            return !(o is Component) || !(((Component)o).go is null);
        }

        public static bool operator ==(Object x, Object y)
        {
            if (x is null)
            {
                return !Alive(y);
            }
            if (y is null)
            {
                return !Alive(x);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return Alive(exists);
        }

        public override bool Equals(object other)
        {
            return null == other ? !Alive(this) : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return (Alive(this) ? name : "null") + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)StandInEngine.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)StandInEngine.Instantiate(original, parent);
        }

        public static Object Instantiate(Object original)
        {
            return StandInEngine.Instantiate(original, null);
        }

        /// <summary> Destroys the object at the end of the frame. </summary>
        public static void Destroy(Object obj)
        {
            // Unity also has an overload that takes a delay in seconds; this stub has none.
            StandInEngine.DestroyLater(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (null != go)
            {
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        /// <summary> The first component of the type on an active object, in creation order. </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in StandInEngine.SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    Component c = go.GetComponent(type);
                    if (null != c)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool inScene;
        internal bool dontDestroyOnLoad;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here, while Unity logs an error for a layer outside 0 to
        /// 31.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        /// <summary> inScene false builds an object outside the scene: a loaded prefab or a clone in the making. </summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform here, even one made by a script, where a new
            // GameObject in Unity gets a plain Transform.
            transform = (Transform)StandInEngine.Attach(this, new RectTransform());
            if (inScene)
            {
                StandInEngine.AddToScene(this);
            }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return inScene && !destroyed && activeSelfValue
                    && (null == transform.parentValue || transform.parentValue.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue != value)
            {
                activeSelfValue = value;
                StandInEngine.SyncTree(this);
            }
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (null == GetComponent(require.m_Type0))
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component c = StandInEngine.Attach(this, (Component)Activator.CreateInstance(componentType, true));
            StandInEngine.Sync(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary> The first active object with the name, or at the path when it holds '/'. </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in StandInEngine.SceneObjects())
            {
                if (go.activeInHierarchy && StandInEngine.PathEndsWith(go, name, false))
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        /// <summary> True between the OnEnable and the OnDisable this component was sent. </summary>
        internal bool enabledState;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    StandInEngine.Sync(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledState; }
        }

        /// <summary> The engine's own work when the component turns on or off (before the scripts' messages). </summary>
        internal virtual void EngineEnable(bool on)
        {
        }

        /// <summary> The engine's own work each frame while the component is on (animation, audio). </summary>
        internal virtual void EngineUpdate()
        {
        }
    }
}
