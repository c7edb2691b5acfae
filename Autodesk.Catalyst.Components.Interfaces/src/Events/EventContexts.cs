/*
 * Carry the data handed to listeners of storage-state, trait-layer, interpolated-layer,
 * sick-object and evaluation-network events. Each class takes all its values in its constructor,
 * stores them as given without checking for null, and exposes them through getters. Timing is the
 * only value that can be replaced after construction, and only on the two trait-system contexts.
 */
using System;

using Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.States;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Interfaces.Events
{
	/// <summary>
	/// Sent when a storage object changes its storage state.
	/// </summary>
	public class StorageObjectEventContext
	{
		private IApplication mApplication;
		private IStorageObject mStorageObject;
		/// <summary>
		/// The state before the change. Compare it with the object's current state to see which
		/// transition happened.
		/// </summary>
		private StorageObjectStates mPreviousState;

		/// <summary>
		/// Nothing is validated here, so a null application or object reaches listeners unchanged.
		/// </summary>
		public StorageObjectEventContext(IApplication application, IStorageObject storageObject, StorageObjectStates previousState)
		{
			mApplication = application;
			mStorageObject = storageObject;
			mPreviousState = previousState;
		}

		public IApplication Application
		{
			get { return mApplication; }
		}

		/// <summary>
		/// The object, already in its new state.
		/// </summary>
		public IStorageObject StorageObject
		{
			get { return mStorageObject; }
		}

		public StorageObjectStates PreviousState
		{
			get { return mPreviousState; }
		}
	}

	/// <summary>
	/// Sent around the activation and deactivation of a trait layer.
	/// </summary>
	public class TraitSystemEventContext
	{
		private IApplication mApplication;
		private TraitSystem mTraitSystem;
		private EventContextTiming mTiming;
		private TraitLayer mTraitLayer;
		private IDocument mDocument;

		/// <summary>
		/// The layer and document arguments are kept as passed, null included. Only the timing can
		/// be changed later, through its setter.
		/// </summary>
		public TraitSystemEventContext(IApplication application, TraitSystem traitSystem, EventContextTiming timing, TraitLayer traitLayer, IDocument document)
		{
			mApplication = application;
			mTraitSystem = traitSystem;
			mTiming = timing;
			mTraitLayer = traitLayer;
			mDocument = document;
		}

		public IApplication Application
		{
			get { return mApplication; }
		}

		public TraitSystem TraitSystem
		{
			get { return mTraitSystem; }
		}

		public EventContextTiming Timing
		{
			get { return mTiming; }
			// Unlike the layer, system and document, the timing can be overwritten after
			// construction. Anyone holding this context sees the latest value.
			set { mTiming = value; }
		}

		/// <summary>
		/// The layer being activated or deactivated.
		/// </summary>
		public TraitLayer TraitLayer
		{
			get { return mTraitLayer; }
		}

		public IDocument Document
		{
			get { return mDocument; }
		}
	}

	/// <summary>
	/// Sent around the building of an interpolated trait layer.
	/// </summary>
	public class TraitSystemInterpolatedEventContext
	{
		private IApplication mApplication;
		private TraitSystem mTraitSystem;
		private EventContextTiming mTiming;
		private TraitInterpolationContext mInterpolationContext;

		/// <summary>
		/// Same pattern as the trait-layer context. The interpolation details stand in for a single
		/// layer and document.
		/// </summary>
		public TraitSystemInterpolatedEventContext(IApplication application, TraitSystem traitSystem, EventContextTiming timing, TraitInterpolationContext interpolationContext)
		{
			mApplication = application;
			mTraitSystem = traitSystem;
			mTiming = timing;
			mInterpolationContext = interpolationContext;
		}

		public IApplication Application
		{
			get { return mApplication; }
		}

		public TraitSystem TraitSystem
		{
			get { return mTraitSystem; }
		}

		public EventContextTiming Timing
		{
			get { return mTiming; }
			// Writable for the same reason as on the trait-layer context. A listener reading it
			// later gets whatever value was last set.
			set { mTiming = value; }
		}

		public TraitInterpolationContext InterpolationContext
		{
			get { return mInterpolationContext; }
		}
	}

	/// <summary>
	/// Sent when an object's sick state changes.
	/// </summary>
	public class SickObjectEventContext
	{
		private IApplication mApplication;
		private IDocument mDocument;
		private ISickObject mSickObject;

		/// <summary>
		/// The document is stored next to the sick object so that listeners get both without a
		/// lookup.
		/// </summary>
		public SickObjectEventContext(IApplication application, IDocument document, ISickObject sickObject)
		{
			mApplication = application;
			mDocument = document;
			mSickObject = sickObject;
		}

		public IApplication Application
		{
			get { return mApplication; }
		}

		public IDocument Document
		{
			get { return mDocument; }
		}

		public ISickObject SickObject
		{
			get { return mSickObject; }
		}
	}

	/// <summary>
	/// Sent when an evaluator of a document's evaluation network is dirtied.
	/// </summary>
	public class EvaluationNetworkEventContext
	{
		private IApplication mApplication;
		private IDocument mDocument;
		/// <summary>
		/// Typed as object, so the sender can be anything; listeners must cast it themselves.
		/// </summary>
		private object mSender;
		private EventContextTiming mTiming;
		private Evaluator mEvaluator;

		public EvaluationNetworkEventContext(IApplication application, IDocument document, object sender, EventContextTiming timing, Evaluator evaluator)
		{
			mApplication = application;
			mDocument = document;
			mSender = sender;
			mTiming = timing;
			mEvaluator = evaluator;
		}

		public IApplication Application
		{
			get { return mApplication; }
		}

		public IDocument Document
		{
			get { return mDocument; }
		}

		public object Sender
		{
			get { return mSender; }
		}

		/// <summary>
		/// Read-only here, unlike the trait-system contexts. The timing given to the constructor is
		/// final.
		/// </summary>
		public EventContextTiming Timing
		{
			get { return mTiming; }
		}

		/// <summary>
		/// The evaluator that was dirtied.
		/// </summary>
		public Evaluator Evaluator
		{
			get { return mEvaluator; }
		}
	}
}
