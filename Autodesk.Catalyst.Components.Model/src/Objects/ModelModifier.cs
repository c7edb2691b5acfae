using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// A modifier of the objects of a model document, whose handles show in the scene of the
    /// active sheet while it is visualized.
    /// </summary>
    public abstract class ModelModifier : Modifier, IDisplayNode
    {
        private IStorageObject mGraphicsCache;

        protected ModelModifier(ModelDocument document)
            : base(document)
        {
        }

        public ModelDocument ModelDocument
        {
            get { return Document as ModelDocument; }
        }

        public virtual IStorageObject GraphicsCache
        {
            get { return mGraphicsCache; }
            set { mGraphicsCache = value; }
        }

        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return null; }
        }

        /// <summary>
        /// Makes the modifier's node and puts it into the scene of the active sheet.
        /// </summary>
        public override void AddVisualization()
        {
            base.AddVisualization();
            Scene scene = ActiveScene;
            if (scene == null || GraphicsFactory == null)
                return;
            if (mGraphicsCache == null)
            {
                DisplayNodeGraphicsFactoryCreateRequest request =
                    new DisplayNodeGraphicsFactoryCreateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(this));
                GraphicsFactory.Create(request);
                mGraphicsCache = request.Result as IStorageObject;
            }
            Node node = mGraphicsCache as Node;
            if (node != null && !scene.TopNode.ContainsNode(node))
            {
                scene.TopNode.AddNode(node);
            }
        }

        /// <summary>
        /// Takes the modifier's node out of the scene.
        /// </summary>
        public override void RemoveVisualization()
        {
            Scene scene = ActiveScene;
            Node node = mGraphicsCache as Node;
            if (scene != null && node != null)
            {
                scene.TopNode.RemoveNode(node);
            }
            mGraphicsCache = null;
            base.RemoveVisualization();
        }

        private Scene ActiveScene
        {
            get
            {
                ModelDocument document = ModelDocument;
                return document != null && document.ActiveModelSheet != null ? document.ActiveModelSheet.Scene : null;
            }
        }
    }
}
