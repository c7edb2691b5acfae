/*
 * Declares a model command under the clear-style identifier that reports it uses the current
 * selection and is always enabled.
 */
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    public class CommandClearStyle : CommandForModel
    {
        //************************************
        // Constructors
        //************************************
        public CommandClearStyle(Application application) : base (application)
        {
        }

        //************************************
        // Properties
        //************************************
        public override string UniqueIdentifier
        {
            // Returns the plug-in's shared identifier for this command rather than a value stored
            // on the instance.
            get { return PlugIn.Globals.CommandClearStyle; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool Enabled
        {
            get
            {
                // There is no check of the selection or document, so the command reports itself
                // enabled even with nothing selected.
                return true;
            }
        }

        //************************************
        // Methods
        //************************************
        protected override void OnExecute()
        {
        }
    }
}
