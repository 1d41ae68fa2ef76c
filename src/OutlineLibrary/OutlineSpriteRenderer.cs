/*
 * Outlines a sprite by drawing a child SpriteRenderer with the same sprite, flips and sorting
 * order, using TargetMaterial and an _OutlineColor set through a property block. The child is
 * built in Awake, and OnEnable and OnDisable make its active state follow this component's enabled
 * flag. Each frame, Update compares the source with the child and recopies all settings when the
 * sprite, flips, sorting order or lossy scale change.
 */
using UnityEngine;

namespace OutlineLibrary
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class OutlineSpriteRenderer : MonoBehaviour, IOutline
    {
        private SpriteRenderer _outlineSpriteRenderer;
        
        private SpriteRenderer _spriteRenderer;
        
        public Material TargetMaterial;

        private Color _color;
        
        private Vector3 _oldLossyScale;

        private MaterialPropertyBlock _materialPropertyBlock;

        public bool IsEnabled
        {
            get => enabled;
            set => enabled = value;
        }

        private void Awake()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _materialPropertyBlock = new MaterialPropertyBlock();
            CreateOutline();
        }

        private void CreateOutline()
        {
            if (_outlineSpriteRenderer)
            {
                Destroy(_outlineSpriteRenderer);
                _outlineSpriteRenderer = null;
            }

            var outlineObject = new GameObject("Outline");
            outlineObject.transform.SetParent(transform);
            var outlineSpriteRenderer = outlineObject.AddComponent<SpriteRenderer>();
            SetParamsToSpriteRenderer(outlineSpriteRenderer);
            _outlineSpriteRenderer = outlineSpriteRenderer;
        }

        private void UpdateParams()
        {
            SetParamsToSpriteRenderer(_outlineSpriteRenderer);
        }

        private void SetParamsToSpriteRenderer(SpriteRenderer spriteRenderer)
        {
            // The child's active state mirrors the enabled flag as it is at the time of this call.
            spriteRenderer.gameObject.SetActive(IsEnabled);
            spriteRenderer.transform.localPosition = Vector3.zero;
            spriteRenderer.transform.localRotation = Quaternion.identity;
            // An identity local transform places the child exactly over the source and makes it
            // inherit the source's scale.
            spriteRenderer.transform.localScale = Vector3.one;
            spriteRenderer.sprite = _spriteRenderer.sprite;
            spriteRenderer.material = TargetMaterial;
            spriteRenderer.sortingOrder = _spriteRenderer.sortingOrder;
            spriteRenderer.flipX = _spriteRenderer.flipX;
            spriteRenderer.flipY = _spriteRenderer.flipY;
            // Reading the existing block first keeps any other properties already set on the
            // child.
            spriteRenderer.GetPropertyBlock(_materialPropertyBlock);
            _materialPropertyBlock.SetColor("_OutlineColor", _color);
            spriteRenderer.SetPropertyBlock(_materialPropertyBlock);
        }

        /// <summary>
        /// On first enable this runs after Awake, so the child already exists.
        /// </summary>
        private void OnEnable()
        {
            _outlineSpriteRenderer.gameObject.SetActive(true);
        }

        private void OnDisable()
        {
            _outlineSpriteRenderer.gameObject.SetActive(false);
        }

        private void Update()
        {
            // On the first frame the default zero vector normally differs from the real scale, so
            // settings are recopied once.
            if (_oldLossyScale != transform.lossyScale)
            {
                UpdateParams();
                _oldLossyScale = transform.lossyScale;
            }

            // Several of these checks may each call UpdateParams in the same frame, and each call
            // recopies everything.
            if (_outlineSpriteRenderer.sprite != _spriteRenderer.sprite)
            {
                UpdateParams();
            }

            if (_outlineSpriteRenderer.flipX != _spriteRenderer.flipX)
            {
                UpdateParams();
            }

            if (_outlineSpriteRenderer.flipY != _spriteRenderer.flipY)
            {
                UpdateParams();
            }

            if (_outlineSpriteRenderer.sortingOrder != _spriteRenderer.sortingOrder)
            {
                UpdateParams();
            }
        }

        public void SetOutline(Color color, float width)
        {
            // The color is stored so that later recopies keep it, and the width is not used.
            _color = color;
            UpdateParams();
        }

        private void OnDestroy()
        {
            Destroy(_outlineSpriteRenderer);
        }
    }
}
