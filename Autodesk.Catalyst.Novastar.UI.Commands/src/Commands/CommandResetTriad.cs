/*
 * Undoes a triad reorientation stored on a selected object and returns the active triad to its
 * default transform. Enabled and OnExecute both find their target through
 * GetPositioningSupportObject. That helper picks the first selection entry whose object implements
 * IPositioningSupport and hands the entry back through its ref argument. The command is enabled
 * only when that object reports a reorient transform. Execution also needs a
 * CommandTriadInteractor with a triad modifier as the document's active interactor.
 */
#region Available Namespaces
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Messages;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Novastar.Components.Application;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Commands.Utility;
using Autodesk.Catalyst.UI.Common;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
#endregion

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    internal class CommandResetTriad : Autodesk.Catalyst.UI.Common.Commands.Base.CommandForModel
    {
        public CommandResetTriad(Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
        }

		public override bool Enabled
		{
			get
			{
				// Filled by the helper, so the same selection entry is then passed to
				// GetTriadReorientTransform.
				PathedObject pathedObject = null;
                IPositioningSupport positioningSupport = GetPositioningSupportObject(ref pathedObject);
				if (positioningSupport == null)
				    return false;

				if (positioningSupport.GetTriadReorientTransform(pathedObject).HasValue)
					return true;

				return false;
			}
		}

		public override bool IsExclusive()
		{
			return true;
		}

		public override bool IsInterrupting()
		{
			return false;
		}

		public override string UniqueIdentifier
		{
			get
			{
				return Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandResetTriad;
			}
		}


		protected override void OnExecute()
        {
			// The "as" cast gives null when the active interactor is not a CommandTriadInteractor,
			// so this does nothing unless the triad interactor is active.
			var triadInteractor = ModelDocument.Interactors.ActiveInteractor as CommandTriadInteractor;
			if (triadInteractor == null || triadInteractor.TriadModifier == null)
				return;

			PathedObject pathedObject = null;
			IPositioningSupport positioningSupport = GetPositioningSupportObject(ref pathedObject);
			if (positioningSupport == null)
			    return;

			Matrix3d? resetMatrix = positioningSupport.GetTriadReorientTransform(pathedObject);
			// Nothing is reset when no reorientation is stored; the matrix value itself is used
			// only for this check.
			if (!resetMatrix.HasValue)
			    return;

			// Passing null clears the stored reorientation before the interactor's default
			// transform is fetched and applied.
			positioningSupport.SetTriadReorientTransform(pathedObject, null);

			var transform = triadInteractor.GetDefaultTransform(true);
			
			triadInteractor.TriadModifier.CurrentTransformation = transform;
			// The transform is assigned before UpdateGraphics, so the redraw shows the reset
			// triad.
			triadInteractor.TriadModifier.UpdateGraphics();
		}

        /// <summary>
        /// Walks the active document's selection in order and stops at the first entry whose Object
        /// is an IPositioningSupport. For example, with selection [A, B, C] where only B qualifies,
        /// it returns B's object and sets pathedObject to B. Every visited entry is written to
        /// pathedObject, so when none qualifies it holds the last entry while null is returned. An
        /// empty selection leaves it as passed in, and a missing application, document or selection
        /// set also gives null.
        /// </summary>
        private IPositioningSupport GetPositioningSupportObject(ref PathedObject pathedObject)
        {
			if (Application == null)
				return null;
			Document activeDocument = Application.ActiveDocument;
			if (activeDocument == null)
				return null;

            if (activeDocument.SelectionSet == null)
                return null;

            IPositioningSupport positioningSupport = null;
            foreach (TypedPathedObject<object, object> typedPathedObject in activeDocument.SelectionSet)
            {
                pathedObject = typedPathedObject;

                positioningSupport = typedPathedObject.Object as IPositioningSupport;
				if (positioningSupport != null)
                    break;
            }

			if (positioningSupport == null)
				return null;

            return positioningSupport;
        }
    }
}
