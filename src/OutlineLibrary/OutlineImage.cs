/*
 * Draws a colored outline for a UI graphic by copying its mesh to a child Graphic renderer. Each
 * time the UI rebuilds this graphic's mesh, ModifyMesh hands the vertex stream to the child, which
 * redraws it in one color with its own material. The child is found or created on demand, and its
 * active state follows IsEnabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace OutlineLibrary
{
    public class OutlineImage : UIBehaviour, IMeshModifier, IOutline
    {
        private OutlineImageRenderer _outlineRenderer;
        
        private MaskableGraphic _maskableGraphic;

        public Material Material;

        private bool _isEnabled;

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                // Reading OutlineRenderer here may create the child object first.
                OutlineRenderer.gameObject.SetActive(value);
            }
        }

        public OutlineImageRenderer OutlineRenderer
        {
            get
            {
                if (!_outlineRenderer)
                {
                    _outlineRenderer = gameObject.GetComponentInChildren<OutlineImageRenderer>(true);
                }
                
                if (!_outlineRenderer)
                {
                    // Created only when no child renderer exists, inactive ones included, since
                    // the search above also looks at inactive children.
                    _outlineRenderer = InitializeImageBehaviour();
                }

                return _outlineRenderer;
            }
        }

        public MaskableGraphic MaskableGraphic
        {
            get
            {
                if (!_maskableGraphic)
                {
                    _maskableGraphic = GetComponent<MaskableGraphic>();
                }
                return _maskableGraphic;
            }
        }

        protected override void Awake()
        {
            // Links the child to this object's graphic so it draws with the same texture.
            OutlineRenderer.TargetImage = MaskableGraphic;
        }

        public void ModifyMesh(Mesh mesh)
        {
            
        }

        public void ModifyMesh(VertexHelper verts)
        {
            List<UIVertex> vertices = new List<UIVertex>();
            // Each call copies the full triangle stream into a new list, which the child keeps as
            // its pending mesh.
            verts.GetUIVertexStream(vertices);
            OutlineRenderer.UpdateMeshData(vertices);
        }
        
        private OutlineImageRenderer InitializeImageBehaviour()
        {
            var outlineObject = new GameObject("OutlineImageBehaviour");
            outlineObject.transform.parent = transform;
            outlineObject.transform.localPosition = Vector3.zero;
            outlineObject.transform.localRotation = Quaternion.identity;
            outlineObject.transform.localScale = Vector3.one;
            
            var canvasRenderer = outlineObject.AddComponent<CanvasRenderer>();
            // The outline mesh is not culled when its vertex alpha is zero.
            canvasRenderer.cullTransparentMesh = false;
            var outlineRenderer = outlineObject.AddComponent<OutlineImageRenderer>();
            outlineRenderer.TargetImage = MaskableGraphic;
            outlineRenderer.TargetMaterial = Material;
            outlineObject.SetActive(_isEnabled);

            return outlineRenderer;
        }

        public void SetOutline(Color color, float width)
        {
            // Width is not used here, and the child writes this color into every vertex when its
            // mesh is rebuilt.
            OutlineRenderer.color = color;
        }
    }
}
