// Stand-in for the Unity player loop (the Unity engine is not on this machine): script messages
// found by name, activation, coroutines, Invoke, Instantiate, Destroy and scene loading, plus the
// hooks the Player drives it by (Frame, StartScene, SceneBuilder, pointer and key input, Quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandInEngine
    {
        private const double Epsilon = 1e-6;
        private static readonly List<GameObject> sceneObjects = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingScene;

        /// <summary> Builds the root objects of the named scene (set by the Player). </summary>
        public static Action<string> SceneBuilder;

        /// <summary> Set by Application.Quit; the Player then ends as Unity does. </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary> Keeps PlayerPrefs in this JSON file (read now, written on Save and on quit). </summary>
        public static void UsePrefsFile(string path)
        {
            PlayerPrefs.Open(path);
        }

        /// <summary> Makes the named scene the active one and builds it now (the first scene). </summary>
        public static void StartScene(string name)
        {
            SceneManager.activeName = name;
            if (null != SceneBuilder)
            {
                SceneBuilder(name);
            }
        }

        #region objects

        internal static List<GameObject> SceneObjects()
        {
            return sceneObjects;
        }

        /// <summary> The scene's root objects in creation order. </summary>
        public static List<GameObject> Roots()
        {
            return sceneObjects.FindAll(go => null == go.transform.parentValue);
        }

        /// <summary> The first active object, depth first from the roots, whose path ends with path ("(Clone)" ignored). </summary>
        /// <summary> PATH#N picks the Nth match (from 1) where several objects share the path. </summary>
        public static GameObject FindActive(string path)
        {
            int hash = path.LastIndexOf('#');
            int skip = 0;
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out skip))
            {
                path = path.Substring(0, hash);
                skip--;
            }
            foreach (GameObject root in Roots())
            {
                GameObject found = FindActive(root, path, ref skip);
                if (null != found)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindActive(GameObject go, string path, ref int skip)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (PathEndsWith(go, path, true) && 0 > --skip)
            {
                return go;
            }
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindActive(child.gameObject, path, ref skip);
                if (null != found)
                {
                    return found;
                }
            }
            return null;
        }

        internal static bool PathEndsWith(GameObject go, string path, bool ignoreClone)
        {
            string[] parts = path.Trim('/').Split('/');
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parentValue)
            {
                if (null == t || (ignoreClone ? CleanName(t.name) != CleanName(parts[i]) : t.name != parts[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary> The name without the "(Clone)" that Instantiate appends. </summary>
        public static string CleanName(string name)
        {
            while (name.EndsWith("(Clone)", StringComparison.Ordinal))
            {
                name = name.Substring(0, name.Length - 7);
            }
            return name;
        }

        internal static void AddToScene(GameObject go)
        {
            go.inScene = true;
            sceneObjects.Add(go);
        }

        internal static Component Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            return c;
        }

        private static List<T> All<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in sceneObjects)
            {
                foreach (Component c in go.components)
                {
                    if (c is T)
                    {
                        list.Add((T)c);
                    }
                }
            }
            return list;
        }

        #endregion

        #region messages

        /// <summary> The most derived method of that name and parameter count, private ones too. </summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            (Type, string, int) key = (type, name, parameterCount);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; null == found && null != t; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (m.Name == name && m.GetParameters().Length == parameterCount)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary> Calls the method; an exception it throws is logged and the caller goes on. </summary>
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        /// <summary> Sends a script message (Awake, Update...) to a MonoBehaviour; an IEnumerator answer runs as a coroutine. </summary>
        private static void Send(Component c, string message)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            MethodInfo m = null == mb ? null : FindMethod(c.GetType(), message, 0);
            if (null != m)
            {
                IEnumerator routine = Call(c, m, null) as IEnumerator;
                if (null != routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
        }

        /// <summary> Converts a handler's literal argument ("0", "1.5", "true", a string) to the parameter type. </summary>
        internal static object Literal(string text, Type type)
        {
            if (null == text)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            text = text.Trim();
            if (text.Length >= 2 && '"' == text[0] && '"' == text[text.Length - 1])
            {
                text = text.Substring(1, text.Length - 2);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary> SendMessage: calls the method on every script of the object; false when none has it. </summary>
        internal static bool SendMessage(GameObject go, string name, string argument)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    MethodInfo m0 = FindMethod(c.GetType(), name, 0);
                    MethodInfo m1 = FindMethod(c.GetType(), name, 1);
                    if (null != m1 && (null != argument || null == m0))
                    {
                        Call(c, m1, new object[] { Literal(argument, m1.GetParameters()[0].ParameterType) });
                        received = true;
                    }
                    else if (null != m0)
                    {
                        Call(c, m0, null);
                        received = true;
                    }
                }
            }
            return received;
        }

        #endregion

        #region activation

        internal static void SyncTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Sync(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                SyncTree(child.gameObject);
            }
        }

        /// <summary> Sends Awake once the object is first active, then OnEnable / OnDisable as its state changes. </summary>
        internal static void Sync(Component c)
        {
            GameObject go = c.go;
            if (c.destroyed || go is null)
            {
                return;
            }
            if (!c.awoken && go.activeInHierarchy)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (null != b)
            {
                bool on = c.awoken && !c.destroyed && b.enabled && go.activeInHierarchy;
                if (on != b.enabledState)
                {
                    b.enabledState = on;
                    b.EngineEnable(on);
                    Send(b, on ? "OnEnable" : "OnDisable");
                }
            }
            if (c is MonoBehaviour && !go.activeInHierarchy)
            {
                ((MonoBehaviour)c).StopAllCoroutines();
            }
        }

        #endregion

        #region instantiate and destroy

        /// <summary> Copies the object's whole tree with its serialized fields (references inside the tree point to the copies), under parent keeping its local place, else at its world place. </summary>
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (!Object.Alive(original) || null == source)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    Serialization.CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (null == parent)
            {
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            else
            {
                copy.transform.parentValue = parent;
                parent.children.Add(copy.transform);
            }
            PutInScene(copy);
            SyncTree(copy);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.activeSelfValue = source.activeSelfValue;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                map[c] = c is Transform ? copy.transform : Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
            }
            if (null != parent)
            {
                copy.transform.parentValue = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void PutInScene(GameObject go)
        {
            AddToScene(go);
            foreach (Transform child in go.transform.children)
            {
                PutInScene(child.gameObject);
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (Object.Alive(obj) && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        /// <summary> OnDisable children first, then OnDestroy parents first, as Unity does. </summary>
        private static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            List<Component> doomed = new List<Component>();
            List<GameObject> tree = new List<GameObject>();
            if (obj is GameObject)
            {
                Collect((GameObject)obj, tree);
                foreach (GameObject go in tree)
                {
                    doomed.AddRange(go.components);
                }
            }
            else if (obj is Component)
            {
                doomed.Add((Component)obj);
            }
            for (int i = doomed.Count - 1; i >= 0; i--)
            {
                Behaviour b = doomed[i] as Behaviour;
                if (null != b && b.enabledState)
                {
                    b.enabledState = false;
                    b.EngineEnable(false);
                    Send(b, "OnDisable");
                }
            }
            foreach (Component c in doomed)
            {
                if (c.awoken)
                {
                    Send(c, "OnDestroy");
                }
            }
            // Siblings and children still answer during OnDestroy, as in Unity; all go at the end.
            foreach (Component c in doomed)
            {
                if (c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).StopAllCoroutines();
                    ((MonoBehaviour)c).invokes.Clear();
                }
                c.destroyed = true;
            }
            if (obj is Component)
            {
                ((Component)obj).go.components.Remove((Component)obj);
            }
            else if (obj is GameObject)
            {
                Transform t = ((GameObject)obj).transform;
                if (null != t.parentValue)
                {
                    t.parentValue.children.Remove(t);
                    t.parentValue = null;
                }
                foreach (GameObject go in tree)
                {
                    go.destroyed = true;
                }
                sceneObjects.RemoveAll(go => go.destroyed);
            }
            obj.destroyed = true;
        }

        private static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, tree);
            }
        }

        #endregion

        #region frame

        /// <summary>
        /// One frame of 1/60 s: fixed steps (WaitForFixedUpdate), Start, Update, Invoke, coroutines,
        /// animation and audio, LateUpdate, then the end of the frame (Destroy, scene load).
        /// </summary>
        public static void Frame()
        {
            Time.BeginFrame();
            // Fixed steps here only resume coroutines that wait on WaitForFixedUpdate. No
            // FixedUpdate message is sent to scripts and no physics step runs, unlike Unity.
            while (Time.NextFixedStep())
            {
                Resume(true);
            }
            List<MonoBehaviour> scripts = All<MonoBehaviour>();
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.enabledState && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.enabledState && mb.started && !mb.destroyed)
                {
                    Send(mb, "Update");
                }
            }
            RunInvokes(scripts);
            Resume(false);
            foreach (Behaviour b in All<Behaviour>())
            {
                if (b.enabledState)
                {
                    b.EngineUpdate();
                }
            }
            foreach (MonoBehaviour mb in All<MonoBehaviour>())
            {
                if (mb.enabledState && mb.started && !mb.destroyed)
                {
                    Send(mb, "LateUpdate");
                }
            }
            Input.keysDown.Clear();
            EndOfFrame();
        }

        private static void RunInvokes(List<MonoBehaviour> scripts)
        {
            foreach (MonoBehaviour mb in scripts)
            {
                for (int i = 0; i < mb.invokes.Count && !mb.destroyed; i++)
                {
                    if (Time.now + Epsilon >= mb.invokes[i].Value)
                    {
                        string name = mb.invokes[i].Key;
                        mb.invokes.RemoveAt(i--);
                        MethodInfo m = FindMethod(mb.GetType(), name, 0);
                        if (null == m)
                        {
                            Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                        }
                        else
                        {
                            Call(mb, m, null);
                        }
                    }
                }
            }
        }

        private static void Resume(bool fixedStep)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                else if (fixedStep ? Coroutine.Wait.Fixed == c.wait
                    : (Coroutine.Wait.Frame == c.wait && c.frame < Time.frameCount)
                      || (Coroutine.Wait.Seconds == c.wait && Time.now + Epsilon >= c.until))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary> Runs the coroutine to its next yield and notes what it waits for. </summary>
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                bool more = false;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.done = true;
                    if (null != c.waiter && !c.waiter.done)
                    {
                        Step(c.waiter);
                    }
                    return;
                }
                object y = c.routine.Current;
                Coroutine child = y is IEnumerator ? c.owner.StartCoroutine((IEnumerator)y) : y as Coroutine;
                if (null != child)
                {
                    if (child.done)
                    {
                        continue;
                    }
                    child.waiter = c;
                    c.wait = Coroutine.Wait.Child;
                }
                else if (y is WaitForSeconds)
                {
                    c.wait = Coroutine.Wait.Seconds;
                    c.until = Time.now + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForFixedUpdate)
                {
                    c.wait = Coroutine.Wait.Fixed;
                }
                else
                {
                    // Any other yielded value, including null, resumes on the next frame's
                    // coroutine pass. Unity instead resumes WaitForEndOfFrame at the end of the
                    // same frame.
                    c.wait = Coroutine.Wait.Frame;
                    c.frame = Time.frameCount;
                }
                return;
            }
        }

        private static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in list)
                {
                    DestroyNow(obj);
                }
            }
            if (null != pendingScene)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject root in Roots())
                {
                    if (!root.dontDestroyOnLoad)
                    {
                        DestroyNow(root);
                    }
                }
                StartScene(name);
            }
        }

        #endregion

        #region player input and quit

        /// <summary> Presses on the object: the nearest pointer-down handler, itself or above, gets it. </summary>
        public static void PointerDown(GameObject go)
        {
            PointerEventData data = Touch(go);
            IPointerDownHandler handler = Handler<IPointerDownHandler>(go);
            if (null != handler)
            {
                handler.OnPointerDown(data);
            }
        }

        public static void PointerUp(GameObject go)
        {
            PointerEventData data = Touch(go);
            IPointerUpHandler handler = Handler<IPointerUpHandler>(go);
            if (null != handler)
            {
                handler.OnPointerUp(data);
            }
        }

        /// <summary> Clicks the object: the nearest Button or Toggle, itself or above, gets it. </summary>
        public static void Click(GameObject go)
        {
            // The click is delivered straight to the handler, with no raycast and no prior press
            // or release. Unity's EventSystem raycasts from the pointer position and clicks only
            // when the press and the release reach the same handler.
            PointerEventData data = Touch(go);
            IPointerClickHandler handler = Handler<IPointerClickHandler>(go);
            if (null != handler)
            {
                handler.OnPointerClick(data);
            }
        }

        private static PointerEventData Touch(GameObject go)
        {
            // Pointer input works here only on objects whose transform is a RectTransform, because
            // the point is taken from the centre of its screen rectangle. Unity can also hit 3D
            // objects through a physics raycaster.
            Vector2 center = ((RectTransform)go.transform).m_ScreenRect.center;
            Input.mouse = new Vector3(center.x, center.y, 0f);
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = center;
            return data;
        }

        private static T Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; null != t; t = t.parentValue)
            {
                foreach (Component c in t.gameObject.components)
                {
                    // Only an active and enabled Behaviour counts as a handler here. Unity's event
                    // system also delivers to a handler component that is not a Behaviour.
                    if (c is T && c is Behaviour && ((Behaviour)c).isActiveAndEnabled)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return null;
        }

        /// <summary> The key reads as pressed (Input.GetKeyDown) during the next frame. </summary>
        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        /// <summary> Ends as Unity does: OnApplicationQuit, then every object destroyed, then PlayerPrefs saved. </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in All<MonoBehaviour>())
            {
                Send(mb, "OnApplicationQuit");
            }
            foreach (GameObject root in Roots())
            {
                DestroyNow(root);
            }
            PlayerPrefs.Save();
        }

        #endregion
    }
}
