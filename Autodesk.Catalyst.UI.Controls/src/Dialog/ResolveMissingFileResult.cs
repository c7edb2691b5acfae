/*
 * Declares a background-change handler and the outcomes a missing-file dialog can report.
 */
using System.Windows;
using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    public delegate void BackgroundChangedHandler(BackgroundChangedEventArgs e);

    /// <summary>
    /// Result of showing ResolveMissingFileForm
    /// </summary>
    public enum ResolveMissingFileResult
    {
        /// <summary>
        /// Being zero, Cancel is the default value.
        /// </summary>
        Cancel = 0,
        Ok,
        Skip,
        SkipAll,
        Unknown
    };
}
