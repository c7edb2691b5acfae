/*
 * Wraps a Windows Forms KeyPressEventArgs in an EventContext, so key-press (character) handlers
 * receive the application, the sender and the pressed character data together as one object.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Components.Framework.Events
{
	public class KeyboardPressEventContext : EventContext
	{
		private KeyPressEventArgs mKeyPressEventArgs;

		public KeyPressEventArgs KeyPressEventArgs
		{
			get
			{
				return this.mKeyPressEventArgs;
			}
		}

		public KeyboardPressEventContext(Autodesk.Catalyst.Components.Framework.Objects.Application application, object sender, KeyPressEventArgs args) : base(application, sender)
		{
			this.mKeyPressEventArgs = args;
		}
	}
}
