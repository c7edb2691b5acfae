/*
 * Activates the document of the window passed as the execute context, unless that document is
 * already active. Drawing is suspended around the activation and resumed with true afterward.
 */
#region Using directives

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.Windows
{
    #region CommandActiveWindow Class

    public class CommandActiveWindow : Command
    {
        #region Public Methods

        public CommandActiveWindow(Application application)
            : base(application)
        {
        }
        #endregion

        #region Command Members

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandActiveWindow;
            }
        }
        #endregion

        #region CommandControl Members

        protected override void OnExecute()
        {
            // change focus?
            Window window = ExecuteContext as Window;
            // Any execute context that is not a Window is ignored.
            if (null != window)
            {
                Document document = window.Document;
                Document activeDocument = base.Application.ActiveDocument;
                // When no document is active, the window's document is always activated; when it
                // is already the active one, nothing happens.
                if ((null == activeDocument) || (activeDocument != document))
                {
                    // Suspend, activate and resume happen in this order, so the document is
                    // activated while its drawing is suspended.
                    document.DrawSuspend();
                    document.Activate();
                    document.DrawResume(true);
                }
            }
        }

        #endregion
    }

    #endregion
}
