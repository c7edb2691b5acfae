namespace Autodesk.Catalyst.Components.Model.Selections
{
	using System;
	using System.Collections.Generic;
	using Autodesk.Catalyst.Components.Framework.Objects;
	using Autodesk.Catalyst.Components.Framework.Selections;
	using Autodesk.Catalyst.Components.Interfaces.Display;
	using Autodesk.Catalyst.Components.Interfaces.Framework;
	using Autodesk.Catalyst.Components.Model.Objects;
	using Autodesk.Catalyst.Components.Model.PlugInImplementation;
	using Autodesk.Catalyst.Components.Shapes;

	/// <summary>
	/// Overrides FilterSelectionMode
	/// To limit the selection only on work axis.
	/// </summary>
	public class WorkAxisSelectionMode : FilterSelectionMode
	{
		/// <summary>
		/// Filter that accepts only WorkAxis path entries; the shared Instance is normally used.
		/// </summary>
		public WorkAxisSelectionMode()
		{
		}

		/// <summary>
		/// Gets a value indicating whether is allowed.
		/// </summary>
		/// <param name="pathEntry">The path entry.</param>
		/// <returns>
		/// True if the path entry is an instance of a work axis
		/// </returns>
		public override bool IsAllowed(object pathEntry)
		{
			WorkAxis primitive = pathEntry as WorkAxis;

			// Subclasses of WorkAxis also pass, because the check uses the as cast.
			return null != primitive;
		}

		#region GetSupportedTypes
		/// <summary>
		/// Gets the supported types.
		/// </summary>
		/// <param name="contextSelFilter">The selection filter we want to inquire against.</param>
		/// <returns>A list holding the work axis type.</returns>
		public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
		{
			// The answer is the same whatever filter is passed in.
			return new List<Type> { typeof(WorkAxis) };
		}
		#endregion
		#region Instance

		public static WorkAxisSelectionMode Instance = new WorkAxisSelectionMode();
		#endregion
	}
}
