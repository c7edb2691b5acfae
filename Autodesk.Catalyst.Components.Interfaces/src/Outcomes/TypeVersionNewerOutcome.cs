using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
    ///<summary>
    /// This class is used to describe an error caused by a living object instance being encountered that has a versioning problem, for storage.
    ///</summary>
	public class TypeVersionNewerOutcome : Outcome
    {
        ///<summary>
        /// This function formats an error description string containing the name of the the versioned item, against what it was checked, and
        /// what the actual version was.
        /// </summary>
        /// <param name="zTypeName">Name being checked for versioning issues</param>
        /// <param name="supported">Supported version</param>
        /// <param name="supplied">Supplied/found version</param>
        public TypeVersionNewerOutcome( string zTypeName, ulong supported, ulong supplied ) 
			: base( Properties.Resource.TypeVersionNewerErrorText, new object[]{zTypeName,supported,supplied}, OutcomeSeverity.kError )
		{
		}
	}
}
