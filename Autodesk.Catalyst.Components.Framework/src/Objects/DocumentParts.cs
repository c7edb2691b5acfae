/*
 * Defines pieces a document is built from: a sheet's trait system that stores a handle back to its
 * sheet, the set of highlighted objects, the modifier collection, and adorners with their
 * collection. Modifiers and Adorners both refuse duplicates and tie membership to side effects:
 * adding switches an item on (a modifier is enabled and shown, an adorner begins), and removing
 * switches it off. Both collections can suspend their members for a while and restore them later.
 * Adorners records exactly which members it ended, so its Resume begins only those.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The trait system of a sheet: the trait layers (snapshots) that make the sheet's state.
    /// </summary>
    public class SheetTraitSystem : TraitSystem
    {
        /// <summary>
        /// Handle to the owning sheet. After type activation it stays empty until Load fills it.
        /// </summary>
        private StorageObjectHandle<Sheet> mSheet;

        public SheetTraitSystem(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Shares the sheet's storage provider and keeps a handle to the sheet; the assignment
        /// relies on Sheet converting to the handle type.
        /// </summary>
        public SheetTraitSystem(Sheet sheet)
            : base(sheet._StorageProvider)
        {
            mSheet = sheet;
        }

        public Sheet Sheet
        {
            get { return mSheet; }
        }

        public override void Save(IStorageContext context)
        {
            // Base data goes into a nested "TraitSystem" section and the handle goes under
            // "Sheet". Load reads the same names in the same order; a change on one side only
            // makes stored data fail to match.
            context.CurrentStream.PushBase("TraitSystem");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Sheet", mSheet);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("TraitSystem");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("Sheet", out mSheet);
        }
    }

    /// <summary>
    /// The objects highlighted in a document (under the mouse, or drawing attention).
    /// </summary>
    public abstract class HighlightSet : PathedObjectSet
    {
        private Application mApplication;
        private Document mDocument;

        protected HighlightSet(Application application, Document document)
        {
            mApplication = application;
            mDocument = document;
        }

        public abstract string UniqueIdentifier { get; }

        public Application Application
        {
            get { return mApplication; }
        }

        public Document Document
        {
            get { return mDocument; }
        }
    }

    /// <summary>
    /// The modifiers shown in a document (the handles that drag what is selected).
    /// </summary>
    public class Modifiers : IEnumerable<Modifier>
    {
        /// <summary>
        /// Ordered list of modifiers; the check in Add keeps it free of duplicates.
        /// </summary>
        private List<Modifier> mModifiers = new List<Modifier>();
        /// <summary>
        /// True between Suspend and Resume.
        /// </summary>
        private bool mSuspended;

        public int Count
        {
            get { return mModifiers.Count; }
        }

        public void Add(Modifier modifier)
        {
            if (!mModifiers.Contains(modifier))
            {
                mModifiers.Add(modifier);
                // A modifier added during a suspension starts disabled, otherwise enabled, and is
                // shown either way.
                modifier.Enabled = !mSuspended;
                modifier.AddVisualization();
            }
        }

        public void Remove(Modifier modifier)
        {
            // Only a modifier actually in the list is disabled and has its visualization removed;
            // removing an unknown one does nothing.
            if (mModifiers.Remove(modifier))
            {
                modifier.Enabled = false;
                modifier.RemoveVisualization();
            }
        }

        public bool Contains(Modifier modifier)
        {
            return mModifiers.Contains(modifier);
        }

        /// <summary>
        /// Takes the modifiers away while an animation plays; forceHide hides those that stay
        /// visible while disabled too.
        /// </summary>
        public void Suspend(bool forceHide)
        {
            mSuspended = true;
            // Looping over a copy lets OnSuspend add or remove modifiers without invalidating the
            // enumeration; Resume does the same.
            foreach (Modifier modifier in mModifiers.ToArray())
            {
                modifier.OnSuspend(forceHide);
            }
        }

        public void Resume()
        {
            mSuspended = false;
            foreach (Modifier modifier in mModifiers.ToArray())
            {
                modifier.OnResume();
            }
        }

        public IEnumerator<Modifier> GetEnumerator()
        {
            // Enumerates the live list, so adding or removing a modifier during the enumeration
            // throws.
            return mModifiers.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The components (handles) of a modifier.
    /// </summary>
    public class ModifierComponents : List<ModifierComponent>
    {
    }

    /// <summary>
    /// Something drawn on or over an object of the document (a highlight, a clip) while it is
    /// in the document's adorners.
    /// </summary>
    public abstract class Adorner
    {
        private object mAdornedObject;
        private AdornerFlags mFlags;
        /// <summary>
        /// True between Begin and End. It guards both, so each hook runs once per activation.
        /// </summary>
        private bool mActive;

        protected Adorner(object adornedObject)
        {
            mAdornedObject = adornedObject;
        }

        public object AdornedObject
        {
            get { return mAdornedObject; }
        }

        public AdornerFlags Flags
        {
            get { return mFlags; }
            set { mFlags = value; }
        }

        public bool IsActive
        {
            get { return mActive; }
        }

        public void Begin(Adorners adorners)
        {
            // Begin on an active adorner is ignored, and End on an inactive one likewise, so
            // OnBegin and OnEnd always alternate.
            if (!mActive)
            {
                mActive = true;
                OnBegin(adorners);
            }
        }

        public void End(Adorners adorners)
        {
            if (mActive)
            {
                mActive = false;
                OnEnd(adorners);
            }
        }

        protected abstract void OnBegin(Adorners adorners);

        protected abstract void OnEnd(Adorners adorners);
    }

    /// <summary>
    /// The adorners of a document; an adorner begins when added and ends when removed.
    /// </summary>
    public class Adorners : IEnumerable<Adorner>
    {
        private Application mApplication;
        private Document mDocument;
        private List<Adorner> mAdorners = new List<Adorner>();
        /// <summary>
        /// Adorners ended by Suspend. Keeping them lets Resume restart only these, not adorners
        /// that were inactive for other reasons.
        /// </summary>
        private List<Adorner> mSuspended = new List<Adorner>();

        public Adorners(Application application, Document document)
        {
            mApplication = application;
            mDocument = document;
        }

        public Application Application
        {
            get { return mApplication; }
        }

        public Document Document
        {
            get { return mDocument; }
        }

        public int Count
        {
            get { return mAdorners.Count; }
        }

        public void Add(Adorner adorner)
        {
            if (!mAdorners.Contains(adorner))
            {
                mAdorners.Add(adorner);
                adorner.Begin(this);
            }
        }

        public void Remove(Adorner adorner)
        {
            // Removing also drops the adorner from the suspended list so Resume will not restart
            // it. If it was suspended, End finds it inactive and OnEnd does not run a second time.
            if (mAdorners.Remove(adorner))
            {
                mSuspended.Remove(adorner);
                adorner.End(this);
            }
        }

        public bool Contains(Adorner adorner)
        {
            return mAdorners.Contains(adorner);
        }

        /// <summary>
        /// Ends for now the adorners that have the flags (ignored for thumbnails while an
        /// animation renders them).
        /// </summary>
        public void Suspend(AdornerFlags flags)
        {
            foreach (Adorner adorner in mAdorners)
            {
                // An adorner is suspended when it shares at least one flag bit with the argument
                // and is active. For example, passing two flags ORed together catches an adorner
                // carrying either one. Inactive adorners are skipped, so a second Suspend adds no
                // duplicates.
                if ((adorner.Flags & flags) != 0 && adorner.IsActive)
                {
                    adorner.End(this);
                    mSuspended.Add(adorner);
                }
            }
        }

        public void Resume()
        {
            // Begins each suspended adorner once and empties the list, so a second Resume does
            // nothing.
            foreach (Adorner adorner in mSuspended)
            {
                adorner.Begin(this);
            }
            mSuspended.Clear();
        }

        public IEnumerator<Adorner> GetEnumerator()
        {
            // Enumerates a copy, so callers may add or remove adorners while iterating.
            return new List<Adorner>(mAdorners).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
