// Stand-in for the Unity engine: objects, the GameObject/Component/Transform hierarchy and the MonoBehaviour lifecycle.
// Not the engine: no renderer, physics or input. Time is simulated by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID() { return _id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static implicit operator bool(Object obj) { return !IsNull(obj); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return _id; }

        private static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.destroyed; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        internal virtual void DestroyNow() { destroyed = true; }

        /// <summary>
        /// Moves the root of the object's hierarchy to the kept scene, whereas Unity keeps only
        /// root objects and, for a child, logs a warning and does nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.sceneName = SceneManagement.SceneManager.DontDestroyOnLoadScene;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        /// <summary>
        /// worldPositionStays is ignored: the copy always keeps its local position under the
        /// parent, whereas Unity, given true, keeps the original's world position.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent); }

        /// <summary>
        /// The rotation argument is ignored here and in the overload with a parent, unlike Unity,
        /// which sets the copy's rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)Clone(original, null);
            (clone as GameObject ?? (clone as Component)?.gameObject).transform.position = position;
            return clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var clone = (T)Clone(original, parent);
            (clone as GameObject ?? (clone as Component)?.gameObject).transform.position = position;
            return clone;
        }

        public static Object Instantiate(Object original) { return Clone(original, null); }

        private static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject go) return go.CloneTree(parent);
            if (original is Component c)
            {
                var copy = c.gameObject.CloneTree(parent);
                return copy.GetComponent(c.GetType());
            }
            // Any other object becomes a shallow memberwise copy that even keeps the original's
            // instance ID and hash code; Unity gives each copy its own instance ID.
            return (Object)original.MemberwiseClone();
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var root in GameObject.roots.ToArray())
            {
                foreach (var go in root.SelfAndDescendants())
                {
                    if (!go.activeInHierarchy) continue;
                    if (type.IsInstanceOfType(go)) found.Add(go);
                    found.AddRange(go.components.Where(type.IsInstanceOfType));
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool isPlaceholder;
        /// <summary>A prefab asset (Resources): kept inactive and out of the scenes; its copies are active.</summary>
        internal bool isAsset;
        internal string sceneName;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneName = SceneManagement.SceneManager.activeSceneName;
            var t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.gameObject = this;
            this.components.Add(t);
            transform = t;
            roots.Add(this);
            foreach (var type in components) if (type != typeof(RectTransform)) AddComponent(type);
        }

        /// <summary>An object made by the host as a scene or prefab instance: missing children and components appear blank on demand.</summary>
        public static GameObject CreatePlaceholder(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(RectTransform)) { isPlaceholder = true };
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public Transform transform { get; internal set; }
        /// <summary>
        /// Any string is accepted as a tag, and a lookup by an undefined tag just finds nothing,
        /// where Unity throws for a tag that is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;
        public SceneManagement.Scene scene => new SceneManagement.Scene(transform.root.gameObject.sceneName);

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now) HierarchyActiveChanged(now);
        }

        internal void HierarchyActiveChanged(bool active)
        {
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b) b.ActiveChanged(active);
            }
            foreach (var child in transform.children.ToArray())
            {
                if (child.gameObject._activeSelf) child.gameObject.HierarchyActiveChanged(active);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return RectTransform.Ensure(this);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in r.types) if (!t.IsAbstract && components.All(x => x.destroyed || !t.IsInstanceOfType(x))) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is IRequireRectTransform) RectTransform.Ensure(this);
            if (isPlaceholder) c.FillSerializedFields();
            if (c is Behaviour b && activeInHierarchy) b.ActiveChanged(true);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            var c = components.FirstOrDefault(x => !x.destroyed && type.IsInstanceOfType(x));
            if (c == null && isPlaceholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type)) c = AddComponent(type);
            return c;
        }

        public T[] GetComponents<T>() { return components.Where(x => !x.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components.Where(x => !x.destroyed).OfType<T>()).ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>());
        }

        /// <summary>
        /// Also returns components of inactive objects, whereas Unity's GetComponentInParent skips
        /// inactive GameObjects unless asked to include them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var first = name.Split('/')[0];
                var root = roots.FirstOrDefault(r => r.name == first && r.activeInHierarchy);
                return root?.transform.Find(name.Substring(first.Length + 1))?.gameObject;
            }
            return roots.ToArray().SelectMany(r => r.SelfAndDescendants()).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return roots.ToArray().SelectMany(r => r.SelfAndDescendants()).Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.SelfAndDescendants()) yield return g;
        }

        private Type[] TransformType() { return transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes; }

        internal GameObject CloneTree(Transform parent)
        {
            var copy = new GameObject(name, TransformType()) { isPlaceholder = isPlaceholder, tag = tag, layer = layer, _activeSelf = false };
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localRotation = transform.localRotation;
            if (transform is RectTransform rt) ((RectTransform)copy.transform).CopyLayoutFrom(rt);
            var map = new Dictionary<object, object> { [this] = copy, [transform] = copy.transform };
            CopyInto(copy, map);
            foreach (var c in copy.SelfAndDescendants().SelectMany(g => g.components).ToArray()) c.RemapReferences(map);
            copy.SetActive(_activeSelf || isAsset);
            return copy;
        }

        private void CopyInto(GameObject copy, Dictionary<object, object> map)
        {
            foreach (var c in components)
            {
                if (c is Transform) continue;
                var cc = (Component)c.CloneShallow();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in transform.children)
            {
                var g = child.gameObject;
                var cg = new GameObject(g.name, g.TransformType()) { isPlaceholder = g.isPlaceholder, tag = g.tag, layer = g.layer, _activeSelf = g._activeSelf };
                cg.transform.SetParent(copy.transform, false);
                cg.transform.localPosition = child.localPosition;
                cg.transform.localScale = child.localScale;
                cg.transform.localRotation = child.localRotation;
                if (child is RectTransform crt) ((RectTransform)cg.transform).CopyLayoutFrom(crt);
                map[g] = cg;
                map[child] = cg.transform;
                g.CopyInto(cg, map);
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) HierarchyActiveChanged(false);
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) c.DestroyNow();
            transform.SetParent(null);
            roots.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        private GameObject _gameObject;

        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }

        public bool CompareTag(string t) { return _gameObject.tag == t; }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

        internal object CloneShallow()
        {
            // MemberwiseClone copies every field, private and NonSerialized ones included; Unity
            // copies only serialized fields and leaves the others at their initializer values.
            var copy = (Component)MemberwiseClone();
            copy.destroyed = false;
            copy.OnCloned();
            return copy;
        }

        internal virtual void OnCloned() { }

        /// <summary>
        /// Only a field that itself holds a copied object or component is remapped; references
        /// inside arrays, lists or nested serialized classes keep pointing at the original
        /// hierarchy, whereas Unity remaps those too.
        /// </summary>
        internal void RemapReferences(Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields())
            {
                var v = f.GetValue(this);
                if (v != null && map.TryGetValue(v, out var to)) f.SetValue(this, to);
            }
        }

        internal IEnumerable<FieldInfo> SerializedFields()
        {
            for (var t = GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized) yield return f;
                }
            }
        }

        /// <summary>A placeholder's null serialized fields of component or GameObject type get blank children (a
        /// component type other than Transform that the object itself already carries gets that component, as the
        /// prefab's reference would), those of an asset type (sprite, clip, material, mixer...) a blank asset named
        /// after the field, and arrays and lists an empty one (as Unity's serializer leaves them).</summary>
        internal void FillSerializedFields()
        {
            foreach (var f in SerializedFields())
            {
                if (f.GetValue(this) != null || f.IsInitOnly) continue;
                var ft = f.FieldType;
                if (ft == typeof(GameObject))
                    f.SetValue(this, GameObject.CreatePlaceholder(f.Name, transform));
                else if (ft.IsArray)
                    f.SetValue(this, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(this, Activator.CreateInstance(ft));
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                {
                    var own = typeof(Transform).IsAssignableFrom(ft) ? null
                        : gameObject.components.FirstOrDefault(x => x != this && !x.destroyed && ft.IsInstanceOfType(x));
                    if (own != null) { f.SetValue(this, own); continue; }
                    var child = GameObject.CreatePlaceholder(f.Name, transform);
                    f.SetValue(this, ft == typeof(Transform) ? child.transform : child.GetComponent(ft));
                }
                else if (typeof(Object).IsAssignableFrom(ft) && ft != typeof(Object) && !ft.IsAbstract && !typeof(Component).IsAssignableFrom(ft)
                    && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    var asset = (Object)Activator.CreateInstance(ft, true);
                    asset.name = f.Name;
                    f.SetValue(this, asset);
                }
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Behaviour b) b.DestroyBehaviour();
            _gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken, started, enabledCalled;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!gameObject.activeInHierarchy) return;
                if (value) CallEnable(); else CallDisable();
            }
        }

        public bool isActiveAndEnabled => _enabled && !destroyed && gameObject.activeInHierarchy;

        internal void ActiveChanged(bool active)
        {
            if (active)
            {
                if (!awoken)
                {
                    awoken = true;
                    EngineLoop.Register(this);
                    Call("Awake");
                    if (destroyed || !gameObject.activeInHierarchy) return;
                }
                if (_enabled) CallEnable();
            }
            else
            {
                if (this is MonoBehaviour mb) mb.StopAllCoroutines();
                if (_enabled) CallDisable();
            }
        }

        private void CallEnable() { if (!enabledCalled) { enabledCalled = true; Call("OnEnable"); } }

        private void CallDisable() { if (enabledCalled) { enabledCalled = false; Call("OnDisable"); } }

        internal void DestroyBehaviour()
        {
            if (gameObject.activeInHierarchy)
            {
                if (this is MonoBehaviour mb) mb.StopAllCoroutines();
                CallDisable();
            }
            if (awoken) Call("OnDestroy");
            EngineLoop.Unregister(this);
        }

        internal override void OnCloned() { awoken = started = enabledCalled = false; }

        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            lock (_methods)
            {
                if (_methods.TryGetValue((type, name + argCount), out var m)) return m;
                for (var t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
                    if (m != null) break;
                }
                _methods[(type, name + argCount)] = m;
                return m;
            }
        }

        /// <summary>Calls a Unity message (Awake, Start, Update...) the way the engine does: whatever its access.</summary>
        internal object Call(string message, params object[] args)
        {
            var m = FindMethod(GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
