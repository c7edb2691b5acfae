/*
 * Abstract base for services that supply documents. Every subclass reports the shared
 * DocumentServiceType GUID as its ServiceType and must name a default document type.
 * UnitPreferSymbol is false unless a subclass overrides it.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using System;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Framework.Services
{
    public abstract class DocumentService : Service
    {
        #region Methods
        public static Guid DocumentServiceType = new Guid("{82620496-B56B-481a-A2B8-88DB5C01B40B}");

        public override Guid ServiceType
        {
            get
            {
                return DocumentServiceType;
            }
        }

        public abstract RegisteredType DefaultDocumentType { get; }

        public virtual bool UnitPreferSymbol
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
