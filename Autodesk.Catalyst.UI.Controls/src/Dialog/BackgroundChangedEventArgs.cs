using System;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    /// <summary>
    /// The background chosen in the background dialog.
    /// </summary>
    public class BackgroundChangedEventArgs : EventArgs
    {
        public BackgroundChangedEventArgs(IBackground background)
        {
            Background = background;
        }

        public IBackground Background { get; private set; }
    }
}
