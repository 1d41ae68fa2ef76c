// Stand-in for Unity: objects, components, lifecycle messages and frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        private bool _destroyed;

        public static implicit operator bool(Object obj) => obj != null && !obj._destroyed;

        public static void Destroy(Object obj)
        {
            obj._destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.Components.Remove(component);
                Component.All.Remove(component);
                component.Send("OnDestroy");
            }
        }
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        internal void Refresh()
        {
            Components.ToList().ForEach(c => c.Refresh());
            transform.Children.ToList().ForEach(t => t.gameObject.Refresh());
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            Component.All.Add(component);
            component.Refresh();
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree(includeInactive).SelectMany(g => g.Components.OfType<T>()).ToArray();

        private IEnumerable<GameObject> Tree(bool includeInactive) => includeInactive || activeInHierarchy
            ? transform.Children.SelectMany(t => t.gameObject.Tree(includeInactive)).Prepend(this)
            : Enumerable.Empty<GameObject>();
    }

    public class Component : Object
    {
        internal static readonly List<Component> All = new List<Component>();

        private bool _awoken;

        private bool _on;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal void Refresh()
        {
            if (gameObject.activeInHierarchy && !_awoken)
            {
                _awoken = true;
                Send("Awake");
            }

            var on = gameObject.activeInHierarchy && (this is not Behaviour behaviour || behaviour.enabled);
            if (on != _on)
            {
                _on = on;
                Send(on ? "OnEnable" : "OnDisable");
            }
        }

        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);

        internal static void RunFrame()
        {
            foreach (var component in All.ToList().Where(c => c._on))
            {
                component.Send("Update");
            }
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                Refresh();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();

        private Transform _parent;

        public Vector3 localPosition;

        public Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Vector3 lossyScale => _parent == null
            ? localScale
            : new Vector3(_parent.lossyScale.x * localScale.x, _parent.lossyScale.y * localScale.y, _parent.lossyScale.z * localScale.z);

        public void SetParent(Transform parent)
        {
            _parent?.Children.Remove(this);
            _parent = parent;
            parent?.Children.Add(this);
            gameObject.Refresh();
        }
    }

    public static class Frame
    {
        public static void Run()
        {
            Component.RunFrame();
            foreach (var graphic in Component.All.OfType<UI.Graphic>().Where(g => g.gameObject.activeInHierarchy).ToList())
            {
                graphic.Rebuild();
            }
        }
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> Colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => Colors[name] = value;

        public Color GetColor(string name) => Colors.GetValueOrDefault(name);
    }

    public class SpriteRenderer : Component
    {
        private Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Sprite sprite;

        public Material material;

        public int sortingOrder;

        public bool flipX;

        public bool flipY;

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.Colors = new Dictionary<string, Color>(_colors);

        public void SetPropertyBlock(MaterialPropertyBlock properties) => _colors = new Dictionary<string, Color>(properties.Colors);
    }

    public class CanvasRenderer : Component
    {
        public bool cullTransparentMesh;

        public List<UIVertex> vertices { get; } = new List<UIVertex>();

        public Material material { get; internal set; }

        public Texture texture { get; internal set; }
    }
}
