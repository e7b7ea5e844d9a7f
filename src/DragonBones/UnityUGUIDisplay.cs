/*
 * A uGUI graphic that draws an externally supplied Mesh instead of building its own geometry.
 * OnPopulateMesh clears the vertex helper, and sharedMesh is pushed to the CanvasRenderer both in
 * the PreRender rebuild and every frame in Update. An assigned texture overrides the material's
 * main texture.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DragonBones
{
    /// <summary>
    /// @language zh_CN
    /// Unity 显示驱动。
    /// </summary>
    [DisallowMultipleComponent, ExecuteInEditMode, RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
    public class UnityUGUIDisplay : MaskableGraphic
    {
        /// <pre>
        /// 渲染网格
        /// </pre>
        /// <language>zh_CN</language>
        [HideInInspector]
        public Mesh sharedMesh;

        private Texture _texture;
        /// <private/>
        public override Texture mainTexture
        {
            get
            {
                // Falls back to the material's texture while no texture has been assigned.
                return _texture == null ? material.mainTexture : _texture;
            }
        }

        /// <private/>
        public Texture texture
        {
            get
            {
                return _texture;
            }
            set
            {
                // Skipping equal assignments avoids marking the material dirty, which would queue
                // a needless material rebuild.
                if (_texture == value)
                {
                    return;
                }

                _texture = value;
                SetMaterialDirty();
            }
        }

        /// <private/>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
        /// <private/>
        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);
            // A culled renderer gets no mesh update in this pass.
            if (canvasRenderer.cull)
            {
                return;
            }

            if (update == CanvasUpdate.PreRender)
            {
                canvasRenderer.SetMesh(this.sharedMesh);
            }
        }
        private void Update()
        {
            canvasRenderer.SetMesh(this.sharedMesh);
        }
    }
}
