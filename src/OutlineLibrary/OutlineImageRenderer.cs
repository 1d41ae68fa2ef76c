/*
 * Draws a copy of another graphic's vertex stream in a single color, using that graphic's texture
 * and the material assigned here. Vertices arrive through UpdateMeshData, and the rebuild waits
 * for the next Update, so several updates in one frame cause a single rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OutlineLibrary
{
    public class OutlineImageRenderer : Graphic
    {
        public Material TargetMaterial;
        public Graphic TargetImage;

        private List<UIVertex> _vertices;

        private bool _isMarkedForRebuild;

        public override Texture mainTexture => TargetImage.mainTexture;

        public override Material material => TargetMaterial;
        
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            // Until vertex data arrives, the mesh stays empty.
            if (_vertices == null)
            {
                return;
            }
            
            var tempVertices = new List<UIVertex>();
            for (var i = 0; i < _vertices.Count; i++)
            {
                var vertex = _vertices[i];
                // Every copied vertex takes this graphic's color, replacing the source's vertex
                // color.
                vertex.color = color;
                tempVertices.Add(vertex);
            }
            toFill.AddUIVertexTriangleStream(tempVertices);
        }

        public void UpdateMeshData(List<UIVertex> vertices)
        {
            _vertices = vertices;
            _isMarkedForRebuild = true;
        }

        private void Update()
        {
            if (!_isMarkedForRebuild)
            {
                return;
            }
            
            SetVerticesDirty();
            SetMaterialDirty();
            _isMarkedForRebuild = false;
        }
    }
}
