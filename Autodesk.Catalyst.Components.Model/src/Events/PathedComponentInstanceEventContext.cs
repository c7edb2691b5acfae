/*
 * Event context giving handlers a component instance together with the path that reached it.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Shapes;
namespace Autodesk.Catalyst.Components.Model.Events
{
    public class PathedComponentInstanceEventContext : ComponentInstanceEventContext
    {
		private PathedObject mPathedObject;

		/// <summary>
		/// The base gets null when po.Object is not a ComponentInstance; Path holds a new
		/// PathedObject built from po, not po itself.
		/// </summary>
		public PathedComponentInstanceEventContext(Application application, object sender, Document document,
			PathedObject po)
			: base(application, sender, document, po.Object as ComponentInstance)
		{
			mPathedObject = new PathedObject(po);
		}

		public PathedObject Path
		{
			get { return mPathedObject; }
		}
    }
}
