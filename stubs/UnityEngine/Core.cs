// Stand-in for Unity's scene graph (Object, GameObject, Component, Transform, MonoBehaviour), written
// for running the game's scripts without Unity. Plain: only the members that src/ and example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool destroyPending;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && !this;

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (!obj) return;
            obj.destroyPending = true;
            Engine.pendingDestroys.Add(obj);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component) (Object) original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position;
            // The rotation argument is ignored and the copy's angles are set to zero, unlike
            // Unity, which gives the clone the rotation passed in.
            copy.transform.localEulerAngles = Vector3.zero;
            return (T) map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component made = c is Transform ? (c is RectTransform ? copy.AddComponent<RectTransform>() : copy.transform) : copy.AddComponent(c.GetType(), false);
                map[c] = made;
            }
            copy.transform.CopyLocal(source.transform);
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
        }

        internal static bool IsPlainSerializable(Type t) =>
            t.IsClass && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
            }
            if (!IsPlainSerializable(value.GetType())) return value;
            object copy = Activator.CreateInstance(value.GetType());
            CopyFields(value, copy, map);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public GameObject gameObject => this;

        public Transform transform => (Transform) components[0];

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool inScene => !destroyed && !transform.root.gameObject.isPrefab;

        internal bool doomed => destroyPending || (transform.parent != null && transform.parent.gameObject.doomed);

        /// <summary>
        /// Only the flag changes in this stub; Unity also runs OnEnable or OnDisable on the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type type) => AddComponent(type, true);

        internal Component AddComponent(Type type, bool createSerialized)
        {
            var c = (Component) Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t && components.Count > 0)
            {
                t.TakeOver(transform);
                components[0] = t;
                return t;
            }
            components.Add(c);
            Engine.components.Add(c);
            c.createdFrame = Engine.frame;
            if (createSerialized) CreateSerialized(c);
            return c;
        }

        static void CreateSerialized(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
                if (f.GetValue(target) == null && IsPlainSerializable(f.FieldType))
                {
                    object value = Activator.CreateInstance(f.FieldType);
                    f.SetValue(target, value);
                    CreateSerialized(value);
                }
        }

        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public T GetComponent<T>() => (T) (object) GetComponent(typeof(T));

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (!go.inScene || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i > 0 && t.parent != null && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
                if (i == 0 && t.parent == null) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal int createdFrame;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing here, unlike Unity's StartCoroutine, which returns a Coroutine that can
        /// be yielded on or stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines)
                if (c.owner == this) c.stopped = true;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 localPos, localScl = new Vector3(1, 1, 1), localEuler;
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localEuler; set => localEuler = value; }

        internal Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 position
        {
            // Adds the parent's position and scaled local position but ignores parent rotation,
            // unlike Unity, where a rotated parent also turns the child's offset.
            get => parentT == null ? localPos : parentT.position + Vector3.Scale(parentT.lossyScale, localPos);
            set
            {
                if (parentT == null) { localPos = value; return; }
                Vector3 s = parentT.lossyScale, d = value - parentT.position;
                localPos = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public Vector3 eulerAngles
        {
            get => parentT == null ? localEuler : parentT.eulerAngles + localEuler;
            set => localEuler = parentT == null ? value : value - parentT.eulerAngles;
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }

        internal void SetParent(Transform value, bool keepWorld)
        {
            Vector3 pos = position, euler = eulerAngles, scale = lossyScale;
            parentT?.children.Remove(this);
            parentT = value;
            value?.children.Add(this);
            if (!keepWorld) return;
            position = pos;
            eulerAngles = euler;
            Vector3 s = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
            localScl = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z);
        }

        internal void CopyLocal(Transform from)
        {
            localPos = from.localPos;
            localScl = from.localScl;
            localEuler = from.localEuler;
        }

        internal void TakeOver(Transform old)
        {
            CopyLocal(old);
            foreach (Transform child in old.children.ToList()) child.SetParent(this, false);
            parentT = old.parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(old)] = this;
        }

        public Transform root => parentT == null ? this : parentT.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>
        /// Moves along world axes, unlike Unity, whose Translate(Vector3) works in the object's own
        /// rotated space by default.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;

        public void Rotate(Vector3 eulers) => localEuler += eulers;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, offsetMin, offsetMax;
    }
}
