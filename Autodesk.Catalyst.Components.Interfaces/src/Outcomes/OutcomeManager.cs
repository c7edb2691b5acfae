/*
 * Keeps a process-wide list of Outcome objects, reached through the lazily created Instance
 * singleton. Outcomes arrive either directly or by converting an exception to a matching Outcome
 * subclass. PushOutcome and PushException nest all pending outcomes inside the new one and leave
 * it as the only entry, while AddOutcome and AddExceptioin simply append. Callers read the list
 * back with GetLastOutcome, GetOutcomes or HasErrorOutcomes, and empty it with ClearOutcomes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Autodesk.Catalyst.Components.Interfaces.Properties;
using Autodesk.Catalyst.Components.Interfaces.Events;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
    public class OutcomeManager
    {

        private OutcomeManager()
        { }

        public static OutcomeManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new OutcomeManager();
                }

                return mInstance;
            }
        }

        public void PushOutcome(Outcome outcome)
        {
            // The existing entries are copied into the new outcome's InnerOutcomes before
            // ClearOutcomes empties the list; reversing the two steps would lose them. Example:
            // with A and B stored, pushing C leaves one entry, C, whose inner outcomes end with A
            // and B.
            foreach (Outcome innerOutcome in mOutcomes)
            {
                outcome.InnerOutcomes.Add(innerOutcome);
            }

            ClearOutcomes();

            mOutcomes.Add(outcome);
        }

        /// <summary>
        /// Returns null when no outcome is stored.
        /// </summary>
        public Outcome GetLastOutcome()
        {
            if (mOutcomes != null)
            {
                return mOutcomes.LastOrDefault();
            }

            return null;
        }

        public List<Outcome> GetOutcomes()
        {
            // Returns the live list, not a copy, so changes made through it affect the manager.
            return mOutcomes;
        }

        public bool HasErrorOutcomes()
        {
            bool success = false;

            if (mOutcomes != null)
            {
                // Stops at the first outcome with Error severity; an empty list gives false.
                foreach (Outcome outcome in mOutcomes)
                {
                    if (outcome.Severity == OutcomeSeverity.Error)
                    {
                        success = true;
                        break;
                    }
                }
            }

            return success;
        }

        public void AddOutcome(Outcome outcome)
        {
            mOutcomes.Add(outcome);
        }

        public void PushException(Exception exception)
        {
            Outcome outcome = ConvertExceptionToOutcome(exception);

            PushOutcome(outcome);
        }

        public void AddExceptioin(Exception exception)
        {
            Outcome outcome = ConvertExceptionToOutcome(exception);

            AddOutcome(outcome);
        }

        public void ClearOutcomes()
        {
            mOutcomes.Clear();
        }

        private Outcome ConvertExceptionToOutcome(Exception exception)
        {
            Outcome outcome = null;

            // The checks run from specific to general. PathTooLong, EndOfStream, FileNotFound and
            // FileLoad exceptions all derive from IOException, so the IOException test must come
            // after them or it would catch every one. Anything unmatched becomes
            // UnknownErrorOutcome.
            if (exception is System.UnauthorizedAccessException)
            {
                outcome = new UnauthorizedAccessOutcome();
            }
            else if (exception is System.OutOfMemoryException)
            {
                outcome = new OutOfMemoryOutcome();
            }
            else if (exception is System.IO.PathTooLongException)
            {
                outcome = new PathTooLongOutcome();
            }
            else if (exception is System.IO.EndOfStreamException)
            {
                outcome = new EndOfStreamOutcome();
            }
            else if (exception is System.IO.FileNotFoundException)
            {
                outcome = new FileNotFoundOutcome();
            }
            else if (exception is System.IO.FileLoadException)
            {
                outcome = new FailedToLoadFileOutcome();
            }
            else if (exception is System.IO.IOException)
            {
                outcome = new FileInUsedOutcome();
            }
            else
            {
                outcome = new UnknownErrorOutcome();
            }

            return outcome;
        }

        private static OutcomeManager mInstance;
        private List<Outcome> mOutcomes = new List<Outcome>();
    }
}
