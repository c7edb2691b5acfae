/*
 * Holds one document's manipulators in a list and keeps their lifecycle in step with the
 * application's manipulator events and the document's modifier collection. Adding fires the added
 * event, then calls OnBegin, then registers the manipulator's modifier; removing fires the removed
 * event, calls OnEnd, then drops the modifier. Suspend and resume fire their events and call the
 * manipulator hooks without changing membership.
 */
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Catalyst.Components.Framework.Events;

    /// This class handles the dispatching of events for interactors.

    public class Manipulators : IEnumerable<Manipulator>
    {
        /// <summary>
        /// These only fill each event context; the events themselves are fired through
        /// Application.ApplicationInstance.
        /// </summary>
        private Application mApplication;
        private Document mDocument;

        public Manipulators(Application application, Document document)
        {
            mApplication = application;
            mDocument = document;
            mManipulators = new List<Manipulator>();
        }

        public bool Contains(Manipulator manipulator)
        {
            return mManipulators.Contains(manipulator);
        }

        public void AddManipulator(Manipulator manipulator)
        {
            // There is no duplicate check: adding the same manipulator twice stores it twice and
            // calls OnBegin twice.
            mManipulators.Add(manipulator);
            Application.ApplicationInstance.EventManager.ManipulatorEvents.FireManipulatorAdded(new ManipulatorEventContext(mApplication, mDocument, manipulator));
            manipulator.OnBegin();
            if (manipulator.Modifier != null)
            {
                mDocument.Modifiers.Add(manipulator.Modifier);
            }
        }

        public bool RemoveManipulator(Manipulator manipulator)
        {
            // Returns false and fires nothing when the manipulator is not held, so a second
            // removal is a no-op.
            if (mManipulators.Contains(manipulator))
            {
                mManipulators.Remove(manipulator);
                Application.ApplicationInstance.EventManager.ManipulatorEvents.FireManipulatorRemoved(new ManipulatorEventContext(mApplication, mDocument, manipulator));
                manipulator.OnEnd();
                if (manipulator.Modifier != null)
                {
                    mDocument.Modifiers.Remove(manipulator.Modifier);
                }
                return true;
            }
            return false;
        }

        public void ClearManipulators()
        {
            // Walks from the end so each removal does not shift entries not yet visited; every
            // removal still fires its event and OnEnd.
            for (int i = mManipulators.Count - 1; i >= 0; i--)
            {
                RemoveManipulator(mManipulators[i]);
            }
        }




        /// Suspending temporarily disables mouse-end effects while retaining kb accelerator events
        public void SuspendManipulator(Manipulator manipulator)
        {
            Application.ApplicationInstance.EventManager.ManipulatorEvents.FireManipulatorSuspended(new ManipulatorEventContext(mApplication, mDocument, manipulator));
            manipulator.OnSuspend();
        }

        public void SuspendManipulators()
        {
            // Iterates a copy so that handlers of the suspended event, or OnSuspend itself, can
            // add or remove manipulators without breaking the loop.
            var manipCopy = new List<Manipulator>(mManipulators);
            foreach (Manipulator manip in manipCopy)
            {
                SuspendManipulator(manip);
            }
        }

        /// Resuming enables reenables disabled mouse-end effects.
        public void ResumeManipulator(Manipulator manipulator)
        {
            Application.ApplicationInstance.EventManager.ManipulatorEvents.FireManipulatorResumed(new ManipulatorEventContext(mApplication, mDocument, manipulator));
            manipulator.OnResume();
        }

        public void ResumeManipulators()
        {
            var manipCopy = new List<Manipulator>(mManipulators);
            foreach (Manipulator manip in manipCopy)
            {
                ResumeManipulator(manip);
            }
        }

        public bool DesireIdleEffects()
        {
            // Returns true only if every manipulator wants idle effects; an empty collection
            // yields true.
            foreach (Manipulator manipulator in mManipulators)
            {
                if (manipulator.DesireIdleEffects() == false)
                {
                    return false;
                }
            }
            return true;
        }

        // Foreach related utilities
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            // Forwards to the enumerator of the live list, so changing the collection during a
            // foreach throws.
            return ((IEnumerable<Manipulator>)this).GetEnumerator();
        }

        IEnumerator<Manipulator> IEnumerable<Manipulator>.GetEnumerator()
        {
            return mManipulators.GetEnumerator();
        }

        List<Manipulator> mManipulators;
    }
}
