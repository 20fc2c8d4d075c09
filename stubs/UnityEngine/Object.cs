// Stands in for the Unity engine: objects, the scene hierarchy and the components the scripts use.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);

        // First live scene component (or object) of type T on an active object; null if none.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.scene.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) return g;
                foreach (Component c in go.components.ToArray()) if (c is T t) return t;
            }
            return null;
        }

        internal Object CloneRaw() => (Object)MemberwiseClone();
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, isPrefab, destroyed;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.scene.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (Engine.mainThread != null && Engine.mainThread != System.Threading.Thread.CurrentThread)
                throw new System.InvalidOperationException("SetActive can only be called from the main thread.");
            active = value;
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components.ToArray()) if (c is T t) return t;
            return null;
        }

        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                mb.born = Engine.frame;
                if (activeInHierarchy && !isPrefab) Engine.Awake(mb);
            }
            return c;
        }

        // For the host: first active scene object with that name; "a/b/c" means c, child of b, child of a.
        public static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.scene.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!path.StartsWith("/") || t == null)) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Renderer renderer => gameObject.renderer;
        public Collider collider => gameObject.collider;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : Component => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal int born;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }

    // World position, rotation and own scale; children follow their parent's position only.
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        Vector3 pos;

        public Vector3 position { get => pos; set => Shift(value - pos); }
        /// <summary>
        /// Setting rotation here neither turns nor moves the children, whereas Unity carries a
        /// parent's rotation over to them.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 forward
        {
            get => rotation * new Vector3(0, 0, 1);
            set => rotation = Quaternion.LookRotation(value);
        }

        public Transform parent
        {
            get => parentT;
            set
            {
                if (value == parentT) return;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
            }
        }

        void Shift(Vector3 d)
        {
            pos = pos + d;
            foreach (Transform c in children) c.Shift(d);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class Material
    {
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        /// <summary>
        /// Only the name "_Color" changes anything here; any other property name is ignored,
        /// whereas Unity stores the colour in the shader property of that name.
        /// </summary>
        public void SetColor(string name, Color c) { if (name == "_Color") color = c; }
        internal Material Copy() => (Material)MemberwiseClone();
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Texture : Object { }

    // A downloaded image: only its bytes are kept, nothing is drawn.
    public class Texture2D : Texture
    {
        public byte[] bytes { get; internal set; }
    }
}
