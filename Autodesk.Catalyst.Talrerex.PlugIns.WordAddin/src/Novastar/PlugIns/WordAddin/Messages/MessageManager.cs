/*
 * Acts as a shared relay for add-in notifications. Components subscribe to its eight events, and
 * any code holding the same instance raises one by calling the matching method. That method passes
 * the caller's sender and arguments unchanged to every subscriber. Each raising method first
 * checks for subscribers, so raising an event with none attached does nothing.
 */
using System;
namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Messages
{
	public class MessageManager
	{
		public event System.EventHandler<FileOpenedEventArgs> FileOpened;

		public event System.EventHandler<ShowSnapshotsEventArgs> ShowSnapshots;

		public event System.EventHandler<System.EventArgs> ClearAll;

		public event System.EventHandler<FileClosedEventArgs> FileClosed;

		public event System.EventHandler<BrowserPanelClearStatusEventArgs> BrowserPanelClearStatus;

		public event System.EventHandler<ShowBrowserPanelEventArgs> ShowBrowserPanel;

		public event System.EventHandler<ThumbnailUpdatedEventArgs> ThumbnailUpdated;

		public event System.EventHandler<SelectFirstStoryboardArgs> SelectFirstStoryboard;

		public void FireFileOpenedMessage(object sender, FileOpenedEventArgs args)
		{
			// Without subscribers the event field is null, and invoking it would throw
			// NullReferenceException, so this check makes raising a no-op instead.
			if (this.FileOpened != null)
			{
				// The caller's sender is forwarded rather than this manager, so handlers see the
				// component that sent the message.
				this.FileOpened(sender, args);
			}
		}

		public void ShowSnapshotsMessage(object sender, ShowSnapshotsEventArgs args)
		{
			if (this.ShowSnapshots != null)
			{
				this.ShowSnapshots(sender, args);
			}
		}

		/// <summary>
		/// ClearAll uses plain EventArgs and carries no payload.
		/// </summary>
		public void ClearAllMessage(object sender, System.EventArgs args)
		{
			if (this.ClearAll != null)
			{
				this.ClearAll(sender, args);
			}
		}

		public void FireFileClosedMessage(object sender, FileClosedEventArgs args)
		{
			if (this.FileClosed != null)
			{
				this.FileClosed(sender, args);
			}
		}

		public void FireBrowserPanelClearStatusMessage(object sender, BrowserPanelClearStatusEventArgs args)
		{
			if (this.BrowserPanelClearStatus != null)
			{
				this.BrowserPanelClearStatus(sender, args);
			}
		}

		public void FireShowBrowserPanelMessage(object sender, ShowBrowserPanelEventArgs args)
		{
			if (this.ShowBrowserPanel != null)
			{
				this.ShowBrowserPanel(sender, args);
			}
		}

		public void ThumbnailUpdatedMessage(object sender, ThumbnailUpdatedEventArgs args)
		{
			if (this.ThumbnailUpdated != null)
			{
				this.ThumbnailUpdated(sender, args);
			}
		}

		public void FireSelectFirstStoryboardMessage(object sender, SelectFirstStoryboardArgs args)
		{
			if (this.SelectFirstStoryboard != null)
			{
				this.SelectFirstStoryboard(sender, args);
			}
		}
	}
}
