/*
 * Carries a ComponentDefinition alongside the application, sender and document that the
 * DocumentEventContext base takes, so handlers of definition events can read which definition was
 * involved.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Events
{
    public class ComponentDefinitionEventsContext : Autodesk.Catalyst.Components.Framework.Events.DocumentEventContext
    {
		#region Members

		private ComponentDefinition mDefinition;
		#endregion
		#region Members access

		/// <summary>
		/// Read-only; the definition is fixed when the context is built and is null if the caller
		/// passed null.
		/// </summary>
		public Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition Definition
		{
			get { return mDefinition; }
		}

		#endregion
	
		#region Public constructor

		public ComponentDefinitionEventsContext(Autodesk.Catalyst.Components.Framework.Objects.Application application,
			 object sender,
            Autodesk.Catalyst.Components.Framework.Objects.Document document,
			Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition definition)
			: base(application, sender, document)
		{
            mDefinition = definition;
		}
		#endregion
	}
}
