/*
 * Saves the transformation of a single selected component instance to a file the user picks.
 * ActiveInstance yields the instance only when exactly one object is selected and that object is a
 * ComponentInstance. OnExecute then shows a save dialog and passes the instance's Transform trait,
 * read as a Matrix3d, to FileMetaData.SaveTransformation.
 */
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.Tools
{
    internal class CommandSavePosition : Command
    {
        private ComponentInstance ActiveInstance
        {
            get
            {
                if (Application == null)
                    return null;

                if (Application.ActiveDocument == null)
                    return null;

                // Zero or several selected objects give null, so OnExecute does nothing.
                if (Application.ActiveDocument.SelectionSet.Count != 1)
                    return null;

                return Application.ActiveDocument.SelectionSet[0].Object as ComponentInstance;
            }
        }

        public CommandSavePosition(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandToolsSavePosition; }
        }

        protected override void OnExecute()
        {
            var componentInstance = ActiveInstance;

            if (componentInstance != null)
            {
                var dlg = new SaveFileDialog();
                dlg.Filter = "All Files (*.*)|*.*||";
                dlg.Title = Resources.IDS_SELECT_FILE;
                
                // Choosing an existing file brings up no overwrite confirmation.
                dlg.OverwritePrompt = false;

                if (DialogResult.OK == dlg.ShowDialog())
                {
                    PathedObject pthObj = null;
                    // The trait is read with a null PathedObject and cast directly to Matrix3d.
                    Matrix3d matrix = (Matrix3d)componentInstance.GetTraitValue(ComponentInstanceTraitName.Transform, pthObj);
                    FileMetaData.SaveTransformation(dlg.FileName, matrix);
                }
            }
        }

        /// <summary>
        /// Marks the command as one that works on the current selection.
        /// </summary>
        public override bool IsSelectionUsed()
        {
            return true;
        }
    }
}
