// Stand-in for Unity's UI: graphics and their mesh rebuild.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }
    }
}

namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(Mesh mesh);

        void ModifyMesh(VertexHelper verts);
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> _stream = new();

        public void Clear() => _stream.Clear();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(_stream);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts) => _stream.AddRange(verts);
    }

    public class Graphic : UIBehaviour
    {
        private static readonly VertexHelper _vertexHelper = new();

        private Color _color = new Color(1, 1, 1, 1);

        private bool _isDirty;

        public Color color
        {
            get => _color;
            set
            {
                _color = value;
                SetVerticesDirty();
            }
        }

        public virtual Material material { get; set; }

        public virtual Texture mainTexture => null;

        public void SetVerticesDirty() => _isDirty = true;

        /// <summary>
        /// This marks the mesh for a full rebuild, unlike Unity, which handles material changes
        /// apart from vertex changes.
        /// </summary>
        public void SetMaterialDirty() => _isDirty = true;

        protected override void OnEnable() => _isDirty = true;

        /// <summary>
        /// Builds a unit quad, whereas Unity's Graphic fills its RectTransform's rect.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            var corners = new[] { Vector3.zero, new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0) };
            toFill.AddUIVertexTriangleStream(new[] { 0, 1, 2, 2, 3, 0 }.Select(i => new UIVertex { position = corners[i], color = color }).ToList());
        }

        internal void Rebuild()
        {
            if (!_isDirty)
            {
                return;
            }

            _isDirty = false;
            OnPopulateMesh(_vertexHelper);
            gameObject.Components.OfType<IMeshModifier>().ToList().ForEach(m => m.ModifyMesh(_vertexHelper));
            var canvasRenderer = GetComponent<CanvasRenderer>();
            _vertexHelper.GetUIVertexStream(canvasRenderer.vertices);
            canvasRenderer.material = material;
            canvasRenderer.texture = mainTexture;
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;

        public override Texture mainTexture => texture;
    }
}
