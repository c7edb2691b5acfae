/*
 * Abstract base for settings tied to a document. It adds only three constructors, which pass a
 * document, an activation context or a storage provider straight to Settings.
 */
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    public abstract class DocumentSettings : Settings
    {
        public DocumentSettings(Document document) : base(document)
        {
        }
        #region Constructors
        public DocumentSettings(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        public DocumentSettings(IStorageProvider provider) : base(provider)
        {
        }
        #endregion
    }
}
