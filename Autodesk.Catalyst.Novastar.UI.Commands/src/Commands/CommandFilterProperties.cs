/*
 * Opens a property filter dialog for a component selected in an illustration document and applies
 * the filter the user chooses. OnExecute gets a handler from CreatePropertySolver, loads it, and
 * shows the dialog. If the dialog is cancelled or the result is unusable, it clears the selection;
 * otherwise it applies the filter with drawing suspended and marks the model document dirty.
 * CreatePropertySolver builds a root filter when the selected instance is the one
 * GetTopLevelComponentInstance returns, and a plain component filter otherwise. Enabled is false
 * when the active model document has no selection or its active model interactor is creating.
 */
namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Names;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Autodesk.Catalyst.Novastar.UI.Commands.Dialog;
    using Autodesk.Catalyst.Novastar.UI.Commands.Objects;
    using Autodesk.Catalyst.UI.Common.Utility;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

	/// <summary>
	/// Filter properties command.
	/// </summary>
	public class CommandFilterProperties : CommandForModel
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandFilterProperties"/> class.
		/// </summary>
		/// <param name="application">Associated application.</param>
		public CommandFilterProperties(Application application) : base(application) { }

        /// <summary>
        /// Indicates whether this command is exclusive.
        /// </summary>
        /// <returns>Returns a boolean.</returns>
        public override bool IsExclusive() { return false; }

        /// <summary>
        /// Indicates whether this command requires a document to be either active or specified.
        /// </summary>
        /// <returns>Returns a boolean.</returns>
        public override bool IsSelectionUsed() { return true; }

        /// <summary>
        /// Gets the unique name identifier, consisting of only letters and digits.
        /// </summary>
        public override string UniqueIdentifier => Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandFilterProperties;

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void OnExecute()
        {
            IllustrationDocument illustrationDocument = this.Application.ActiveDocument as IllustrationDocument;

            if (illustrationDocument != null)
            {
                // The handler is null when nothing is selected or no component instance is
                // selected, so the command then does nothing at all.
                IPropertiesFilter handler = this.CreatePropertySolver();

                if (null == handler)
                    return;

                // The handler is loaded before the dialog receives it, so the dialog works on a
                // handler that is already filled.
                handler.OnLoad();

				PropertyFilterDialog dlg = new PropertyFilterDialog();

                dlg.Handler = handler;
                // The dialog's Valued option starts from the stored settings, not from any earlier
                // run of this command.
                dlg.Valued = handler.Settings.Valued;

                DialogResult result = dlg.ShowDialog();

                // These checks run however the dialog closed. In Valued mode,
                // OnPropertyNumber(true) returning 0 counts as an error. Any one of the three
                // conditions ends the command without applying.
                bool propertyError = dlg.Valued && handler.OnPropertyNumber(true) < 1;
                bool propertyEmpty = handler.Properties.Count < 1;
                bool quitDialog = result != DialogResult.OK;

                if (propertyError || propertyEmpty || quitDialog)
                {
                    // The selection is cleared on every early exit, including a plain cancel.
                    illustrationDocument.SelectionSet.Clear();
                    return;
                }

                // The busy cursor and the suspended drawing cover only the apply step, and both
                // are ended after the document is marked dirty.
                AnimatedBusyCursor busyCursor = new AnimatedBusyCursor(this.Application.ActiveDocument);

                busyCursor.Start();

                illustrationDocument.DrawSuspend();

                // de-selection
                illustrationDocument.SelectionSet.Clear();

                // The user's Valued choice is written back to the settings before OnApply uses it.
                handler.Settings.Valued = dlg.Valued;
                handler.OnApply(dlg.Valued);

                this.ModelDocument.Dirty();

                illustrationDocument.DrawResume(true);

                busyCursor.Stop();
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether this command is enabled.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Only model documents get these checks. Any other active document falls through
                // to base.Enabled.
                if (this.Application.ActiveDocument != null && this.Application.ActiveDocument is ModelDocument)
                {
                    ModelDocument modelDoc = this.Application.ActiveDocument as ModelDocument;

                    if (modelDoc.SelectionSet.Count == 0)
                    {
                        return false;
                    }

                    if (modelDoc.Interactors != null && modelDoc.Interactors.ActiveInteractor != null)
                    {
                        CommandForModelInteractor m = modelDoc.Interactors.ActiveInteractor as CommandForModelInteractor;

                        if (m != null)
                        {
                            // Disabled while a model interactor is creating. An interactor that is
                            // not creating returns true here without consulting base.Enabled.
                            return !m.IsCreating;
                        }
                    }
                }

                return base.Enabled;
            }
        }

        /// <summary>
        /// Gets the top level component instance.
        /// </summary>
        /// <returns>ComponentInstance as the top level component instance.</returns>
        private ComponentInstance GetTopLevelComponentInstance()
        {
            // Returns null when the active sheet is not a ModelSheet3D or has no model. The
            // caller's comparison then counts as not root.
            IllustrationDocument document = this.Application.ActiveDocument as IllustrationDocument;

            ModelSheet3D modelSheet3D = document.ActiveSheet as ModelSheet3D;

            if (modelSheet3D == null)
            {
                return null;
            }

            ModelBlock model = modelSheet3D.Model;

            if (null == model)
            {
                return null;
            }

            return model.ComponentInstance;
        }

        /// <summary>
        /// Create a property solver.
        /// </summary>
        /// <returns>IPropertiesFilter.</returns>
        private IPropertiesFilter CreatePropertySolver()
        {
            IPropertiesFilter handler = null;

            IllustrationDocument document = this.Application.ActiveDocument as IllustrationDocument;

            if (document != null)
            {
                if (document.SelectionSet.Count == 0)
                {
                    return handler;
                }

                PathedObject pathedObject = null;

                // Only the first selected component instance is used, and any later ones are
                // ignored.
                foreach (Autodesk.Catalyst.Components.Core.Utility.PathedObject occPathObj in document.SelectionSet)
                {
                    if (occPathObj.Object is ComponentInstance)
                    {
                        pathedObject = occPathObj;
                        break;
                    }
                }

                if (pathedObject == null)
                {
                    return handler;
                }

                ComponentInstance instance = pathedObject.Object as ComponentInstance;

                ComponentInstance topLevelComponentInstance = this.GetTopLevelComponentInstance();

                // Example: selecting the top-level assembly gives a RootComponentFilter with
                // Settings.Top true. Selecting a sub-part gives a ComponentFilter with Top false.
                bool isRootFilter = instance == topLevelComponentInstance;

                ComponentFilter componentFilter =
                    isRootFilter
                    ? new RootComponentFilter()
                    : new ComponentFilter();

                componentFilter.Application = this.Application;
                componentFilter.Source = null == pathedObject ? null : pathedObject;
                componentFilter.ModelDocument = this.ModelDocument;
                // The settings are reloaded on every call, and Top is then overwritten to match
                // the filter kind chosen above.
                componentFilter.Settings = FilterSettings.LoadSettings();

                componentFilter.Settings.Top = isRootFilter;

                handler = componentFilter;
            }

            return handler;
        }
	}
}
