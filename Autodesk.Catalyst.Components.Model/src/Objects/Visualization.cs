/*
 * Abstract base class that records the model document it was built for and exposes it through a
 * read-only property.
 */
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public abstract class Visualization
    {
        public Visualization(ModelDocument document)
        {
            mDocument = document;
        }

        public ModelDocument Document
        {
            get { return mDocument; }
        }

        /// <summary>
        /// Set only by the constructor; a null document is accepted and stored as given.
        /// </summary>
        private ModelDocument mDocument;
    }
}
