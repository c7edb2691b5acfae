/*
 * Model command whose user-visible name comes from the UndoReSize resource and whose identifier is
 * Globals.CommandReSize. Everything else it does comes from CommandForModel.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    class CommandReSize : CommandForModel
    {
        public CommandReSize(Application application)
            : base(application)
        {
            UserName = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.UndoReSize;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandReSize; }
        }
    }
}
