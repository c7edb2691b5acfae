/*
 * Restricts selection to annotative dimensions and their witness lines and text blocks. IsAllowed
 * checks one entry's type, IsPathedObjectAllowed also requires an AnnotativeDimension on the path,
 * and GetSupportedTypes reports the same three types.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Novastar.Components.Dimensions.Selections
{
	public class DimensionSelectionMode : FilterSelectionMode
	{
        public static DimensionSelectionMode Instance = new DimensionSelectionMode();        
		#region Constructors and Destructors

		public DimensionSelectionMode()
		{
		}

		#endregion

		#region Overrides

		/// <summary>
		/// The type tests with as also accept subclasses, while null or any other object returns
		/// false.
		/// </summary>
		public override bool IsAllowed(object pathEntry)
		{
			AnnotativeDimension dim = pathEntry as AnnotativeDimension;
			if (dim != null)
				return true;

			WitnessLine line = pathEntry as WitnessLine;
			if (line != null)
				return true;

            TextBlock text = pathEntry as TextBlock;
            if (text != null)
				return true;

			return false;
		}

        public override bool IsPathedObjectAllowed(PathedObject pathedObject)
        {
            // A TextBlock or WitnessLine whose path holds no AnnotativeDimension is rejected even
            // though IsAllowed accepts it.
            return IsAllowed(pathedObject.Object) && pathedObject.ContainsObjectType(typeof(AnnotativeDimension));
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            // The context filter is ignored, so keep this list matching the types IsAllowed
            // accepts.
            return new List<Type>(){typeof(AnnotativeDimension), typeof(WitnessLine), typeof(TextBlock)};
        }
		#endregion
	}
}
