/*
 * Saves the active document. CommandFileSave reuses the save translator and options held by the
 * document's storage. If storage cannot save or has no translator, it hands over to
 * CommandFileSaveAs with the same execute context. CommandFileSaveAs writes the native format,
 * then points the storage's file name and save translator at the new file so the next plain Save
 * goes there, and records the file in the recent-files list. CommandFileActiveFromMRU only
 * switches to an already open document that matches a recent-files entry.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// Save: the active document goes back to its file with the translator that opened or last
    /// saved it; a document that has no file yet is saved as a new one.
    /// </summary>
    public class CommandFileSave : Command
    {
        public CommandFileSave(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandFileSave; }
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        public override bool Enabled
        {
            get { return null != Application.ActiveDocument; }
        }

        protected override void OnExecute()
        {
            Document document = Application.ActiveDocument;
            if (document == null)
            {
                return;
            }
            TranslatorSaveOptions options = null;
            // GetTranslatorForSave is asked only when CanSave is true; the options it returns,
            // possibly null, go unchanged to Save.
            ITranslatorSave translatorForSave = document.Storage.CanSave ? document.Storage.GetTranslatorForSave(out options) : null;
            if (translatorForSave == null)
            {
                // A file name passed as the context reaches Save As too, which then saves there
                // without showing a dialog.
                Application.CommandManager.Commands[PlugIn.Globals.CommandFileSaveAs].Execute(ExecuteContext);
                return;
            }
            translatorForSave.Save(options);
        }
    }

    /// <summary>
    /// Save As: the active document is saved in the program's own format to the file given to the
    /// command, or else to the file picked in a save dialog; the file joins the recent files.
    /// </summary>
    public class CommandFileSaveAs : Command
    {
        public CommandFileSaveAs(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandFileSaveAs; }
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        public override bool Enabled
        {
            get { return null != Application.ActiveDocument; }
        }

        protected override void OnExecute()
        {
            Document document = Application.ActiveDocument;
            if (document == null)
            {
                return;
            }
            Translator native;
            // A missing native translator is tolerated. The dialog then has no filter, and the
            // storage keeps its previous save translator.
            Application.Translators.TryGetValue(Names.Translators.C4X.UniqueIdentifier, out native);

            // Only a non-empty string context skips the dialog; a context of any other type leads
            // to the dialog.
            string fileName = ExecuteContext as string;
            if (string.IsNullOrEmpty(fileName))
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    if (native != null)
                    {
                        // SaveFileDialog expects description and pattern separated by a bar, so
                        // the translator's two parts are joined into one filter pair.
                        dialog.Filter = native.FileFilterDescription + "|" + native.FileFilterExtensions;
                    }
                    // The dialog starts with the document's display name. Cancelling returns
                    // before anything is written.
                    dialog.FileName = document.DisplayName;
                    if (DialogResult.OK != dialog.ShowDialog())
                    {
                        return;
                    }
                    fileName = dialog.FileName;
                }
            }

            // The file is written before any storage state changes. If SaveNative throws, the file
            // name, save translator and recent list stay as they were.
            document.Storage.SaveNative(fileName);
            document.Storage.Filename = fileName;
            if (native != null)
            {
                document.Storage.TranslatorForSave = native.ITranslator;
            }
            document.SetDisplayNameFromFileName(fileName);
            // After the entry is added, FreshMRUListRequired is set so the menu knows its list
            // must be rebuilt.
            Application.ApplicationMenu.MostRecentlyUsed.AddMRUEntry(fileName);
            Application.ApplicationMenu.FreshMRUListRequired = true;
        }
    }

    /// <summary>
    /// Brings forward the open document of a recent-files entry (the entry is the command's
    /// context).
    /// </summary>
    public class CommandFileActiveFromMRU : Command
    {
        public CommandFileActiveFromMRU(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandFileActiveFromMRU; }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        protected override void OnExecute()
        {
            ApplicationMenuDocuemntItem item = ExecuteContext as ApplicationMenuDocuemntItem;
            if (item == null || string.IsNullOrEmpty(item.FullName))
            {
                return;
            }
            // Both sides go through Path.GetFullPath and a case-insensitive compare. Relative
            // paths, paths with a .\ segment and paths that differ only in letter case therefore
            // still match the stored file name.
            string fullName = Path.GetFullPath(item.FullName);
            // The first matching open document is activated. If none matches, nothing happens and
            // no file is opened.
            foreach (Document document in Application.Documents)
            {
                string fileName = document.Storage.Filename;
                if (!string.IsNullOrEmpty(fileName) && string.Equals(Path.GetFullPath(fileName), fullName, StringComparison.OrdinalIgnoreCase))
                {
                    document.Activate();
                    return;
                }
            }
        }
    }
}
