// Stand-in for Unity's serialization (the Unity engine is not on this machine): which fields a
// component keeps (public or [SerializeField], inherited private ones too), copying them for
// Instantiate, and building prefabs from the view files (.prefab JSON, DESIGN.md "Views").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    internal static class Serialization
    {
        private static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static bool allLoaded;

        #region serialized fields

        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (!fields.TryGetValue(type, out list))
            {
                list = new List<FieldInfo>();
                for (Type t = type; null != t && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Kept(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields[type] = list;
            }
            return list;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary> Types Unity serializes: primitives, enums, strings, Objects, the game's and the engine's [Serializable] types, arrays and lists of them. </summary>
        private static bool Kept(Type t)
        {
            if (t.IsArray || IsList(t))
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return (!t.IsArray || 1 == t.GetArrayRank()) && !element.IsArray && !IsList(element) && Kept(element);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false));
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                f.SetValue(target, Clone(f.GetValue(source), map));
            }
        }

        /// <summary> A copy of a serialized value; Objects inside the copied tree become their copies. </summary>
        private static object Clone(object value, Dictionary<Object, Object> map)
        {
            // A null field of a custom serializable class stays null in the copy, while Unity's
            // serializer has no null for such classes and gives the field a fresh instance.
            if (null == value || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                Object copy;
                return map.TryGetValue((Object)value, out copy) ? copy : value;
            }
            Type t = value.GetType();
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    array.SetValue(Clone(source.GetValue(i), map), i);
                }
                return array;
            }
            if (IsList(t))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    list.Add(Clone(item, map));
                }
                return list;
            }
            object obj = Activator.CreateInstance(t, true);
            CopyFields(value, obj, map);
            return obj;
        }

        #endregion

        #region types

        /// <summary> A component type by full or simple name from the loaded assemblies (then from the dlls beside them). </summary>
        internal static Type ResolveType(string name)
        {
            Type found;
            if (!types.TryGetValue(name, out found))
            {
                found = Search(name);
                if (null == found && !allLoaded)
                {
                    allLoaded = true;
                    foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    {
                        try
                        {
                            AssemblyLoadContext.Default.LoadFromAssemblyPath(dll);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    found = Search(name);
                }
                types[name] = found;
            }
            return found;
        }

        private static Type Search(string name)
        {
            Type bySimpleName = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] list;
                try
                {
                    list = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    list = e.Types;
                }
                foreach (Type t in list)
                {
                    if (null != t && typeof(Component).IsAssignableFrom(t))
                    {
                        if (t.FullName == name)
                        {
                            return t;
                        }
                        if (null == bySimpleName && t.Name == name)
                        {
                            bySimpleName = t;
                        }
                    }
                }
            }
            return bySimpleName;
        }

        #endregion

        #region view files

        /// <summary> Builds the prefab of a view file; it stays outside the scene until instantiated. </summary>
        internal static GameObject LoadView(string file)
        {
            string view = Path.GetFileNameWithoutExtension(file);
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
            {
                List<KeyValuePair<Component, JsonElement>> entries = new List<KeyValuePair<Component, JsonElement>>();
                GameObject root = Build(doc.RootElement, null, entries, view);
                foreach (KeyValuePair<Component, JsonElement> entry in entries)
                {
                    Apply(entry.Key, entry.Value, root, view);
                }
                foreach (KeyValuePair<Component, JsonElement> entry in entries)
                {
                    foreach (RequireComponent require in entry.Key.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                    {
                        if (null == entry.Key.gameObject.GetComponent(require.m_Type0))
                        {
                            StandInEngine.Attach(entry.Key.gameObject, (Component)Activator.CreateInstance(require.m_Type0, true));
                        }
                    }
                }
                return root;
            }
        }

        /// <summary> An object without a RectTransform entry takes its parent's rect. </summary>
        private static GameObject Build(JsonElement e, RectTransform parent, List<KeyValuePair<Component, JsonElement>> entries, string view)
        {
            JsonElement v;
            GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", false);
            go.activeSelfValue = !e.TryGetProperty("active", out v) || v.GetBoolean();
            if (e.TryGetProperty("tag", out v))
            {
                go.tag = v.GetString();
            }
            if (e.TryGetProperty("layer", out v))
            {
                go.layer = JsonValueKind.Number == v.ValueKind ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
            }
            RectTransform rt = (RectTransform)go.transform;
            if (null != parent)
            {
                rt.parentValue = parent;
                parent.children.Add(rt);
                rt.m_ScreenRect = parent.m_ScreenRect;
            }
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = ResolveType(typeName);
                    if (null == type)
                    {
                        Debug.LogError("view " + view + ": no component type " + typeName);
                        continue;
                    }
                    Component comp = typeof(Transform).IsAssignableFrom(type) ? go.transform : StandInEngine.Attach(go, (Component)Activator.CreateInstance(type, true));
                    entries.Add(new KeyValuePair<Component, JsonElement>(comp, c));
                }
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (JsonElement child in v.EnumerateArray())
                {
                    Build(child, rt, entries, view);
                }
            }
            return go;
        }

        private static void Apply(Component c, JsonElement e, GameObject root, string view)
        {
            JsonElement v;
            Animation animation = c as Animation;
            if (null != animation && e.TryGetProperty("clips", out v))
            {
                foreach (JsonProperty clip in v.EnumerateObject())
                {
                    animation.m_Clips.Add(MakeClip(clip));
                }
            }
            foreach (JsonProperty p in e.EnumerateObject())
            {
                try
                {
                    if ("type" == p.Name || (null != animation && "clips" == p.Name))
                    {
                        continue;
                    }
                    if (null != animation && "clip" == p.Name)
                    {
                        animation.m_Clip = animation.m_Clips.Find(x => x.name == p.Value.GetString());
                        continue;
                    }
                    if (c is RectTransform && "rect" == p.Name)
                    {
                        ((RectTransform)c).m_ScreenRect = new Rect(Numbers(p.Value)[0], Numbers(p.Value)[1], Numbers(p.Value)[2], Numbers(p.Value)[3]);
                        continue;
                    }
                    object target = c;
                    MemberInfo member = FindMember(c.GetType(), p.Name);
                    if (null == member && ("onPointerDown" == p.Name || "onPointerUp" == p.Name))
                    {
                        target = c.gameObject.GetComponent<EventTrigger>() ?? StandInEngine.Attach(c.gameObject, new EventTrigger());
                        member = FindMember(typeof(EventTrigger), p.Name);
                    }
                    if (null == member)
                    {
                        Debug.LogError("view " + view + ": " + c.GetType().Name + " has no field " + p.Name);
                    }
                    else if (typeof(UnityEventBase).IsAssignableFrom(MemberType(member)))
                    {
                        ((UnityEventBase)Get(member, target)).m_Calls.Add(MakeCall(c.gameObject, p.Value.GetString(), view));
                    }
                    else
                    {
                        Set(member, target, FromJson(p.Value, MemberType(member), root, view));
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("view " + view + ": " + c.GetType().Name + "." + p.Name + ": " + ex.Message);
                }
            }
        }

        /// <summary> A serialized field m_Key (the engine's naming) or Key, else a public settable property Key. </summary>
        private static MemberInfo FindMember(Type type, string key)
        {
            string engineName = "m_" + char.ToUpperInvariant(key[0]) + key.Substring(1);
            List<FieldInfo> list = Fields(type);
            FieldInfo field = list.Find(f => f.Name == engineName) ?? list.Find(f => f.Name == key);
            if (null != field)
            {
                return field;
            }
            PropertyInfo property = type.GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
            return null != property && null != property.SetMethod && property.SetMethod.IsPublic ? property : null;
        }

        private static Type MemberType(MemberInfo m)
        {
            return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
        }

        private static object Get(MemberInfo m, object target)
        {
            return m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target);
        }

        private static void Set(MemberInfo m, object target, object value)
        {
            if (m is FieldInfo)
            {
                ((FieldInfo)m).SetValue(target, value);
            }
            else
            {
                ((PropertyInfo)m).SetValue(target, value);
            }
        }

        private static float[] Numbers(JsonElement v)
        {
            List<float> list = new List<float>();
            foreach (JsonElement n in v.EnumerateArray())
            {
                list.Add(n.GetSingle());
            }
            return list.ToArray();
        }

        /// <summary> The object at a path relative to the view's root ("" is the root). </summary>
        private static GameObject Find(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                t = t.children.Find(child => child.name == part);
                if (null == t)
                {
                    return null;
                }
            }
            return t.gameObject;
        }

        private static object FromJson(JsonElement v, Type t, GameObject root, string view)
        {
            if (JsonValueKind.Null == v.ValueKind)
            {
                return null;
            }
            if (t.IsArray || IsList(t))
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList items = t.IsArray ? (IList)Array.CreateInstance(element, v.GetArrayLength()) : (IList)Activator.CreateInstance(t);
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                {
                    object value = FromJson(item, element, root, view);
                    if (t.IsArray)
                    {
                        items[i++] = value;
                    }
                    else
                    {
                        items.Add(value);
                    }
                }
                return items;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                string path = v.GetString();
                GameObject found = Find(root, path);
                object result = t == typeof(GameObject) ? found ?? Resources.Load<GameObject>(path) : null == found ? null : (object)found.GetComponent(t);
                if (null == result)
                {
                    Debug.LogError("view " + view + ": no " + t.Name + " at '" + path + "'");
                }
                return result;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                Object asset = Resources.Load(v.GetString(), t);
                if (null == asset)
                {
                    Debug.LogError("view " + view + ": no " + t.Name + " resource '" + v.GetString() + "'");
                }
                return asset;
            }
            if (t == typeof(string))
            {
                return JsonValueKind.String == v.ValueKind ? v.GetString() : v.GetRawText();
            }
            if (t == typeof(bool))
            {
                return v.GetBoolean();
            }
            if (t.IsEnum)
            {
                return JsonValueKind.String == v.ValueKind ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            }
            if (t.IsPrimitive)
            {
                return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            float[] n = Numbers(v);
            if (t == typeof(Color))
            {
                return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            }
            if (t == typeof(Vector2))
            {
                return new Vector2(n[0], n[1]);
            }
            if (t == typeof(Vector3))
            {
                return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
            }
            throw new NotSupportedException("no view value for a " + t.Name);
        }

        /// <summary> "Class.Method" or "Class.Method(arg)" on the nearest object, itself or above, carrying Class. </summary>
        private static PersistentCall MakeCall(GameObject from, string spec, string view)
        {
            PersistentCall call = new PersistentCall();
            int open = spec.IndexOf('(');
            if (open >= 0)
            {
                call.m_Argument = spec.Substring(open + 1, spec.LastIndexOf(')') - open - 1);
                spec = spec.Substring(0, open);
            }
            int dot = spec.LastIndexOf('.');
            call.m_MethodName = spec.Substring(dot + 1);
            Type type = dot > 0 ? ResolveType(spec.Substring(0, dot)) : null;
            for (Transform t = from.transform; null != type && null != t && null == call.m_Target; t = t.parentValue)
            {
                call.m_Target = t.gameObject.GetComponent(type);
            }
            if (null == call.m_Target)
            {
                Debug.LogError("view " + view + ": no " + spec + " on '" + from.name + "' or above");
            }
            return call;
        }

        private static AnimationClip MakeClip(JsonProperty p)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = p.Name;
            JsonElement v;
            clip.m_Length = p.Value.TryGetProperty("length", out v) ? v.GetSingle() : 0f;
            if (p.Value.TryGetProperty("events", out v))
            {
                foreach (JsonElement e in v.EnumerateArray())
                {
                    AnimationEvent ev = new AnimationEvent();
                    ev.time = e[0].GetSingle();
                    string spec = e[1].GetString();
                    int open = spec.IndexOf('(');
                    ev.functionName = open >= 0 ? spec.Substring(0, open) : spec;
                    ev.argument = open >= 0 ? spec.Substring(open + 1, spec.LastIndexOf(')') - open - 1) : null;
                    clip.m_Events.Add(ev);
                }
            }
            return clip;
        }

        #endregion
    }
}
