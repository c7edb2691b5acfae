/*
 * Edits the plane of a single linear dimension. Enabled allows the command only when the base
 * allows it and exactly one selected dimension is an axial LinearDimension. OnExecute then starts
 * an interactor that receives this command and that dimension.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands {
	public class CommandEditDimensionPlane : CommandEditDimensionBase {
		public CommandEditDimensionPlane(Application application) : base(application) {
			UserName = Resources.CommandEditPlaneUserName;
		}

		public override string UniqueIdentifier { get { return Globals.CommandEditDimensionPlane; } }

		protected override void OnExecute() {
			// Any Dimension that is not a LinearDimension makes execution do nothing.
			if (Dimension is LinearDimension) {
				CommandEditDimensionPlaneInteractor interactor = new CommandEditDimensionPlaneInteractor(Application, ModelDocument, this, Dimension as LinearDimension);
				interactor.Begin();
			}
		}
		public override bool Enabled {
			get {
				if (!base.Enabled) { return false; }
				List<AnnotativeDimension> dimensions = Dimensions;
				// Selecting zero or several dimensions disables the command.
				if (dimensions.Count != 1) { return false; }
				
				LinearDimension ld = dimensions[0] as LinearDimension;
				// The as-cast yields null for other dimension kinds, so those are disabled along
				// with non-axial distance types.
				return ld != null && ld.Type == DistanceType.Axial;
			}
		}

		public override bool IsInterrupting() {
			return false;
		}

		public override bool IsSelectionUsed() {
			return true;
		}
	}
}
