/*
 * Starts detail view mode for one DetailView, handed to DetailViewModeBroker.Instance. The view
 * comes from the execute context, or failing that from the first DetailView in the active
 * document's selection. The command can run alongside other commands and reads the selection.
 * Enabled turns off while a CommandForModelInteractor is creating, but only when the active
 * document is a ModelDocument with a non-empty selection.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.UI.SelectOther;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    class CommandActivateDetailView : Command
    {
        public CommandActivateDetailView(Application application)
            : base(application)
        {
            this.UserName = Resources.CommandActivateDetailViewUserName;
        }

        public override bool IsExclusive()
        {
            return false;
        }
        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.CommandActivateDetailView; }
        }

        protected override void OnExecute()
        {
            // The execute context wins: the selection set is scanned only when the context is not
            // a DetailView.
            DetailView detailView = this.ExecuteContext as DetailView;

            if (detailView == null)
            {
                foreach (var sm in this.Application.ActiveDocument.SelectionSet)
                {
                    if (sm.Object != null && sm.Object is DetailView)
                    {
                        detailView = sm.Object as DetailView;
                        // Only the first DetailView in selection order is used, and any other
                        // selected detail views are ignored.
                        break;
                    }
                }
            }

           // If neither the context nor the selection gives a DetailView, the command does
           // nothing.
           if (detailView != null)
           {
                DetailViewModeBroker.Instance.BeginDetailViewMode(detailView);
           }
        
        }

        public override bool Enabled
        {
            get
            {
                if (base.Application.ActiveDocument != null && base.Application.ActiveDocument is ModelDocument)
                {
                    ModelDocument modelDoc = base.Application.ActiveDocument as ModelDocument;
                    // With nothing selected the interactor check is skipped and the base state
                    // applies.
                    if (modelDoc.SelectionSet.Count == 0)
                        return base.Enabled;

                    if (modelDoc.Interactors != null && modelDoc.Interactors.ActiveInteractor != null)
                    {
                        CommandForModelInteractor commandForModelInteractor = modelDoc.Interactors.ActiveInteractor as CommandForModelInteractor;
                        if (commandForModelInteractor != null)
                        {
                            // This result replaces base.Enabled, so the command is enabled
                            // whenever the interactor is not creating, even if the base would say
                            // otherwise.
                            return !commandForModelInteractor.IsCreating;
                        }
                    }
                }
                // Reached for non-model documents, and when there is no active interactor or it is
                // not a CommandForModelInteractor.
                return base.Enabled;
            }
        }


    }
}
