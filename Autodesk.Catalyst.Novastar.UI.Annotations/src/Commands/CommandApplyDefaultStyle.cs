/*
 * Defines a model command that works on the selection and registers under its identifier from the
 * plug-in globals.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    public class CommandApplyDefaultStyle : CommandForModel
    {
        public CommandApplyDefaultStyle(Application application)
            :
            base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.CommandApplyDefaultStyle; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// Unconditionally true, so the command stays enabled whatever the selection holds.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return true;
            }
        }

        protected override void OnExecute()
        {
        }
    }
}
