/*
 * Provides small commands that forward to other services or commands. CommandWhatIsNew asks the
 * online help service for one page, CommandMarketingKickOut opens a new MarketingKickOutHost on
 * every run, and CommandAppManager runs the application options command with its own execute
 * context. CommandEditTable finds the first TableAnnotation in the selection and passes it, as the
 * context, to a table-editing command looked up by a fixed identifier. CommandSnap flips SnapMode
 * on the advanced triad modifier of an active move interactor.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// Shows the help page of what is new in this release.
    /// </summary>
    public class CommandWhatIsNew : Command
    {
        public CommandWhatIsNew(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandWhatIsNew; }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        protected override void OnExecute()
        {
            Application.ServiceManager.OnlineHelpService.ShowHelp("LINK_ID_WHATSNEW.htm");
        }
    }

    /// <summary>
    /// Shows the publisher's news in its browser window.
    /// </summary>
    public class CommandMarketingKickOut : Command
    {
        public CommandMarketingKickOut(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            // The identifier is built from the plug-in's Globals.UniqueIdentifier and a fixed
            // suffix rather than taken from a Globals entry.
            get { return Globals.UniqueIdentifier + ".CommandMarketingKickOut"; }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        protected override void OnExecute()
        {
            // A new host is created on each run, and the command keeps no reference to it.
            new MarketingKickOutHost().Show();
        }
    }

    /// <summary>
    /// Opens the application options.
    /// </summary>
    public class CommandAppManager : Command
    {
        public CommandAppManager(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandAppManager; }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        protected override void OnExecute()
        {
            // If the options command is not registered, nothing happens.
            Command options = Application.CommandManager.Commands[Names.Commands.CommandApplicationOptions];
            if (options != null)
            {
                options.Execute(ExecuteContext);
            }
        }
    }

    /// <summary>
    /// Edits the selected parts list: hands the table to the command that edits tables.
    /// </summary>
    public class CommandEditTable : CommandForModel
    {
        /// <summary>
        /// The table-editing command is found by this identifier in the command manager, and this
        /// command stays disabled until that command is registered.
        /// </summary>
        private static readonly string CommandEditTableAnnotation = "Autodesk.Catalyst.Novastar.UI.Annotations.CommandEditTableAnnotation";

        public CommandEditTable(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandEditTable; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool Enabled
        {
            // Enabled requires a selected table and a registered target command; OnExecute checks
            // both again before running.
            get { return base.Enabled && SelectedTable != null && Application.CommandManager.Commands[CommandEditTableAnnotation] != null; }
        }

        private TableAnnotation SelectedTable
        {
            get
            {
                if (ModelDocument == null)
                {
                    return null;
                }
                // With several tables selected, only the first one found in the selection set is
                // edited, and other selected objects are ignored.
                foreach (PathedObject pathedObject in ModelDocument.SelectionSet)
                {
                    TableAnnotation table = pathedObject.Object as TableAnnotation;
                    if (table != null)
                    {
                        return table;
                    }
                }
                return null;
            }
        }

        protected override void OnExecute()
        {
            TableAnnotation table = SelectedTable;
            Command edit = Application.CommandManager.Commands[CommandEditTableAnnotation];
            if (table != null && edit != null)
            {
                edit.Execute(table);
            }
        }
    }

    /// <summary>
    /// Turns snapping of the move triad on or off: while on, the triad keeps the part it was
    /// grabbed by instead of taking its contextual part.
    /// </summary>
    public class CommandSnap : CommandForModel
    {
        public CommandSnap(Application application) : base(application) { }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandSnap; }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        private AdvanceTriadModifier Triad
        {
            get
            {
                CommandMoveInteractor interactor = ModelDocument == null || ModelDocument.Interactors == null
                    ? null : ModelDocument.Interactors.ActiveInteractor as CommandMoveInteractor;
                // Returns null when there is no document, no interactors, an active interactor
                // that is not a move interactor, or a modifier that is not an
                // AdvanceTriadModifier. Enabled and OnExecute both depend on this.
                return interactor == null ? null : interactor.TriadModifier as AdvanceTriadModifier;
            }
        }

        public override bool Enabled
        {
            get { return base.Enabled && Triad != null; }
        }

        protected override void OnExecute()
        {
            AdvanceTriadModifier triad = Triad;
            if (triad != null)
            {
                // Each run inverts the current mode, so two runs leave it as it was.
                triad.SnapMode = !triad.SnapMode;
            }
        }
    }
}
