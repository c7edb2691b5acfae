/*
 * Event data that carries the Node that has become the current folder.
 */
using System;

using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
	public class CurrentFolderChangedEventArgs : EventArgs
	{
		Node mCurrentFolder = null;

		public CurrentFolderChangedEventArgs(Node currentFolder)
		{
			mCurrentFolder = currentFolder;
		}

		public Node CurrentFolder { get { return mCurrentFolder; } }
	}
}
