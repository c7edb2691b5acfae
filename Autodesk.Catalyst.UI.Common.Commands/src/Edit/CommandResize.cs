namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces;

    /// <summary>
    /// Resize the selected object.
    /// </summary>
    internal class CommandResize : Command
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandResize"/> class.
        /// </summary>
        /// <param name="application">The application.</param>
        public CommandResize(Application application)
            : base(application)
        {
        }


        #endregion

        #region Properties

        /// <summary>
        /// Unique identifier.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                // This is a placeholder: executing the command does nothing.
                return Names.Commands.CommandResize;
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// OnExecute.
        /// </summary>
        protected override void OnExecute()
        {
        }


        #endregion
    }
}
