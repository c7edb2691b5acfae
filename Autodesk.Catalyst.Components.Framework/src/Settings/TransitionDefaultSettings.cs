/*
 * Keeps the defaults for new transitions (duration, acceleration and description) as document
 * settings. SetAsDefault copies a transition's values in, and ApplyDefault copies them onto
 * another transition. Save and Load write and read them with the document, and must keep the same
 * names and order: first the base DocumentSettings part inside its pushed section, then the three
 * fields.
 */
using System;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Settings
{
    /// <summary>
    /// Defaults applied to new transitions, saved with the document.
    /// </summary>
    public class TransitionDefaultSettings : DocumentSettings
    {
        public override string UniqueIdentifier
        {
            get { return "Catalyst-Settings-TransitionDefaultSettings"; }
        }

        #region Constructors
        public TransitionDefaultSettings(Document doc)
            : base(doc)
        { }

        public TransitionDefaultSettings(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        #endregion

        #region Default Transition feature properties
        /// <summary>
        /// These initial values are those of a new transition; they apply until SetAsDefault is
        /// called or a saved document loads its own.
        /// </summary>
        private double mDuration = 1.0;
        private TransitionAcceleration mAcceleration = TransitionAcceleration.Smooth;
        private String mDescription = String.Empty;
        #endregion

        /// <summary>
        /// Store the properties of the given transition as the default transition properties
        /// </summary>
        public void SetAsDefault(Transition transition)
        {
            // The values themselves are copied, so later edits to the given transition leave the
            // defaults unchanged.
            mDuration = transition.Duration;
            mAcceleration = transition.Acceleration;
            mDescription = transition.Description;
        }

        /// <summary>
        /// Apply the properties to the target transition
        /// </summary>
        public void ApplyDefault(Transition transition)
        {
            // Only these three properties are set; every other property of the target transition
            // keeps its value.
            transition.Duration = mDuration;
            transition.Acceleration = mAcceleration;
            transition.Description = mDescription;
        }

        #region Properties
        public double Duration
        {
            get { return mDuration; }
        }

        public TransitionAcceleration Acceleration
        {
            get { return mAcceleration; }
        }
        #endregion

        #region Loading and Saving
        public override void Save(IStorageContext context)
        {
            // The base class writes its fields inside a "DocumentSettings" section; Load pushes
            // the same name before reading them back, so the two names must match.
            context.CurrentStream.PushBase("DocumentSettings");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveDouble("mDuration", mDuration);
            // The enum is written as its integer value and cast back to TransitionAcceleration in
            // Load.
            context.CurrentStream.SaveInt32("mAcceleration", (int)mAcceleration);
            context.CurrentStream.SaveString("mDescription", mDescription);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("DocumentSettings");
            base.Load(context);
            context.CurrentStream.PopBase();

            int acceleration;
            // Fields are read under the same names Save wrote, straight into the members, so
            // loaded values replace the initial defaults.
            context.CurrentStream.LoadDouble("mDuration", out mDuration);
            context.CurrentStream.LoadInt32("mAcceleration", out acceleration);
            mAcceleration = (TransitionAcceleration)acceleration;
            context.CurrentStream.LoadString("mDescription", out mDescription);
        }
        #endregion
    }
}
