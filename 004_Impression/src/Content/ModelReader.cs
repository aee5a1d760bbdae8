using Impression.Graphics;

namespace Impression.Content
{
    public class ModelReader : ContentTypeReader<Model>
    {
        #region Constructor

        public ModelReader()
            : base() { }

        #endregion

        #region Implementation

        /// <summary>
        /// Layout: a vertex buffer and an index buffer as objects, then a material reference. The
        /// model is named after the asset being loaded.
        /// </summary>
        protected override Model Read(ContentReader input, Model existingInstance)
        {
            VertexBuffer vertexBuffer = input.ReadObject<VertexBuffer>();
            IndexBuffer indexBuffer = input.ReadObject<IndexBuffer>();
            Material material = input.ReadExternalReference<Material>();

            return new Model(vertexBuffer, indexBuffer, material) { Name = input.AssetName };
        }

        #endregion
    }
}
