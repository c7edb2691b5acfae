/*
 * Holds the ribbon commands that edit a layer style on the active illustration sheet, plus the
 * commands that open, commit and cancel a layer-manager session. Each layer command takes a
 * StyleData, either as the execute context or from a ribbon button's Tag. It then nests
 * trait-system and snapshot transactions inside a multi-transaction and lets the subclass's
 * UpdateLayer change one StyleInstance property. After that it refreshes the view's graphics,
 * commits, and redraws. Start must come before Commit or Cancel: Start disables the UI and opens a
 * multi-transaction, and the other two re-enable the UI and end or abort that transaction.
 */
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CommandForModel = Autodesk.Catalyst.UI.Common.Commands.Base.CommandForModel;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands
{
    /// <summary>
    /// Base for one-property layer edits. Subclasses override only UpdateLayer, and UpdateLayer
    /// reads its new value from StyleData.Tag.
    /// </summary>
    public abstract class CommandForLayerBase : Autodesk.Catalyst.Components.Framework.Objects.Command
    {
        public CommandForLayerBase(Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
        }

        protected IllustrationDocument        IllustrationDocument => base.Application.ActiveDocument as IllustrationDocument;
        protected IllustrationSheet           IllustrationSheet    => IllustrationDocument.ActiveSheet as IllustrationSheet;

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }


        protected override void OnExecute()
        {
            // StyleData passed straight in as context also clears FocusReset. When the value
            // arrives through a ribbon button's Tag, FocusReset is left as it was.
            StyleData data = base.ExecuteContext as StyleData;

            if (data == null)
            {
                RibbonControlButton button = base.ExecuteContext as RibbonControlButton;

                if (button == null)
                    return;

                data = button.Tag as StyleData;
            }
            else
                FocusReset = false;

            if (data == null)
                return;

            var styleInstance = data.StyleInstance;

            if (styleInstance == null)
                return;


            // Opens the multi-transaction first, so the trait-system and snapshot transactions
            // below belong to it and can be undone as one step.
            TransactionManager tm = IllustrationDocument.Application.TransactionManager;
            tm.StartMultiTransaction(IllustrationDocument,
                                     "Swtich section plane flip",
                                     null);

            var traitSystem = IllustrationDocument.ActiveSheet.TraitSystem;

            var traitTransaction = new
                Autodesk.Catalyst.Components.Framework.Transactions.TransactionForTraitSystemState(
                    tm,
                    IllustrationDocument,
                    traitSystem);

            tm.StartTransaction(IllustrationDocument, traitTransaction);

            // The snapshot is null when the active trait layer is not a Snapshot; the later
            // PrepareSavedSnapshot call is guarded for that case.
            var snapshot = traitSystem.ActiveTraitLayer as Snapshot;

            var t = new Autodesk.Catalyst.Components.Framework.Transactions.TransactionForSnapshot(tm, snapshot);

            tm.StartTransaction(IllustrationDocument, t);

            UpdateLayer(data);

            // Runs even if UpdateLayer changed nothing, for example when the color dialog is
            // cancelled, so the inner transactions still commit.
            UpdateGraphics(UpdateFlags.PostModificationRequested, data.ViewInstance);

            if (snapshot != null)
                snapshot.PrepareSavedSnapshot();

            // Commits run in the reverse order of the starts: snapshot first, then trait-system
            // state, then the multi-transaction.
            t.Commit();
            traitTransaction.Commit();

            tm.EndMultiTransaction(null);

            IllustrationDocument.Draw();
        }

        public virtual void UpdateLayer(StyleData data)
        {
        }

        /// <summary>
        /// Asks the view instance's graphics factory to rebuild its display node with the given
        /// flag. A null view is ignored.
        /// </summary>
        public void UpdateGraphics(UpdateFlags flag, TwoDViewInstance viewInstance)
        {
            if (viewInstance != null)
            {
                TypedPathedObject
                    <IDisplayNode, IDisplayNode>
                    pathedRoot = new TypedPathedObject<IDisplayNode, IDisplayNode>(
                        viewInstance);
                DisplayNodeGraphicsFactoryUpdateRequest request =
                    new DisplayNodeGraphicsFactoryUpdateRequest(
                        pathedRoot,
                        flag);
                pathedRoot.Object.GraphicsFactory.Update(request);
            }
        }
    }

    public class CommandForLayersColor : CommandForLayerBase
    {
        public CommandForLayersColor(
            Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
        }

        public override string UniqueIdentifier => ID;


        /// <summary>
        /// GetCurrentMethod here returns this class's own ID getter, so the value is this class's
        /// full type name. Each subclass declares its own ID so it gets its own name.
        /// </summary>
        public static string ID => MethodBase.GetCurrentMethod().DeclaringType.FullName;

        public override void UpdateLayer(StyleData data)
        {
            // Tag must hold a boxed Color; Color.Empty means "let the user pick".
            Color color = (Color)data.Tag;

            if (color == Color.Empty)
            {
	            // Uses the StyleData's window as the dialog owner, falling back to the MDI
	            // parent's window.
	            IWin32Window parent = data.ParentWindow ?? Application.MDIParent.Window;
                ColorDialog colorDialog = new ColorDialog();
                colorDialog.CustomColors = CustomColors.ColorArray;

                DialogResult dr = colorDialog.ShowDialog(parent);

                // Cancelling or picking an empty color returns without changing LineColor.
                if (dr != DialogResult.OK || colorDialog.Color == Color.Empty)
                    return;

                color = colorDialog.Color;

                // Saves the dialog's custom colors back so the next color dialog shows them again.
                CustomColors.ColorArray = colorDialog.CustomColors;
            }

            data.StyleInstance.LineColor = color;
        }
    }

    public class CommandForLayerWeight : CommandForLayerBase
    {
        public CommandForLayerWeight(
            Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
        }

        public override string UniqueIdentifier => ID;


        public static string ID => MethodBase.GetCurrentMethod().DeclaringType.FullName;

        public override void UpdateLayer(StyleData data)
        {
            // The unboxing cast needs Tag to hold exactly a double; a boxed float or int throws
            // InvalidCastException.
            data.StyleInstance.LineWeight = (double)data.Tag;
        }
    }

    public class CommandForLayerType : CommandForLayerBase
    {
        public CommandForLayerType(
            Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
        }

        public override string UniqueIdentifier => ID;


        public static string ID => MethodBase.GetCurrentMethod().DeclaringType.FullName;

        public override void UpdateLayer(StyleData data)
        {
            // A Tag that is not a string sets LineType to null.
            data.StyleInstance.LineType = data.Tag as string;

            // Adds the chosen line style to the recently-used dash list only when that settings
            // instance exists.
            Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.DashesSettings.Instance?.AddRecentlyUsedItem(data.LineStyle);
        }
    }


    public class CommandForLayerVisiblity : CommandForLayerBase
    {
        public CommandForLayerVisiblity(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier => ID;


        public static string ID => MethodBase.GetCurrentMethod().DeclaringType.FullName;


        public override void UpdateLayer(StyleData data)
        {
            // Tag must hold a boxed bool.
            data.StyleInstance.Visible = (bool)data.Tag;
        }
    }

    public class CommandForLayerOpacity : CommandForLayerBase
    {
        public CommandForLayerOpacity(
            Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
        }

        public override string UniqueIdentifier => ID;


        public static string ID => MethodBase.GetCurrentMethod().DeclaringType.FullName;


        public override void UpdateLayer(StyleData data)
        {
            // Tag must hold exactly a boxed float.
            data.StyleInstance.Opacity = (float)data.Tag;
        }
    }


    class CommandStartLayerManager : CommandForModel
    {
        public CommandStartLayerManager(
            Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
        }

        IllustrationDocument IllustrationDocument => ModelDocument as IllustrationDocument;

        public override string UniqueIdentifier => ID;


        public static string ID => MethodBase.GetCurrentMethod().DeclaringType.FullName;

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }


        /// <summary>
        /// Returns before disabling the UI when there is no illustration document or MDI parent, so
        /// no session is opened then.
        /// </summary>
        protected override void OnExecute()
        {
            if (IllustrationDocument == null)
                return;

            var mdiParent = IllustrationDocument.Application.MDIParent;

            if (mdiParent == null)
                return;

            // The UI stays disabled until CommandCommitLayerManager or CommandCancelLayerManager
            // re-enables it.
            mdiParent.EnableUI(false);

            IllustrationDocument.Application.TransactionManager.StartMultiTransaction(
                IllustrationDocument,
                Properties.Resources.LayerTitle);

            var traitSystem = IllustrationDocument.ActiveSheet.TraitSystem;

            var snapshot = traitSystem.ActiveTraitLayer as Snapshot;

            // The begin event is fired only when the active trait layer is a Snapshot; the
            // multi-transaction is opened either way.
            if (snapshot != null)
            {
                var eventArgs = new
                    Autodesk.Catalyst.Components.Framework.Events.ScopeEditEventContext(
                        IllustrationDocument,
                        this,
                        snapshot);

                var events = Application.EventManager.ScopeEditEvents;
                events.FireScopeEditEventBegin(eventArgs);
            }
        }
    }


    class CommandCommitLayerManager : CommandForModel
    {
        public CommandCommitLayerManager(
            Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
        }

        IllustrationDocument IllustrationDocument => ModelDocument as IllustrationDocument;

        public override string UniqueIdentifier => ID;


        public static string ID => MethodBase.GetCurrentMethod().DeclaringType.FullName;

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }


        protected override void OnExecute()
        {
            if (IllustrationDocument == null)
                return;

            var mdiParent = IllustrationDocument.Application.MDIParent;

            if (mdiParent == null)
                return;

            var traitSystem = IllustrationDocument.ActiveSheet.TraitSystem;

            var snapshot = traitSystem.ActiveTraitLayer as Snapshot;

            if (snapshot != null)
            {
                var eventArgs = new
                    Autodesk.Catalyst.Components.Framework.Events.ScopeEditEventContext(
                        IllustrationDocument,
                        this,
                        snapshot);

                var events = Application.EventManager.ScopeEditEvents;
                // Fires the end event before closing the multi-transaction, so its handlers run
                // while the session is still open.
                events.FireScopeEditEventEnd(eventArgs);
            }

            mdiParent.EnableUI(true);

            // Closes the multi-transaction that CommandStartLayerManager opened, keeping all edits
            // made during the session.
            IllustrationDocument.Application.TransactionManager.EndMultiTransaction(null);
        }
    }


    class CommandCancelLayerManager : CommandForModel
    {
        public CommandCancelLayerManager(
            Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
        }

        IllustrationDocument IllustrationDocument => ModelDocument as IllustrationDocument;

        public override string UniqueIdentifier => ID;


        public static string ID => MethodBase.GetCurrentMethod().DeclaringType.FullName;

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }


        protected override void OnExecute()
        {
            if (IllustrationDocument == null)
                return;

            var mdiParent = IllustrationDocument.Application.MDIParent;

            if (mdiParent == null)
                return;

            var traitSystem = IllustrationDocument.ActiveSheet.TraitSystem;

            var snapshot = traitSystem.ActiveTraitLayer as Snapshot;

            if (snapshot != null)
            {
                var eventArgs = new
                    Autodesk.Catalyst.Components.Framework.Events.ScopeEditEventContext(
                        IllustrationDocument,
                        this,
                        snapshot);

                var events = Application.EventManager.ScopeEditEvents;
                // Fires the abort event before the multi-transaction is rolled back.
                events.FireScopeEditEventAbort(eventArgs);
            }

            mdiParent.EnableUI(true);

            // Discards every edit made since CommandStartLayerManager opened the
            // multi-transaction.
            IllustrationDocument.Application.TransactionManager.AbortMultiTransaction();
        }
    }
}
