using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
   /// <summary>
   /// A command which sets the acceleration of the selected transitions.
   /// </summary>
   public class AccelerationCommand : Autodesk.Catalyst.Components.Framework.Objects.Command
   {
      /// <summary>
      /// A collection of selected objects used by this command.
      /// </summary>
      private List<Transition> SelectedTransitons
      {
         // Returns null when there is no document or selection sets, and an empty list when the
         // selection holds no transitions. Enabled treats both as disabled.
         get
         {
            // validate the command context & if the active document doesn't exist or if
            // the selection set doesn't exist.
            if (Application == null || Application.ActiveDocument == null ||
                Application.ActiveDocument.SelectionSets == null)
            {
               return null;
            }

            List<Transition> transitions = new List<Transition>();

            // Only TransitionSequenceEntry objects contribute; any other selected object is
            // skipped without notice.
            StoryboardSelectionSet selectionSet = (StoryboardSelectionSet)Application.ActiveDocument.SelectionSets["Catalyst-SelectionSet-Storyboard"];
            if (selectionSet.Count > 0)
            {
               foreach (PathedObject pObject in selectionSet)
               {
                  TransitionSequenceEntry sequence=pObject.Object as TransitionSequenceEntry;
                  if (sequence != null)
                  {
                     transitions.Add(sequence.Transition);
                  }
               }
            }

            return transitions;
         }
      }

      /// <summary>
      /// The identifier of this command.
      /// </summary>
      public override string UniqueIdentifier
      {
         get { return Globals.AccelerationCommand; }
      }

      /// <summary>
      /// Returns true if the command is enabled.
      /// </summary>
      public override bool Enabled
      {
         get
         {
            List<Transition> transitions = SelectedTransitons;
            if (transitions != null && transitions.Count > 0)
            {
               return true;
            }

            return false;
         }
      }

      /// <summary>
      /// Constructs a command for the specified application.
      /// </summary>
      /// <param name="application">The application context.</param>
      public AccelerationCommand(Autodesk.Catalyst.Components.Framework.Objects.Application application)
         : base(application)
      {
      }

      /// <summary>
      /// Called when the command is to execute its main function.
      /// </summary>
      protected override void OnExecute()
      {
         IList<Transition> transitions = SelectedTransitons;
         Autodesk.Catalyst.Components.Controls.Objects.RibbonControl control = ExecuteContext as Autodesk.Catalyst.Components.Controls.Objects.RibbonControl;
         if (control != null && control.Tag != null)
         {
            // The ribbon control's Tag must hold a TransitionAcceleration, since the cast throws
            // for any other type.
            TransitionAcceleration cTag=(TransitionAcceleration)control.Tag;
            TransactionManager transactionManager = Application.TransactionManager;
            // The multi-transaction groups every per-transition change into one undo step, named
            // by TxnModifyAcceleration.
            transactionManager.StartMultiTransaction(Application.ActiveDocument, Properties.Resources.TxnModifyAcceleration, null, false);
            foreach (Transition transition in transitions)
            {
               // Each transition gets its own transaction. It joins the group before the
               // assignment and is committed after it.
               TransactionForTransition transaction = new TransactionForTransition(transactionManager, transition);

               transactionManager.AddToMultiTransaction(transaction, false);

               transition.Acceleration = cTag;

               transaction.Commit();
            }
            // This closes the group opened above, so the whole set of changes is undone together.
            transactionManager.EndMultiTransaction(null, (TransactionManager.TransactingUnitLevel)(-1));
         }
      }
   }
}
