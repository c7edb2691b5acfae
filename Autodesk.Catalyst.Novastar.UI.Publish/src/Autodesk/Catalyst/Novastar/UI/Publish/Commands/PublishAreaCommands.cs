/*
 * Holds the commands that manage a sheet's publish area. One command gives a sheet a default area
 * sized from the predefined screen resolutions and the document window. Another flips the
 * on-screen frame kept per document in the plug-in's HUD dictionary. The third edits size,
 * resolution and unit through PublishAreaDialog, previewing on that same frame, and commits the
 * result inside one document transaction.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using PublishAreaHUD = Autodesk.Catalyst.Novastar.UI.Publish.HUD.PublishArea;

namespace Autodesk.Catalyst.Novastar.UI.Publish.Commands
{
    /// <summary>
    /// Gives the document in ExecuteContext (else the active one) a publish area of the largest
    /// predefined resolution that fits its window, at 72 ppi, and tells that it was made.
    /// </summary>
    public class CommandCreateDefaultPublishArea : Command
    {
        public CommandCreateDefaultPublishArea(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreateDefaultPublishArea; }
        }

        protected override void OnExecute()
        {
            // A document passed as the execute context takes precedence, so the area can be made
            // for a document that is not the active one.
            Document document = (ExecuteContext as Document) ?? Application.ActiveDocument;
            IllustrationSheet sheet = document == null ? null : document.ActiveSheet as IllustrationSheet;
            if (sheet == null)
            {
                return;
            }

            // The client area of the document's default window is the bound the chosen resolution
            // must stay strictly inside.
            Size clientWindowSize = document.DefaultWindow.ClientWindowSize;
            Size size = Size.Empty;
            // Every resolution is tested and the last one that fits wins, so the result depends on
            // list order, not on area. For a 1300 x 800 window, 1280 x 720 is the last that fits,
            // because 1280 x 1024 is too tall and later entries are too wide.
            foreach (PredefinedResolution resolution in PredefinedResolutions.Instance)
            {
                // The comparison is strict, so a 1024 x 768 window does not take 1024 x 768 and
                // gets 800 x 600 instead. If no entry fits, size keeps its Size.Empty value.
                if (resolution.Width < clientWindowSize.Width && resolution.Height < clientWindowSize.Height)
                {
                    size = new Size(resolution.Width, resolution.Height);
                }
            }

            // A new area replaces any the sheet already had, always at 72 ppi.
            sheet.PublishArea = new Autodesk.Catalyst.Components.Framework.Objects.PublishArea(document, size, 72);
            // Raised on the area after it is assigned, so listeners can read it back from the
            // sheet.
            sheet.PublishArea.FireDefaultPublishAreaCreated();
        }
    }

    /// <summary>
    /// Shows or hides the active document's publish area frame; the choice stays with the frame.
    /// </summary>
    public class CommandPublishAreaToggleVisibility : Command
    {
        public CommandPublishAreaToggleVisibility(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandPublishAreaToggleVisibility; }
        }

        public override bool Enabled
        {
            get { return Application.ActiveDocument != null; }
        }

        protected override void OnExecute()
        {
            PublishAreaHUD publishArea;
            // Without an active document, or without a frame registered for that document in the
            // plug-in's dictionary, the command does nothing.
            if (Application.ActiveDocument == null || !PlugIn.PlugIn.PublishAreaHUDDictionary.TryGetValue(Application.ActiveDocument, out publishArea))
            {
                return;
            }

            // The frame's Visible flag is flipped first, and Show or Hide is then chosen from the
            // new value.
            publishArea.Visible = !publishArea.Visible;
            if (publishArea.Visible)
            {
                publishArea.Show();
            }
            else
            {
                publishArea.Hide();
            }
            // Checked mirrors the frame's state after the toggle, so the control's check mark
            // shows whether the frame is now visible.
            Checked = publishArea.Visible;
        }
    }

    /// <summary>
    /// Edits the active sheet's publish area in the publish area dialog, the frame previewing the
    /// size while the dialog is open; the new size, resolution and unit are one undoable change.
    /// </summary>
    public class CommandEditPublishArea : Command
    {
        public CommandEditPublishArea(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandEditPublishArea; }
        }

        public override bool Enabled
        {
            get
            {
                // Enabled only when the active sheet is an illustration sheet that already has a
                // publish area, which OnExecute relies on without checking again.
                IllustrationSheet sheet = Application.ActiveDocument == null ? null : Application.ActiveDocument.ActiveSheet as IllustrationSheet;
                return sheet != null && sheet.PublishArea != null;
            }
        }

        protected override void OnExecute()
        {
            // Needs no null checks because Enabled has already required a document whose active
            // sheet is an illustration sheet with a publish area.
            Document document = Application.ActiveDocument;
            IllustrationSheet sheet = document.ActiveSheet as IllustrationSheet;

            PublishAreaDialog dialog = new PublishAreaDialog();
            PublishAreaHUD publishAreaHUD;
            if (PlugIn.PlugIn.PublishAreaHUDDictionary.TryGetValue(document, out publishAreaHUD))
            {
                // The preview is attached only when the document has a frame in the dictionary;
                // without one, the dialog opens with no preview.
                dialog.PublishAreaPreview = new EditPublishAreaPreview(publishAreaHUD);
            }

            // Only OK writes the dialog's values back; cancelling leaves the publish area as it
            // was.
            if (dialog.ShowDialog(Application.MDIParent.Window) == DialogResult.OK)
            {
                Autodesk.Catalyst.Components.Framework.Objects.PublishArea publishArea = sheet.PublishArea;
                TransactionForDocument transaction = new TransactionForDocument(Application.TransactionManager, document);
                // The transaction is started before the three assignments, so size, ppi and size
                // option are recorded together and undo as one step.
                Application.TransactionManager.StartTransaction(document, transaction);
                publishArea.Size = dialog.PublishAreaSize;
                publishArea.PPI = dialog.DPI;
                publishArea.DefinedSizeOption = dialog.DefinedSizeOption;
                transaction.Commit();
            }
        }
    }
}
