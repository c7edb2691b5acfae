/*
 * Supplies default translator open behaviour that subclasses can build on: Open returns a result
 * built with false unless overridden. Reading options forces batch mode, while displaying options
 * shows one reusable import dialog and copies its precision back only when the user confirms.
 */
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.UI.Controls.Dialog;


namespace Autodesk.Catalyst.Novastar.PlugIns.BaseTranslator
{
    public class BaseTranslatorOpen : ITranslatorOpen
    {
        /// <summary>
        /// Created lazily on the first display and then kept, so later calls reuse the same dialog
        /// instance.
        /// </summary>
        private TranslatorImportOptionDialog m_optionsDlg;

        public BaseTranslatorOpen()
        {

        }
        #region ITranslatorOpen implementation
        public TranslatorOpenOptions CreateOpenOptions()
        {
            return new TranslatorOpenOptions();
        }
        public void ReadOpenOptions(TranslatorOpenOptions options)
        {
            if (options != null)
            {
                // Assignment replaces any flags already set with Batch alone.
                options.OpenFlags = TranslatorOpenFlags.Batch; 
            }
        }
        public void WriteOpenOptions(TranslatorOpenOptions options)
        {
        }
        public void DisplayOpenOptions(TranslatorOpenOptions options)
        {
            // With null options no dialog is shown or created.
            if (options == null)
            {
                return;
            }

            if (m_optionsDlg == null)
            {
                m_optionsDlg = new TranslatorImportOptionDialog();
            }
            m_optionsDlg.StartPosition = FormStartPosition.CenterParent;
            // Cancelling leaves ImportPrecision unchanged.
            if (m_optionsDlg.ShowDialog() == DialogResult.OK)
            {
                options.ImportPrecision = m_optionsDlg.ImportPrecision;
            }
        }
        public virtual TranslatorOpenResults Open(TranslatorOpenOptions options)
        {
            return new TranslatorOpenResults(false);
        }
        #endregion

        /// <summary>
        /// Nothing to release here; the translators built on this class override it (sealed) and
        /// free their own resources.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
