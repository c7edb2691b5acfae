/*
 * Base for commands that act on a model document. It adds the requirement that the active document
 * is a ModelDocument and gives subclasses that document already cast.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Base
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;

    public abstract class CommandForModel : Command
    {
        #region Public Constructors

        /// <summary>
        /// The class constructor
        /// </summary>
        /// <param name="application"></param>
        public CommandForModel(Application application)
            : base(application)
        {
        }

        #endregion

        #region Public Properties

        public override bool Enabled
        {
            get
            {
                // Both must hold: if another document type is active, or none, the command is
                // disabled even when the base would enable it.
                return base.Enabled && base.Application.ActiveDocument is ModelDocument;
            }
        }

        public ModelDocument ModelDocument
        {
            get
            {
                // Null when there is no active document or it is not a ModelDocument.
                return base.Application.ActiveDocument as ModelDocument;
            }
        }

        #endregion
    }
}
