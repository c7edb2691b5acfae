namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    using System.Collections.Generic;

    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;
    using Autodesk.Catalyst.UI.Common.Commands.Base;

    /// <summary>
    /// Command to edit dimension text
    /// </summary>
    public class CommandEditDimensionText : CommandEditDimensionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandEditDimensionText"/> class.
        /// </summary>
        /// <param name="application">The command application</param>
        public CommandEditDimensionText(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandEditDimensionText; }
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        protected override void OnExecute()
        {
            // The dimension is resolved in order from the command's own Dimension, then from the
            // execute context itself, then from the Tag of a ribbon button passed as context. If
            // none yields a dimension, nothing happens.
            AnnotativeDimension dimension = this.Dimension;
            if (dimension == null)
            {
                dimension = this.ExecuteContext as AnnotativeDimension;
            }

            if (dimension == null)
            {
                RibbonControlButton button = this.ExecuteContext as RibbonControlButton;

                if (button == null)
                {
                    return;
                }

                dimension = button.Tag as AnnotativeDimension;
                if (dimension == null)
                {
                    return;
                }
            }

            // Editing is delegated to the interactor; this command only resolves the target and
            // starts it.
            CommandEditTextInteractor romCommand = new CommandEditTextInteractor(this.Application, this.ModelDocument, this, dimension);
            romCommand.Begin();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                {
                    return false;
                }

                // Enabled only for exactly one dimension, because in-place text editing acts on a
                // single dimension; zero or several disable the command.
                List<AnnotativeDimension> dimensions = Dimensions;
                return dimensions.Count == 1;
            }
        }

        /// <summary>
        /// Determines whether selection is used.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is selection used]; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsSelectionUsed()
        {
            return true;
        }
    }
}
