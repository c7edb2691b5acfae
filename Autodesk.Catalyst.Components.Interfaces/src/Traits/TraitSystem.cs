using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;


namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// Owns a layer stack and a stack of modes, and turns every stack change into change notices
	/// sent through pooled comparers, one pass before the change and one after.
	/// </summary>
	public abstract class TraitSystem : StorageObjectIdentified
	{
		/// <summary>
		/// A Trait System must have a trait layer stack. 
		/// Not that the flattened layer is the resolution layer with regards to 
		/// trait resolution.
		/// </summary>
		private StorageObjectHandle< TraitLayerStack > mStack = null;
		static private Pool< TransientTraitLayer > gScratchLayers = new Pool< TransientTraitLayer >(); 

		/// <summary>
		/// Process-wide stack of trait systems that are running a comparison; each compare method
		/// pushes itself on entry and pops on exit, so nested compares unwind in order.
		/// GetTraitSystem reads the top as its mutable fallback.
		/// </summary>
		private static Stack< TraitSystem > gActiveTraitSystem = new Stack<TraitSystem>();
		private static void PushActiveTraitSystem( TraitSystem traitSystem )
		{
			lock( gActiveTraitSystem )
			{
				gActiveTraitSystem.Push( traitSystem );
			}
		}

		private static void PopActiveTraitSystem()
		{
			lock( gActiveTraitSystem )
			{
				gActiveTraitSystem.Pop();
			}
		}

		private static TraitSystem ActiveTraitSystem
		{
			get
			{
				lock( gActiveTraitSystem )
				{
					if( gActiveTraitSystem.Count > 0 )
					{
						return gActiveTraitSystem.Peek();
					}
				}

				return null;
			}
		}


		/// <summary>
		/// This stack allows for nested layer modifications.
		/// </summary>
		private Stack< TraitSystemModes > mModes = null;

		private bool mLockFlattenedLayer;

		public bool LockFlattnedLayer
		{
			get{ return mLockFlattenedLayer; }
			set{ mLockFlattenedLayer = value; }
		}

		/// <summary>
		/// Returns the trait system of the document owning the object. If that system's mode has
		/// any read-access bit set, the innermost system that is running a compare is used instead,
		/// and failing that, the application's active document's system. Returns null when no
		/// document is found.
		/// </summary>
		static public TraitSystem GetTraitSystem( IStorageObject storageObject )
		{
			TraitSystem traitSystem = null;
			IApplication application = Singletons.Application;

			IDocument document = Singletons.StorageProviderHost.GetDocumentForStorageObject( storageObject );
			if( document != null )
			{
				traitSystem = document.ActiveTraitSystem;

				// If the trait system was returned as read only, try to find a mutable trait 
				// system.
				if( ( traitSystem != null ) && ( ( traitSystem.Mode & TraitSystemModes.ReadAccessMask ) > 0 ) )
				{
					traitSystem = ActiveTraitSystem;

					// This behavior is used on Lynx, as document local traits paints will 
					// update the Document's Trait System.  However, if a trait were to be 
					// dragged from a trayitem, that would set its Trait System as active 
					// anf the drag would affect the tray item's Trait System.  This 
					// behavior ensures that a Trait System with mutable access is returned.
					if( traitSystem == null )
					{
						IDocument activeDocument = application.ActiveDocument;
						if( activeDocument != null )
						{
							traitSystem = activeDocument.ActiveTraitSystem;
						}
					}
				}
			}

			return traitSystem;
		}

		/// <summary>
		/// The bottom mode is pushed here and PopMode never removes it, so Mode can always peek.
		/// </summary>
		public TraitSystem( IStorageProvider storageProvider ): base( storageProvider )
		{
			mStack = new TraitLayerStack( storageProvider );
			mModes = new Stack<TraitSystemModes>();
			mModes.Push(TraitSystemModes.DefaultMode );

			TraitLayerStack traitLayerStack = mStack;
			traitLayerStack.TraitPayloads = new TraitPayloads();
		}

		/// <summary>
		/// Activation path used when loading: the stack is bound later in Load, so mStack stays
		/// null until then.
		/// </summary>
		public TraitSystem(
			IRegisteredTypeActivationContext context 
		) : base( context )
		{
			mModes = new Stack<TraitSystemModes>();
			mModes.Push(TraitSystemModes.DefaultMode );
		}


		/// <summary>
		/// Fraction of animationTime in milliseconds that has elapsed since startTime, clamped to
		/// 0..1. Hours and days of the span are ignored, so a span of 1h 0m 0.5s counts as 500 ms;
		/// with animationTime 1000 that gives 0.5.
		/// </summary>
		public double GetDeltaTime( DateTime startTime, double animationTime )
		{
			DateTime currentTime = DateTime.Now;
			TimeSpan timeSpan = currentTime - startTime;

			double deltaTime = ( ( timeSpan.Minutes * 60000 ) + 
			( timeSpan.Seconds * 1000 ) + 
			timeSpan.Milliseconds ) / animationTime;

			if(deltaTime > 1.0)
			{
				deltaTime = 1.0;
			}

			if(deltaTime < 0.0)
			{
				deltaTime = 0.0;
			}

			return deltaTime;
		}

		/// <summary>
		/// Exactly 0 or 1 reuses the initial or final state and fires only the After event. Any
		/// other value builds a new layer that the comparer fills in between the Before and After
		/// events.
		/// </summary>
		public void GetInterpolatedLayer( TraitInterpolationContext context )
		{
			TraitLayer layer = null;

			TraitSystemEvents traitSystemEvents = PlugIn.PlugIn.gTraitSystemEvents;
			TraitSystemInterpolatedEventContext eventContext = null;

			// Exact comparison, so a parameter of 0.9999 still takes the full interpolation path.
			if( 1.0 == context.Parameter )
			{
				context.InterpolatedState = context.FinalState;
				eventContext = new TraitSystemInterpolatedEventContext( PlugIn.PlugIn.gApplication, this, EventContextTiming.After, context );
				traitSystemEvents.FireTraitLayerInterpolated( eventContext );

				return;
			}
			else if( 0.0 == context.Parameter )
			{
				context.InterpolatedState = context.InitialState;
				eventContext = new TraitSystemInterpolatedEventContext( PlugIn.PlugIn.gApplication, this, EventContextTiming.After, context );
				traitSystemEvents.FireTraitLayerInterpolated( eventContext );

				return;
			}

			layer = new InterpolatedTraitLayer( GlobalStorageProvider.Instance );
			context.InterpolatedState = layer;

			eventContext = new TraitSystemInterpolatedEventContext( PlugIn.PlugIn.gApplication, this, EventContextTiming.Before, context );
			traitSystemEvents.FireTraitLayerInterpolated( eventContext );

			TraitLayerStackInterpolateComparer comparer = TraitLayerStackInterpolateComparer.gInstance;
			comparer.InterpolationContext = context;
			CompareTraitLayerStacks( context.InitialStack, context.FinalStack, comparer );
			// The comparer is a shared instance, so its context is cleared to stop it holding on
			// to this call's context.
			comparer.InterpolationContext = null;

			eventContext.Timing = EventContextTiming.After;
			traitSystemEvents.FireTraitLayerInterpolated( eventContext );
		}

		/// <summary>
		/// Note the TraitSystem flattened view is used for trait resolution.
		/// </summary>
		public TraitLayerStack TraitLayerStack
		{
			get{ return mStack; }
		}



		/// <summary>
		/// The current TraitSystem mode.
		/// </summary>
		public TraitSystemModes Mode
		{
			get{ return mModes.Peek(); }
		}
		
		/// <summary>
		/// When the new mode carries no mutable-access bits, the current mode's mutable bits are
		/// inherited, and the same is done for query bits. Other bits come only from the argument.
		/// </summary>
		public void PushMode( TraitSystemModes mode )
		{
			TraitSystemModes pushedMode = mode;
			if( ( pushedMode & TraitSystemModes.MutableAccessMask ) == 0 )
			{
				pushedMode = pushedMode | ( TraitSystemModes.MutableAccessMask ) & Mode;
			}
			if( ( pushedMode & TraitSystemModes.QueryAccessMask ) == 0 )
			{
				pushedMode = pushedMode | ( TraitSystemModes.QueryAccessMask ) & Mode;
			}

			mModes.Push( pushedMode );
		}

		public void PopMode()
		{
			// Never pops the default mode pushed by the constructor.
			if( mModes.Count > 1 )
			{
				mModes.Pop();
			}
		}

		
		/// <summary>
		/// Gets the top TraitLayer, or sets the top TraitLayer.
		/// </summary>
		public TraitLayer ActiveTraitLayer
		{
			get
			{ 
				if( TraitLayerStack.Count == 0 )
				{
					return null;
				}

				return TraitLayerStack.Peek(); 
			}
			set
			{
				ActivateTraitLayer( value );
			}
		}
		
		/// <summary>
		/// Activates a trait layer.  Only activated trait layers can 
		/// be changed.
		/// </summary>
		/// <param name="traitLayer">The layer to activate.</param>
		/// <returns>The old active layer.</returns>
		public virtual TraitLayer ActivateTraitLayer( TraitLayer traitLayer )
		{
			// Reference comparison; re-activating the top layer fires no events.
			if( traitLayer == ActiveTraitLayer )
			{
				return traitLayer;
			}

			if( TraitLayerStack.Count == 0 )
			{
				PushTraitLayer( traitLayer );

				return traitLayer;
			}

			IDocument document = Singletons.StorageProviderHost.GetDocumentForStorageObject( this );

			// Both copies are taken before the live stack changes, so the before and after passes
			// compare the same pair of stacks.
			TraitLayerStack stackBefore = new TraitLayerStack( TraitLayerStack );

            TraitLayerStack stackAfter = new TraitLayerStack(TraitLayerStack);
            stackAfter.Pop(true);
            stackAfter.Push(traitLayer, true);

			TraitSystemEvents gTraitSystemEvents = PlugIn.PlugIn.gTraitSystemEvents;
			TraitSystemEventContext activatedEventContext = new TraitSystemEventContext( PlugIn.PlugIn.gApplication, this, EventContextTiming.Before, stackAfter.Peek(), document );
			TraitSystemEventContext deactivatedEventContext = new TraitSystemEventContext( PlugIn.PlugIn.gApplication, this, EventContextTiming.Before, stackBefore.Peek(), document );

			gTraitSystemEvents.FireTraitLayerActivated( activatedEventContext );
			gTraitSystemEvents.FireTraitLayerDeactivated( deactivatedEventContext );

			// Comparers come from two pools; each is released right after use, before the live
			// stack is touched.
			TraitLayerStackNotifyChangeComparer comparer = TraitLayerStackNotifyChangeComparer.gBeforePool.Acquire();
			CompareTraitLayerStacks( stackBefore, stackAfter, comparer );
			TraitLayerStackNotifyChangeComparer.gBeforePool.Release( comparer );

            TraitLayerStack.Pop(true);
            TraitLayerStack.Push(traitLayer, true);

			comparer = TraitLayerStackNotifyChangeComparer.gAfterPool.Acquire();
			CompareTraitLayerStacks( stackBefore, stackAfter, comparer );
			TraitLayerStackNotifyChangeComparer.gAfterPool.Release( comparer );
			
			activatedEventContext = null;
			activatedEventContext = new TraitSystemEventContext( PlugIn.PlugIn.gApplication, this, EventContextTiming.After, stackAfter.Peek(), document );		
			
			gTraitSystemEvents.FireTraitLayerActivated( activatedEventContext );

			
			deactivatedEventContext = new TraitSystemEventContext( PlugIn.PlugIn.gApplication, this, EventContextTiming.After, stackBefore.Peek(), document ); 

			gTraitSystemEvents.FireTraitLayerDeactivated( deactivatedEventContext );

			return stackBefore.Peek();
		}
		
		public virtual void ActivateTraitLayer( 	
			TraitLayer traitLayer,
			double transitionTime 	
		) 
		{
		}
		
		/// <summary>
		/// Push a new layer onto the layer stack.  Pushed layers are not added to the 
		/// document traitlayers list.
		/// </summary>
		/// <param name="traitLayer">The layer to push.</param>
		public virtual void PushTraitLayer( TraitLayer traitLayer )
		{
			bool fireEvents = true;
			PushMode( TraitSystemModes.WriteToTraitSystemMode );

			TraitLayerStack stackBefore = new TraitLayerStack( TraitLayerStack );
			// With the flattened layer locked, the cached flattened view of the copy is compared
			// as it is, without a rebuild.
			if( !LockFlattnedLayer )
			{
				stackBefore.InvalidateFlattenedLayer();
			}

			TraitLayerStackNotifyChangeComparer comparer = TraitLayerStackNotifyChangeComparer.gBeforePool.Acquire();
			CompareTraitLayerStackPush( stackBefore, traitLayer, comparer );
			TraitLayerStackNotifyChangeComparer.gBeforePool.Release( comparer );

			// Current rule is to not add layers to the _TraitLayerStack when pushed.  
			// only when activated.
			TraitLayerStack.Push( traitLayer, fireEvents );
		
			comparer = TraitLayerStackNotifyChangeComparer.gAfterPool.Acquire();
			CompareTraitLayerStackPush( stackBefore, traitLayer, comparer );
			TraitLayerStackNotifyChangeComparer.gAfterPool.Release( comparer );
		}
		
		/// <summary>
		/// Pops a trait layer off the layer stack.
		/// </summary>
		/// <returns>The trait layer that was popped off of the trait layer stack.</returns>
		public virtual TraitLayer PopTraitLayer() 
		{
			bool fireEvents = true;

			TraitLayerStack stackBefore = new TraitLayerStack( TraitLayerStack );
		
			TraitLayerStackNotifyChangeComparer comparer = TraitLayerStackNotifyChangeComparer.gBeforePool.Acquire();
			CompareTraitLayerStackPop( stackBefore, fireEvents, comparer );
			TraitLayerStackNotifyChangeComparer.gBeforePool.Release( comparer );

			// Mirrors PushTraitLayer, which is why the write mode is popped here after the stack
			// change.
			TraitLayer poppedLayer = TraitLayerStack.Pop( fireEvents );

			comparer = TraitLayerStackNotifyChangeComparer.gAfterPool.Acquire();
			CompareTraitLayerStackPop( stackBefore, fireEvents, comparer );
			TraitLayerStackNotifyChangeComparer.gAfterPool.Release( comparer );

			PopMode();

			return poppedLayer;
		}
		
		

		
		/// <summary>
		/// Erases the trait from the active TraitLayer, allowing it to resolve to the next deach layer.
		/// </summary>
		/// <typeparam name="T">The type that the trait is designed to contain.</typeparam>
		/// <param name="key">The trait to erase.</param>
		public virtual void EraseActiveTraitValue< T >( Trait<T> key )
		{	
			// Does nothing when the trait is not set directly on the active layer. The whole stack
			// is compared, not just the key, because removing it can change what other traits
			// resolve to.
			if( ActiveTraitLayer.Contains( key ) )
			{
				TransientTraitLayer stackAfter = new TransientTraitLayer( ActiveTraitLayer );
				stackAfter.Remove( key );

				// Note that no attemt is made to only compare the trait that is to 
				// be removed, as its resolve value might change. 
				TraitLayerStack stackBefore = new TraitLayerStack( TraitLayerStack );
		
				TraitLayerStack after = new TraitLayerStack( TraitLayerStack );
				after.Pop();
				after.Push( stackAfter );				

				TraitLayerStackNotifyChangeComparer comparer = TraitLayerStackNotifyChangeComparer.gBeforePool.Acquire();
				CompareTraitLayerStacks( stackBefore, after, comparer );
				TraitLayerStackNotifyChangeComparer.gBeforePool.Release( comparer );
		
				ActiveTraitLayer.Remove( key );
				// With the flattened layer locked it is edited in place instead of rebuilt, so the
				// cached view stays in step.
				if( LockFlattnedLayer )
				{
					TraitLayerStack.FlattenedLayer.Remove( key );
				}
				else
				{
					TraitLayerStack.InvalidateFlattenedLayer();
				}

		
				comparer = TraitLayerStackNotifyChangeComparer.gAfterPool.Acquire();
				CompareTraitLayerStacks( stackBefore, after, comparer );
				TraitLayerStackNotifyChangeComparer.gAfterPool.Release( comparer );
			}
		}
		
		
		
		/// <summary>
		/// Sets the value in the active TraitLayer.
		/// </summary>
		/// <typeparam name="T">The type that the trait is designed to hold.</typeparam>
		/// <param name="value">The value to set.</param>
		public virtual void SetActiveTraitValue< T >( Trait< T > value )
		{
			// The scratch layer is pooled and may hold data from an earlier use, hence the Clear.
			// The finally block returns it to the pool even if the push fails.
			TransientTraitLayer traitLayer = gScratchLayers.Acquire();
			traitLayer.Clear();
			try
			{
				TraitLayer activeTraitLayer = ActiveTraitLayer;

				// Set the key's StorageProvider prior to the addition of the value, to 
				// avoid a possible deadlock between locks organized by the host and 
				// and the kernel.
				ITrait key = value;
				key.StorageProvider = activeTraitLayer._StorageProvider;

				traitLayer.Add( value );
				// PushTraitLayer raises notices for the single value, MergeDown folds it into the
				// layer below, and PopMode undoes the write mode that the push left on the stack.
				PushTraitLayer( traitLayer );
				TraitLayerStack.MergeDown();
				PopMode();
			}
			finally
			{
				gScratchLayers.Release( traitLayer );
			}

		}


		
		/// <summary>
		/// Gets the value for the key in the active TraitLayer
		/// </summary>
		/// <typeparam name="T">The type that the trait is designed to contain.</typeparam>
		/// <param name="key">The trait request.</param>
		/// <returns>The requested value from the active TraitLayer.</returns>
		public virtual Trait< T > GetActiveTraitValue< T >( Trait< T > key )
		{
			// Falls back to the key itself when nothing is found, or when there is no flattened
			// layer.
			Trait< T > value = key;

			TraitLayer flattenedLayer = TraitLayerStack.FlattenedLayer;
			if( flattenedLayer != null )
			{
				ITrait trait = null;
				if( flattenedLayer.TryGetValue( key, out trait ) )
				{
					value = trait as Trait< T >;
				}
				else
				{
					// A trait missing from the flattened layer resolves from the owner's style,
					// but only when that style has the attribute.
					IStyleOwner styleOwner = key.Owner as IStyleOwner;
					if( styleOwner != null )
					{
						IStyleHandle styleHandle = styleOwner.GetStyleHandle();
						if( ( styleHandle != null ) && ( styleHandle.Style != null ) && ( styleHandle.Style.HasAttribute( key.Type ) ) )
						{
							Trait< T > styleTrait = styleHandle.Style.GetAttributeValue( key ) as Trait<T>;
							if( styleTrait != null )
							{
								value = styleTrait;
							}
						}
					}
				}
			}
			
			return value;
		}

		/// <summary>
		/// This method will issue a SetValue() call for each trait that is set as a 
		/// result of the layer push. 
		/// Traits that are removed due to the layer push will issue a EraseValue() 
		/// call.
		/// </summary>
		/// <param name="initialStack">The flattened initial stack.</param>
		/// <param name="additionToStack">The pushed layer.</param>
		public virtual void CompareTraitLayerStackPush( TraitLayerStack initialStack, TraitLayer additionToStack, TraitLayerStackComparer comparer )
		{
			// Reports only traits present in the pushed layer, as changed when already in the
			// initial flattened view or added otherwise; traits the push would hide are not
			// reported.
			PushActiveTraitSystem( this );

			TraitLayerStack finalStack = new TraitLayerStack( additionToStack );
			TraitLayer flattenedFinalLayer = finalStack.FlattenedLayer;
			TraitLayer fattenedInitialLayer = initialStack.FlattenedLayer;

			// Note that to ensure that the comparer is not addressed in an unsafe manner 
			// from the kernel, only marked up classes should use this method.  It is 
			// permissable for native code to call a managed wrapper that adds this safety 
			// to comparing using native comparers in the case of debugging this class in 
			// managed code.

			comparer.Begin( TraitLayerStack.TraitPayloads );

			ITrait it = null;
			foreach( ITrait key in flattenedFinalLayer )
			{
				// The comparer can stop the walk early; End is still called afterwards.
				if(! comparer.Continue() )
				{
					break;
				}

				it = null;
				if( fattenedInitialLayer.TryGetValue( key, out it ) )
				{
					comparer.TraitChanged( it, key );
				}
				else
				{
					it = initialStack.Resolve( key );
					comparer.TraitAdded( it, key );
				}
			}

			comparer.End();

			PopActiveTraitSystem();
		}

		/// <summary>
		/// This method will issue a SetValue() call for each trait that is set as a 
		/// result of the layer pop. 
		/// Traits that are removed due to the layer pop will issue a EraseValue() 
		/// call.
		/// </summary>
		/// <param name="initialStack">The flattened initial stack.</param>
		public virtual void CompareTraitLayerStackPop( TraitLayerStack initialStack, bool bCompareInherittedLayers, TraitLayerStackComparer comparer )
		{
			PushActiveTraitSystem( this );

			TraitLayerStack stackFinal = new TraitLayerStack( initialStack );
			stackFinal.Pop( bCompareInherittedLayers );

			CompareTraitLayerStacks( initialStack, stackFinal, comparer );

			PopActiveTraitSystem();
		}

		/// <summary>
		/// First pass covers keys in the initial view, as changed or removed. Second pass covers
		/// only keys new in the final view. Supplements are then compared per owner, recursively,
		/// with the same comparer.
		/// </summary>
		public virtual void CompareTraitLayerStacks( TraitLayerStack initial, TraitLayerStack final, TraitLayerStackComparer comparer )
		{
			PushActiveTraitSystem( this );
			
			TraitLayer initialFlattenedLayer = initial.FlattenedLayer;
			TraitLayer finalFlattenedLayer = final.FlattenedLayer;

			comparer.Begin( TraitLayerStack.TraitPayloads );

			// Note the assumption here is that a trait is _never_ removed, corresponding 
			// instead to either a resolve default or an actual trait whose value is 
			// something useful.

			ITrait ft = null;
			foreach( ITrait key in initialFlattenedLayer )
			{
				if(! comparer.Continue() )
				{
					break;
				}

				ft = null;
				if( finalFlattenedLayer.TryGetValue( key, out ft ) )
				{
					comparer.TraitChanged( key, ft );
				}
				else
				{
					ft = final.Resolve( key );
					comparer.TraitRemoved( key, ft );
				}
			}

			ITrait it = null;
			foreach( ITrait key in finalFlattenedLayer )
			{
				if( !comparer.Continue() )
				{
					break;
				}

				it = null;
				if(! initialFlattenedLayer.TryGetValue( key, out it ) )
				{
					it = initial.Resolve( key );
					comparer.TraitAdded( it, key );
				}
			}

			comparer.End();

			// Owners already handled from the final side are skipped in the second loop, so each
			// owner is compared only once.
			Set< IStorageObject > visitedOwners = new Set< IStorageObject >();

			// Compare the supplements of the owners.
			TraitLayerStack empty = new TraitLayerStack( _StorageProvider );
			TraitLayer traitLayerFinal;
			TraitLayerStack finalStackForStyleOwner;		

			foreach( TraitLayer traitLayerFinalSupplemental in finalFlattenedLayer.SupplementsEnumerator )
			{
				if( traitLayerFinalSupplemental.Context != null )
				{
					visitedOwners.Add( traitLayerFinalSupplemental.Context );

					traitLayerFinal = initialFlattenedLayer.SupplementFor( traitLayerFinalSupplemental.Context );
					finalStackForStyleOwner = ( traitLayerFinal == null ) ? empty : new TraitLayerStack( traitLayerFinal );
					CompareTraitLayerStacks( finalStackForStyleOwner, new TraitLayerStack( traitLayerFinalSupplemental ), comparer );
				}
			}

			// Handle supplements in the original layer that are not in the new layer.
			foreach( TraitLayer traitLayerInitialSupplemental in initialFlattenedLayer.SupplementsEnumerator )
			{
				if( ( null != traitLayerInitialSupplemental.Context ) && (! visitedOwners.Contains( traitLayerInitialSupplemental.Context ) ) )
				{
					traitLayerFinal = finalFlattenedLayer.SupplementFor( traitLayerInitialSupplemental.Context );
					finalStackForStyleOwner = ( traitLayerFinal == null ) ? empty : new TraitLayerStack( traitLayerFinal );
					CompareTraitLayerStacks( new TraitLayerStack( traitLayerInitialSupplemental ), finalStackForStyleOwner, comparer );
				}
			}

			PopActiveTraitSystem();
		}


		/// <summary>
		/// Only Begin and End are called; no traits are compared here.
		/// </summary>
		public virtual void CompareTraitSystemStates( TraitSystemState initial, TraitSystemState final, TraitSystemStateComparer comparer )
		{
			comparer.Begin( TraitLayerStack.TraitPayloads );

			comparer.End();
		}

		public virtual TraitSystemState GetState()
		{
			TraitSystemState state = new TraitSystemState( this );

			return state;
		}

		/// <summary>
		/// This method clears the active layer, and then performs layer merge operation 
		/// for the state layers.
		/// </summary>
		/// <param name="state">The state to activate.</param>
		public virtual void ActivateState( TraitSystemState state )
		{
			TraitSystemState activeState = GetState();
			TraitLayerStack activeStateStack = new TraitLayerStack( activeState.State );
			TraitLayerStack inputStateStack = new TraitLayerStack( state.State );

			// Compare each of them
			TraitLayerStackNotifyChangeComparer comparer = TraitLayerStackNotifyChangeComparer.gBeforePool.Acquire();
			CompareTraitLayerStacks( activeStateStack, inputStateStack, comparer );
			TraitLayerStackNotifyChangeComparer.gBeforePool.Release( comparer );

			TraitLayer layer = ActiveTraitLayer;

			layer.Clear();
			state.State.MergeTo( layer );
			TraitLayerStack.InvalidateFlattenedLayer();
			
			comparer = TraitLayerStackNotifyChangeComparer.gAfterPool.Acquire();
			CompareTraitLayerStacks( activeStateStack, inputStateStack, comparer );
			TraitLayerStackNotifyChangeComparer.gAfterPool.Release( comparer );
		}

		public override void Save( IStorageContext context )
		{
			context.CurrentStream.PushBase("StorageObjectIdentified");
			base.Save( context );
			context.CurrentStream.PopBase();

			context.CurrentStream.SaveHandle( "Stack", mStack );
		}

		public override void Load( IStorageContext context )
		{
			ulong version = context.CurrentObject.StorageObjectVersion;
			// Only version 0 is read; any other version leaves the object as constructed, with
			// mStack null.
			if( 0 == version  )
			{
				context.CurrentStream.PushBase("StorageObjectIdentified");
				base.Load( context );
				context.CurrentStream.PopBase();

				context.CurrentStream.LoadHandle( "Stack", out mStack );
				TraitLayerStack traitLayerStack = mStack;
				// Payloads are created anew, not read from storage, and the same is done in the
				// other constructor.
				traitLayerStack.TraitPayloads = new TraitPayloads();
			}
		}

	}
}
