/*
 * Changes the leader type of every callout the user has selected, either directly or through one
 * of its leaders. Enabled recomputes the selected callouts on each query. OnExecute reads the
 * chosen type from the Tag of the ribbon control passed as the execute context. It then walks the
 * same selection inside one transaction, with drawing suspended.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Gives the selected callouts the leader type chosen in the leader gallery (its items' Tag is
    /// the LeaderType), as one undo step.
    /// </summary>
    internal class CommandEditLeader : CommandForModel
    {
        public CommandEditLeader(Application application)
            : base(application)
        {
            UserName = Properties.Resources.LeaderGlb;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandEditLeader; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool Enabled
        {
            // The selection is scanned again on every query; with nothing selected, or only
            // objects that are neither callouts nor leaders, the list is empty and the command is
            // off.
            get { return base.Enabled && SelectedCallouts().Count > 0; }
        }

        protected override void OnExecute()
        {
            RibbonControl item = ExecuteContext as RibbonControl;
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            // Does nothing, and opens no transaction, when run without a ribbon control, with a
            // Tag of another type, or on a document that is not an IllustrationDocument.
            if (item == null || !(item.Tag is LeaderType) || document == null)
            {
                return;
            }
            LeaderType leaderType = (LeaderType)item.Tag;
            document.BeginTransaction(this, true);
            // Drawing is suspended for the loop and resumed once before the transaction ends, so
            // several callouts are redrawn together rather than one by one.
            document.DrawSuspend();
            foreach (Callout callout in SelectedCallouts())
            {
                // Callouts that already have the chosen type get no assignment at all.
                if (callout.LeaderType != leaderType)
                {
                    callout.LeaderType = leaderType;
                }
            }
            document.DrawResume(true);
            document.EndTransaction();
        }

        /// <summary>
        /// The selected callouts, and those of the selected leaders, once each.
        /// </summary>
        private List<Callout> SelectedCallouts()
        {
            List<Callout> callouts = new List<Callout>();
            if (ModelDocument == null || ModelDocument.SelectionSet == null)
            {
                return callouts;
            }
            // A selected leader stands for its callout; if a callout and one of its leaders are
            // both selected, the Contains check keeps a single entry, so that callout is changed
            // once.
            foreach (TypedPathedObject<object, object> selected in ModelDocument.SelectionSet)
            {
                Callout callout = selected.Object as Callout;
                Leader leader = selected.Object as Leader;
                if (callout == null && leader != null)
                {
                    callout = leader.Callout;
                }
                if (callout != null && !callouts.Contains(callout))
                {
                    callouts.Add(callout);
                }
            }
            return callouts;
        }
    }
}
