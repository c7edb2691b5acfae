/*
 * Keeps the Storyboard Editor's breadcrumb trail in step with the active storyboard entry and
 * shortens it when it is wider than the view. Above a fixed root crumb, the trail holds one crumb
 * per storyboard entry, from the outermost down to the active one, and the last crumb carries its
 * entry's number. NavigateToActiveStoryboard rebuilds the part above the root. Collapse replaces
 * crumbs in the middle with a single ... crumb whose handler gets the deepest hidden entry. Both
 * run when a storyboard of this document is activated while the editor is shown, and the event
 * subscriptions are removed when the document closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects
{
    internal class NavigationManager
    {
        private const string OMIT_SYMBOL = "...";
        private const string INDEX_SUFFIX = ". ";

        private const int MIN_SHOW_NUMBER = 1;

        private BreadCrumbs mBreadCrumbs;
        private HUDs.StoryboardEditor mStoryboardEditor;

        /// <summary>
        /// Position of the root crumb counted from the bottom of the trail; crumbs pushed before
        /// this manager was created stay below it.
        /// </summary>
        int mStoryboardsBreadCrumbIndex = -1;
        BreadCrumb mStoryboardsBreadCrumb;
        BreadCrumb mOmitBreadCrumb;

        /// <summary>
        /// Set after a collapse so the next NavigateToActiveStoryboard rebuilds the full trail even
        /// when its top crumb already matches.
        /// </summary>
        bool mCollapsed;

        public NavigationManager(HUDs.StoryboardEditor storyboardEditor, BreadCrumbs breadCrumbs)
        {
            mBreadCrumbs = breadCrumbs;
            mStoryboardEditor = storyboardEditor;

            // Taken before the root crumb is pushed, so it equals that crumb's position.
            mStoryboardsBreadCrumbIndex = mBreadCrumbs.Count();
            InitialStoryboardsBreadCrumb();
            mBreadCrumbs.Push(mStoryboardsBreadCrumb);

            NavigateToActiveStoryboard();

            Advice();
        }

        internal void Collapse()
        {
            if(mStoryboardEditor.State == HeadsUpDisplayState.Hidden)
            {
                return;
            }

            int controlableWidth = mStoryboardEditor.ActiveView.MaxAllowableBounds.Width;
            if(controlableWidth <=0 )
            {
                return;
            }

            NavigateToActiveStoryboard();
            // Stops when the trail holds the root plus at most one entry crumb: with the root at
            // index 2, a count of 4 or less leaves nothing to collapse.
            if (mBreadCrumbs.Count() <= mStoryboardsBreadCrumbIndex + MIN_SHOW_NUMBER + 1)
            {
                return;
            }

            // Layout runs first so Extents reflects the current crumbs before the width is
            // measured.
            mBreadCrumbs.PerformLayout();
            int currentWidth = mBreadCrumbs.Extents.Width;
            if(currentWidth <= controlableWidth)
            {
                return;
            }

            // The overflow plus the width of the ... crumb, since that crumb is inserted in place
            // of the hidden ones.
            int toCollapseWidth = mBreadCrumbs.Extents.Width - controlableWidth;
            toCollapseWidth += OmitBreadCrumb.Extents.Width;

            // After reversing, the first index + 1 items (the root crumb and any below it) are
            // skipped, leaving only the entry crumbs with the outermost first.
            List<BreadCrumb> breadCrumbsList = mBreadCrumbs.ToList();
            breadCrumbsList.Reverse();
            breadCrumbsList = breadCrumbsList.Skip(mStoryboardsBreadCrumbIndex + 1).ToList();

            // The middle crumb is always hidden; the loop then widens the hidden range alternately
            // left and right until the overflow is covered. The right side stops before the last
            // crumb, so the active entry stays visible. With five crumbs 0 to 4, half is 2, then
            // 1, 3 and 0 follow, leaving only ... and crumb 4.
            int half = (breadCrumbsList.Count - 1) / 2;
            int firstHalfIndex = half - 1;
            int secondHalfIndex = half + 1;

            toCollapseWidth -= breadCrumbsList[half].Extents.Width;

            while (toCollapseWidth > 0)
            {
                // No crumb is left on the left side, so the loop stops even if the trail still
                // overflows.
                if(firstHalfIndex < 0)
                {
                    break;
                }
                toCollapseWidth -= breadCrumbsList[firstHalfIndex].Extents.Width;
                firstHalfIndex--;

                if (toCollapseWidth <= 0 || secondHalfIndex >= breadCrumbsList.Count - 1)
                {
                    break;
                }

                toCollapseWidth -= breadCrumbsList[secondHalfIndex].Extents.Width;
                secondHalfIndex++;

                if (toCollapseWidth <= 0)
                {
                    break;
                }
            }

            // The trail is rebuilt from the same crumb objects, so the last crumb keeps its number
            // prefix.
            PopToTopStoryboard();

            // Pushes the visible crumbs before the gap, then the ... crumb, then the visible
            // crumbs from secondHalfIndex on.
            for (int i = 0; i <= firstHalfIndex; i++)
            {
                mBreadCrumbs.Push(breadCrumbsList[i]);
            }

            // The ... crumb takes the entry of the last hidden crumb, the one just before
            // secondHalfIndex, and its handler is given that entry.
            OmitBreadCrumb.Tag = breadCrumbsList[secondHalfIndex - 1].Tag;
            OmitBreadCrumb.Handler.ExecuteContext = OmitBreadCrumb.Tag;
            mBreadCrumbs.Push(OmitBreadCrumb);

            for (int i = secondHalfIndex; i < breadCrumbsList.Count; i++)
            {
                mBreadCrumbs.Push(breadCrumbsList[i]);
            }

            mCollapsed = true;
        }

        private void storyboardEvents_OnStoryboardActivated(StoryboardEventContext context)
        {
            // Reacts only after an activation in this editor's document, and only while the editor
            // is shown; Collapse then shortens the rebuilt trail if needed.
            if (context.Document == mStoryboardEditor.Document &&
                context.Timing == Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.After &&
                mStoryboardEditor.State == HeadsUpDisplayState.Shown)
            {
                NavigateToActiveStoryboard();
                Collapse();
            }
        }

        void documentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            if (context.Timing == Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.After && context.Document == mStoryboardEditor.Document)
            {
                // Clears the root crumb's link to the closing document's root entry before
                // unsubscribing.
                mStoryboardsBreadCrumb.Tag = null;
                if (mStoryboardsBreadCrumb.Handler != null)
                {
                    mStoryboardsBreadCrumb.Handler.ExecuteContext = null;
                }
                UnAdvice();
            }
        }

        private void Advice()
        {
            StoryboardEvents storyboardEvents = mStoryboardEditor.Application.EventManager.StoryboardEvents;
            storyboardEvents.OnStoryboardActivated += new StoryboardEventHandler(storyboardEvents_OnStoryboardActivated);

            DocumentEvents documentEvents = mStoryboardEditor.Application.EventManager.DocumentEvents;
            documentEvents.OnDocumentEventClosed += new DocumentEventContextHandler(documentEvents_OnDocumentEventClosed);
        }

        private void UnAdvice()
        {
            StoryboardEvents storyboardEvents = mStoryboardEditor.Application.EventManager.StoryboardEvents;
            // Removing a new delegate for the same instance and method detaches the one added in
            // Advice, since delegates compare equal by target and method.
            storyboardEvents.OnStoryboardActivated -= new StoryboardEventHandler(storyboardEvents_OnStoryboardActivated);

            DocumentEvents documentEvents = mStoryboardEditor.Application.EventManager.DocumentEvents;
            documentEvents.OnDocumentEventClosed -= new DocumentEventContextHandler(documentEvents_OnDocumentEventClosed);
        }

        private void InitialStoryboardsBreadCrumb()
        {
            mStoryboardsBreadCrumb = BuildBreadCrumb(mStoryboardEditor.Document.ActiveSheet.StoryboardSequenceEntry);
            // The root crumb shows a resource text instead of the root storyboard's name.
            mStoryboardsBreadCrumb.Text = Properties.Resources.StoryboardBreadScrumbText;
        }

        private BreadCrumb OmitBreadCrumb
        {
            get 
            {
                // Created on first use; its Tag and handler context are set by each Collapse.
                if (mOmitBreadCrumb == null)
                {
                    mOmitBreadCrumb = new BreadCrumb(mStoryboardEditor, BreadCrumbLocation.Off);
                    mOmitBreadCrumb.Text = OMIT_SYMBOL;
                    mOmitBreadCrumb.Handler = mStoryboardEditor.Application.CommandManager.Commands[PlugIn.Globals.NaviageToStoryboardCommand];
                    mOmitBreadCrumb.IsNavigable = true;
                    mOmitBreadCrumb.PerformLayout();
                }

                // Layout runs on every access so Extents is current when Collapse measures the
                // crumb.
                mOmitBreadCrumb.PerformLayout();
                return mOmitBreadCrumb; 
            }
        }

        private BreadCrumb BuildBreadCrumb(StoryboardSequenceEntry storyboardSequenceEntry)
        {
            BreadCrumb breadCrumb = new BreadCrumb(mStoryboardEditor, BreadCrumbLocation.Off);
            breadCrumb.Tag = storyboardSequenceEntry;
            breadCrumb.Text = storyboardSequenceEntry.Storyboard.Name;

            // The handler and its context are set only when the command manager holds any
            // commands; otherwise the crumb has no handler.
            if (mStoryboardEditor.Application.CommandManager.Commands.Count > 0)
            {
                breadCrumb.Handler = mStoryboardEditor.Application.CommandManager.Commands[PlugIn.Globals.NaviageToStoryboardCommand];
                breadCrumb.Handler.ExecuteContext = storyboardSequenceEntry;
            }
            breadCrumb.IsNavigable = true;
            return breadCrumb;
        }

        private bool NavigatedTo(StoryboardSequenceEntry storyboadEntry)
        {
            // Compares the top crumb's entry with the given one; for the sheet's root entry the
            // root crumb itself matches.
            BreadCrumb topBreadCrumb = mBreadCrumbs.Peek();
            StoryboardSequenceEntry currentNavigated = topBreadCrumb.Tag as StoryboardSequenceEntry;
            return currentNavigated == storyboadEntry;
        }

        private void NavigateToActiveStoryboard()
        {
            IllustrationSheet illustrationSheet = mStoryboardEditor.Document.ActiveSheet as IllustrationSheet;
            if (illustrationSheet == null)
            {
                return;
            }

            // Skips the rebuild when the trail already ends at the active entry and has not been
            // collapsed.
            if (!mCollapsed && NavigatedTo(illustrationSheet.ActiveStoryboardSequenceEntry))
            {
                return;
            }

            PopToTopStoryboard();

            List<StoryboardSequenceEntry> storyboardEntryPath = GetStoryboardEntryPath(illustrationSheet.ActiveStoryboardSequenceEntry);

            foreach (StoryboardSequenceEntry storyboardSequenceEntry in storyboardEntryPath)
            {
                BreadCrumb breadCrumb = BuildBreadCrumb(storyboardSequenceEntry);
                mBreadCrumbs.Push(breadCrumb);
            }

            AddIndexNumberForLastBreadCrumb();

            mCollapsed = false;
        }

        void PopToTopStoryboard()
        {
            if(mBreadCrumbs.NumberOfBreadCrumbs <=0)
            {
                return;
            }

            // Pops until the root crumb is on top, or until the trail is empty if the root crumb
            // is not in it.
            while (mBreadCrumbs.Peek() != mStoryboardsBreadCrumb)
            {
                mBreadCrumbs.Pop();

                if (mBreadCrumbs.NumberOfBreadCrumbs <= 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Walks Parent links from the given entry up to, but excluding, the sheet's root entry
        /// (or the top of a tree outside it, a detail view's), then reverses so the outermost comes first. Returns an empty list when the given entry
        /// is the root.
        /// </summary>
        private List<StoryboardSequenceEntry> GetStoryboardEntryPath(StoryboardSequenceEntry storyboardEntry)
        {
            List<StoryboardSequenceEntry> breadScrumbStoryboardEntries = new List<StoryboardSequenceEntry>();
            for (StoryboardSequenceEntry sbse = storyboardEntry;
                 sbse != null && sbse != mStoryboardEditor.Document.ActiveSheet.StoryboardSequenceEntry;
                 sbse = sbse.Parent)
            {
                breadScrumbStoryboardEntries.Add(sbse);
            }
            if (breadScrumbStoryboardEntries.Count > 0)
            {
                breadScrumbStoryboardEntries.Reverse();
            }
            return breadScrumbStoryboardEntries;
        }

        private void AddIndexNumberForLastBreadCrumb()
        {
            BreadCrumb topBreadCrumb = mBreadCrumbs.Peek();
            // The root crumb never gets a number.
            if(topBreadCrumb == mStoryboardsBreadCrumb)
            {
                return;
            }
            StoryboardSequenceEntry storyboardSequenceEntry = topBreadCrumb.Tag as StoryboardSequenceEntry;
            if(storyboardSequenceEntry == null)
            {
                return;
            }

            // With Number 3 and text Intro the crumb reads "3. Intro". NavigateToActiveStoryboard
            // builds this crumb fresh just before, so the prefix is not added twice.
            topBreadCrumb.Text = storyboardSequenceEntry.Number + INDEX_SUFFIX + topBreadCrumb.Text;
        }

    }
}
