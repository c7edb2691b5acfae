/*
 * Wraps a Windows Forms KeyEventArgs in an EventContext, so keyboard key handlers receive the
 * application, the sender and the key data as one object.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Components.Framework.Events
{
	public class KeyboardEventContext : EventContext
	{
		private KeyEventArgs mKeyEventArgs;

		public KeyEventArgs KeyEventArgs
		{
			get
			{
				return this.mKeyEventArgs;
			}
		}

		public KeyboardEventContext(Autodesk.Catalyst.Components.Framework.Objects.Application application, object sender, KeyEventArgs args) : base(application, sender)
		{
			this.mKeyEventArgs = args;
		}
	}
}
