// Stand-in for Unity: values, objects, components, lifecycle messages and frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public record struct Color32(byte r, byte g, byte b, byte a);

    public record struct Color(float r, float g, float b, float a)
    {
        public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));

        /// <summary>
        /// Values are not clamped to 0..1 here, unlike Unity's conversion, which clamps before
        /// scaling to 255.
        /// </summary>
        private static byte ToByte(float value) => (byte)Math.Round(value * 255);
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class Object
    {
        public string name;

        private bool _destroyed;

        public static implicit operator bool(Object obj) => obj != null && !obj._destroyed;

        /// <summary>
        /// The flag is set at once, unlike Unity, which destroys after the current frame's updates.
        /// Destroying a GameObject here neither sends OnDestroy to its components nor destroys its
        /// children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj._destroyed = true;
            (obj as Component)?.Send("OnDestroy");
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

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored and AddComponent never adds it, unlike Unity, which adds the
        /// required component automatically.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public Transform transform { get; }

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

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => includeInactive || activeInHierarchy
            ? Components.OfType<T>().Concat(transform.Children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray()
            : Array.Empty<T>();
    }

    public class Component : Object
    {
        internal static readonly List<Component> All = new();

        private bool _awoken;

        internal bool IsOn { get; private set; }

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal void Refresh()
        {
            if (gameObject.activeInHierarchy && !_awoken)
            {
                _awoken = true;
                Send("Awake");
            }

            var isOn = gameObject.activeInHierarchy && (this is not Behaviour behaviour || behaviour.enabled);
            if (isOn != IsOn)
            {
                IsOn = isOn;
                Send(isOn ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Only non-public methods are found, unlike Unity, which also calls public Awake,
        /// OnEnable, Update and the like.
        /// </summary>
        internal void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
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
        internal readonly List<Transform> Children = new();

        private Transform _parent;

        public Vector3 localPosition;

        public Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        /// <summary>
        /// Rotation is ignored, unlike Unity's lossyScale, which is affected by rotated parents.
        /// </summary>
        public Vector3 lossyScale => _parent == null
            ? localScale
            : new Vector3(_parent.lossyScale.x * localScale.x, _parent.lossyScale.y * localScale.y, _parent.lossyScale.z * localScale.z);

        /// <summary>
        /// Local values are kept as they are and no OnEnable or OnDisable is sent, unlike Unity,
        /// which by default keeps world position and updates active state on reparenting.
        /// </summary>
        public void SetParent(Transform parent)
        {
            _parent?.Children.Remove(this);
            _parent = parent;
            parent?.Children.Add(this);
        }
    }

    public static class Frame
    {
        public static void Run()
        {
            foreach (var component in Component.All.ToList().Where(c => c.IsOn))
            {
                component.Send("Update");
            }

            Component.All.OfType<UI.Graphic>().Where(g => g.gameObject.activeInHierarchy).ToList().ForEach(g => g.Rebuild());
        }
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> Colors = new();

        public void SetColor(string name, Color value) => Colors[name] = value;

        public Color GetColor(string name) => Colors.GetValueOrDefault(name);
    }

    public class SpriteRenderer : Component
    {
        private Dictionary<string, Color> _colors = new();

        public Sprite sprite;

        /// <summary>
        /// A plain field, unlike Unity's Renderer.material, which makes and returns a copy of the
        /// shared material.
        /// </summary>
        public Material material;

        public int sortingOrder;

        public bool flipX;

        public bool flipY;

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.Colors = new(_colors);

        public void SetPropertyBlock(MaterialPropertyBlock properties) => _colors = new(properties.Colors);
    }

    public class CanvasRenderer : Component
    {
        public bool cullTransparentMesh;

        public List<UIVertex> vertices { get; } = new();

        public Material material;

        public Texture texture;
    }
}
