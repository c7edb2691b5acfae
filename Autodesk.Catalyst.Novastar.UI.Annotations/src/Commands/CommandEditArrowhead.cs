using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Properties;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.UI.Common.Utility;
using GdiDrawing = System.Drawing.Drawing2D;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
	/// <summary>
	/// Provides a command that allows the user to edit arrowhead for selected leaders. 
	/// </summary>
	internal class CommandEditArrowhead : CommandEditShapeBase
	{
		/// <summary>
		/// Initializes a new instance of the CommandEditArrowhead class.
		/// </summary>
		/// <param name="application">The N-Splash application.</param>
		public CommandEditArrowhead( Application application )
			: base( application )
		{
		}

		#region Command overrides

		/// <summary>
		/// Gets a unique identifier for each command.
		/// </summary>
		public override string UniqueIdentifier
		{
			get
			{
				return Globals.CommandEditArrowhead;
			}
		}

		/// <summary>
		/// Called when one of the following events occurs:
		/// a new command is run, 
		/// a new document is opened, 
		/// the selection changes, 
		/// an undo or redo is executed in the application, 
		/// or drawing attributes change.
		/// </summary>
		public override void OnUpdateUI()
		{
			// The base update runs first so its enable state is set before this override may
			// disable the controls below.
			base.OnUpdateUI();
			if( Suspended )
				return;

			// Nothing is disabled unless the gallery has at least one item, so an empty or unbound
			// gallery is left as the base set it.
			List<Autodesk.Catalyst.Components.Controls.Objects.RibbonControlGallery> bindingControls = BindingControls( Globals.UniqueIdentifier );
			if( bindingControls == null ||
				bindingControls.Count == 0 ||
				bindingControls[ 0 ].Groups.Count == 0 ||
				bindingControls[ 0 ].Groups[ 0 ].Items.Count == 0 )
				return;

			// Only the first callout found decides the leader type, so a mixed selection is judged
			// by whichever comes first.
			LeaderType leaderType = GetLeaderType();
			// These two leader types carry no arrowhead, so the gallery is disabled for them.
			if( leaderType == LeaderType.Linear3Point ||
				leaderType == LeaderType.NoLeader )
				EnableControls( false );
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Gets the current selected item's shape id.
		/// </summary>
		/// <returns>current shape id</returns>
		protected override Guid GetShapeType()
		{
			Guid shapeID = Guid.Empty;

			if( ModelDocument == null ||
				ModelDocument.SelectionSet == null ||
				ModelDocument.SelectionSet.Count == 0 )
				return shapeID;

			// A selected leader is resolved to its callout; other selected objects are ignored.
			foreach( TypedPathedObject<object, object> selected in ModelDocument.SelectionSet )
			{
				Callout callout = selected.Object as Callout;
				if( callout == null )
				{
					Leader leader = selected.Object as Leader;
					if( leader != null )
						callout = leader.Callout;
				}

				if( callout != null )
				{
					// Callouts with differing arrowheads yield Guid.Empty, so the gallery shows no
					// single current choice.
					if( shapeID != Guid.Empty && shapeID != callout.ArrowHeadGuid )
						return Guid.Empty;

					shapeID = callout.ArrowHeadGuid;
				}
			}

			return shapeID;
		}

		/// <summary>
		/// Sets new shape for selected item.
		/// </summary>
		/// <param name="shapeID">Shape Type</param>
		protected internal override void SetShapeType( Guid shapeID )
		{
			AnimatedBusyCursor cursor = new AnimatedBusyCursor( ModelDocument );
			cursor.Start();

			// Drawing is suspended so the callouts are redrawn once after all are changed, not
			// once per callout.
			ModelDocument.DrawSuspend();

			foreach( TypedPathedObject<object, object> selected in ModelDocument.SelectionSet )
			{
				Callout callout = selected.Object as Callout;
				if( callout == null )
				{
					Leader leader = selected.Object as Leader;
					if( leader != null )
						callout = leader.Callout;
				}

				// A leader and its own callout may both be selected, so the same callout can be
				// set twice; the value is the same either way.
				if( callout != null )
					callout.ArrowHeadGuid = shapeID;
			}

			ModelDocument.DrawResume( true );

			cursor.Stop();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns the leader type of the selected items.
		/// </summary>
		/// <returns>Selected leader type</returns>
		public LeaderType GetLeaderType()
		{
			// With no selection, or no callout in it, Linear is returned, which leaves the
			// arrowhead gallery enabled.
			LeaderType leaderType = LeaderType.Linear;

			if( ModelDocument == null ||
				ModelDocument.SelectionSet == null ||
				ModelDocument.SelectionSet.Count == 0 )
				return leaderType;

			foreach( TypedPathedObject<object, object> selected in ModelDocument.SelectionSet )
			{
				Callout callout = selected.Object as Callout;
				if( callout == null )
				{
					Leader leader = selected.Object as Leader;
					if( leader != null )
						callout = leader.Callout;
				}

				if( callout != null )
				{
					leaderType = callout.LeaderType;
					// Stops at the first callout; later callouts are not checked.
					break;
				}
			}

			return leaderType;
		}

		#endregion
	}
}
