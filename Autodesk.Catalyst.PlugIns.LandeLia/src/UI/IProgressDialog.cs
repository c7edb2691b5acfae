/*
 * Lets a dialog be handed its current progress as an integer.
 */
using System.Windows.Forms;

namespace Autodesk.Catalyst.PlugIns.LandeLia.UI
{
    public interface IProgressDialog
    {
        /// <summary>
        /// Gets the controller's stored progress, truncated toward zero.
        /// </summary>
        void UpdateValue(int value);
    }
}
