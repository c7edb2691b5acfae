using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Definition;
using Autodesk.Catalyst.Components.Attributes;
using Autodesk.Catalyst.Components.Types.Primitive;
using Autodesk.Catalyst.Components.PlugIns;
using Autodesk.Catalyst.Components.PlugIns.UI;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Types;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.PlugIns.DataExchange;
using Autodesk.Catalyst.Components.Framework.Properties;
using Autodesk.Catalyst.Components.Types.Interactors;
using Autodesk.Catalyst.Components.Framework.Edits.Objects;
using Autodesk.Catalyst.Components.Framework.Edits;
using Autodesk.Catalyst.Components.Framework.Edits.Features.DataExchange;
using Autodesk.Catalyst.Components.Framework.Types.Compound;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Novastar.Components.Documents.Types;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Objects
{
    /// <summary>
    /// Publisher for the mobile target; it adds only its identifier to the base behaviour.
    /// </summary>
    public class MobilePublisher : Publisher
    {
        /// <summary>
        /// Not read or written anywhere in this class.
        /// </summary>
        int mCurrent = 0;

        // + ctor
        public MobilePublisher(Application application) :
            base(application)
        {
        }

        #region Implementation of Product Specific Overrides

        /// <summary>
        /// Publisher unique identifier
        /// </summary>
        public override string UniqueIdentifier { get { return Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Globals.MobilePublisher; } }
        
        #endregion
    }
}
