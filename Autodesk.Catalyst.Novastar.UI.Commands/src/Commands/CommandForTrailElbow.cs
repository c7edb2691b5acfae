using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Commands.Transactions;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using DashLineStyle = Autodesk.Catalyst.Components.Display.Common.LineAppearance.DashLineStyle;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// A command on the shown trails of the selected components: the action is done on each of
    /// them, in one undoable step of the illustration.
    /// </summary>
    public abstract class CommandForTrailElbow : CommandForModel
    {
        protected CommandForTrailElbow(Application application) : base(application)
        {
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool Enabled
        {
            get { return base.Enabled && Trails.Count > 0; }
        }

        /// <summary>
        /// The shown trails of the selected components.
        /// </summary>
        protected List<TrailAnnotation> Trails
        {
            get { return PlugIn.PlugIn.CollectRelatedTrailAnnotations(ModelDocument).Where(trail => trail.Visibility).ToList(); }
        }

        protected abstract void DoActionForTrail(TrailAnnotation trail);

        protected override void OnExecute()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            List<TrailAnnotation> trails = Trails;
            if (document == null || trails.Count == 0)
            {
                return;
            }
            document.BeginTransaction(this, true);
            foreach (TrailAnnotation trail in trails)
            {
                DoActionForTrail(trail);
            }
            document.EndTransaction();
            document.Draw();
        }
    }

    /// <summary>
    /// Gives the trails the colour of the swatch picked (its Tag).
    /// </summary>
    public class CommandChangeTrailElbowColor : CommandForTrailElbow
    {
        public CommandChangeTrailElbowColor(Application application) : base(application) { }

        public override string UniqueIdentifier => Globals.CommandTrailElbowColor;

        protected override void DoActionForTrail(TrailAnnotation trail)
        {
            RibbonControl control = ExecuteContext as RibbonControl;
            if (control != null && control.Tag is Color)
            {
                trail.Color = (Color)control.Tag;
            }
        }
    }

    /// <summary>
    /// Gives the trails the line weight picked, in points (the item's Tag).
    /// </summary>
    public class CommandChangeTrailElbowWeight : CommandForTrailElbow
    {
        public CommandChangeTrailElbowWeight(Application application) : base(application) { }

        public override string UniqueIdentifier => Globals.CommandTrailElbowWeight;

        protected override void DoActionForTrail(TrailAnnotation trail)
        {
            RibbonControl control = ExecuteContext as RibbonControl;
            if (control != null && control.Tag is float)
            {
                trail.Weight = (float)control.Tag;
            }
        }
    }

    /// <summary>
    /// Gives the trails the dash style picked (the button's Tag) and keeps it first among the
    /// recently used dashes.
    /// </summary>
    public class CommandChangeTrailElbowDashes : CommandForTrailElbow
    {
        public CommandChangeTrailElbowDashes(Application application) : base(application) { }

        public override string UniqueIdentifier => Globals.CommandTrailElbowDashes;

        protected override void OnExecute()
        {
            RibbonControl control = ExecuteContext as RibbonControl;
            if (control == null || !(control.Tag is DashLineStyle))
            {
                return;
            }
            base.OnExecute();
            DashesSettings.Instance?.AddRecentlyUsedItem((DashLineStyle)control.Tag);
        }

        protected override void DoActionForTrail(TrailAnnotation trail)
        {
            trail.Dashes = (int)(DashLineStyle)((RibbonControl)ExecuteContext).Tag;
        }
    }

    /// <summary>
    /// Draws the trails solid, without dashes.
    /// </summary>
    public class CommandTrailElbowSolid : CommandForTrailElbow
    {
        public CommandTrailElbowSolid(Application application) : base(application) { }

        public override string UniqueIdentifier => Globals.CommandTrailElbowSolid;

        protected override void DoActionForTrail(TrailAnnotation trail)
        {
            trail.Dashes = 0;
        }
    }

    /// <summary>
    /// Turns the halo of the trails on or off, as the first of them is not, and keeps the choice
    /// for new trails.
    /// </summary>
    public class CommandHaloForTrailElbow : CommandForTrailElbow
    {
        private bool mHalo;

        public CommandHaloForTrailElbow(Application application) : base(application) { }

        public override string UniqueIdentifier => Globals.CommandHaloForTrailElbow;

        protected override void OnExecute()
        {
            List<TrailAnnotation> trails = Trails;
            if (trails.Count == 0)
            {
                return;
            }
            mHalo = !trails[0].Halo;
            TrailManager.Instance.Halo = mHalo;
            base.OnExecute();
        }

        protected override void DoActionForTrail(TrailAnnotation trail)
        {
            TransactionForHalo transaction = new TransactionForHalo(Application.TransactionManager, trail);
            Application.TransactionManager.StartTransaction(ModelDocument, transaction);
            trail.Halo = mHalo;
            transaction.Commit();
        }
    }

    /// <summary>
    /// Gives the trails the halo gap picked (the item's Tag) and keeps it for new trails.
    /// </summary>
    public class CommandHaloGapForTrailElbow : CommandForTrailElbow
    {
        public CommandHaloGapForTrailElbow(Application application) : base(application) { }

        public override string UniqueIdentifier => Globals.CommandHaloGapForTrailElbow;

        protected override void DoActionForTrail(TrailAnnotation trail)
        {
            RibbonControl control = ExecuteContext as RibbonControl;
            if (control != null && control.Tag is float)
            {
                trail.HaloGap = (float)control.Tag;
                TrailManager.Instance.HaloGap = (float)control.Tag;
            }
        }
    }

    /// <summary>
    /// Shows or hides the trails of the selected components: the check box is checked while they
    /// are shown.
    /// </summary>
    public class CommandToggleTrailVisibility : CommandForModel
    {
        public CommandToggleTrailVisibility(Application application) : base(application) { }

        public override string UniqueIdentifier => Globals.CommandToggleTrailVisibility;

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool Enabled
        {
            get { return base.Enabled && PlugIn.PlugIn.CollectRelatedTrailAnnotations(ModelDocument).Count > 0; }
        }

        protected override void OnExecute()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            List<TrailAnnotation> trails = PlugIn.PlugIn.CollectRelatedTrailAnnotations(ModelDocument);
            if (document == null || trails.Count == 0)
            {
                return;
            }
            RibbonControlCheckBox checkBox = ExecuteContext as RibbonControlCheckBox;
            bool visible = checkBox != null ? !checkBox.IsChecked : !trails.All(trail => trail.Visibility);
            document.BeginTransaction(this, true);
            trails.ForEach(trail => trail.Visibility = visible);
            document.EndTransaction();
            document.Draw();
        }
    }

    /// <summary>
    /// Lets trails take their bends by themselves or not.
    /// </summary>
    public class CommandToggleTrailAutoElbow : CommandForModel
    {
        public CommandToggleTrailAutoElbow(Application application) : base(application) { }

        public override string UniqueIdentifier => Globals.CommandToggleTrailAutoElbow;

        public override bool IsExclusive()
        {
            return false;
        }

        protected override void OnExecute()
        {
            TrailManager.Instance.AutoElbow = !TrailManager.Instance.AutoElbow;
        }
    }
}
