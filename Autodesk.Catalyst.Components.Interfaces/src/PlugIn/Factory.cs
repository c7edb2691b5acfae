/*
 * Builds this assembly's stored types when a loader asks. The constructor puts each type into one
 * RegisteredTypes table, with its current version and Guid from Globals and a number local to this
 * factory. Create later gets a RegisteredType, switches on that number and calls the matching
 * constructor with the activation context. The constants, the Register calls and the Create cases
 * must therefore stay matched, number by number.
 */
using System;

using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.PlugIn
{
	/// <summary>
	/// Builds the stored types of this assembly when a provider loads them. The number of a type
	/// is what Create switches on; the Guid and version come from Globals.
	/// </summary>
	public class Factory : RegisteredTypeFactory
	{
		/// <summary>
		/// These local numbers run from 1 to 16. Each must be unique, because reusing one would
		/// make Create build the wrong type for one of the two registrations.
		/// </summary>
		private const uint _kTraitLayerStack = 1;
		private const uint _kTraitDictionary = 2;
		private const uint _kTraitKeyForLayer = 3;
		private const uint _kInterpolatedTraitLayer = 4;
		private const uint _kTraitAction = 5;
		private const uint _kTraitActions = 6;
		private const uint _kTraitActionSpin = 7;
		private const uint _kEvaluationNetwork = 8;
		private const uint _kProteinMaterials = 9;
		private const uint _kProteinMaterial = 10;
		/// <summary>
		/// The values do not follow the order of registration: 11 is registered after 14 and 15.
		/// Only the number links a Register call to its Create case.
		/// </summary>
		private const uint _kStyleHandleCollectionDictionary = 11;
		private const uint _kMaterials = 12;
		private const uint _kMaterial = 13;
		private const uint _kResources = 14;
		private const uint _kResourceImage = 15;
		/// <summary>
		/// Registered for Style, but Create has no case 16, so a request for it falls to the
		/// default and returns null.
		/// </summary>
		private const uint _kStyle = 16;

		/// <summary>
		/// Built when the class is first used. It is a public field, not readonly, so it can be
		/// reassigned.
		/// </summary>
		public static Factory Instance = new Factory();

		private RegisteredTypes mRegisteredTypes;

		public Factory()
		{
			// The table must exist before the Register calls below add to it.
			mRegisteredTypes = new RegisteredTypes();
			// Each call passes this factory, the CLR type, the current version cast to ulong, the
			// type's Guid and its local number.
			mRegisteredTypes.Register(this, typeof(TraitLayerStack), (ulong)Globals.RegisteredTypeVersions.TraitLayerStack.Current, Globals.RegisteredTypes.TraitLayerStack, _kTraitLayerStack);
			mRegisteredTypes.Register(this, typeof(TraitDictionary), (ulong)Globals.RegisteredTypeVersions.TraitDictionary.Current, Globals.RegisteredTypes.TraitDictionary, _kTraitDictionary);
			// The CLR type TraitKey is registered under the TraitKeyForLayer entries of Globals;
			// number 3 ties the two together.
			mRegisteredTypes.Register(this, typeof(TraitKey), (ulong)Globals.RegisteredTypeVersions.TraitKeyForLayer.Current, Globals.RegisteredTypes.TraitKeyForLayer, _kTraitKeyForLayer);
			mRegisteredTypes.Register(this, typeof(InterpolatedTraitLayer), (ulong)Globals.RegisteredTypeVersions.InterpolatedTraitLayer.Current, Globals.RegisteredTypes.InterpolatedTraitLayer, _kInterpolatedTraitLayer);
			mRegisteredTypes.Register(this, typeof(TraitAction), (ulong)Globals.RegisteredTypeVersions.TraitAction.Current, Globals.RegisteredTypes.TraitAction, _kTraitAction);
			mRegisteredTypes.Register(this, typeof(TraitActions), (ulong)Globals.RegisteredTypeVersions.TraitActions.Current, Globals.RegisteredTypes.TraitActions, _kTraitActions);
			mRegisteredTypes.Register(this, typeof(TraitActionSpin), (ulong)Globals.RegisteredTypeVersions.TraitActionSpin.Current, Globals.RegisteredTypes.TraitActionSpin, _kTraitActionSpin);
			// The type is named with its namespace because, inside this namespace,
			// EvaluationNetwork alone would refer to the namespace of that name.
			mRegisteredTypes.Register(this, typeof(EvaluationNetwork.EvaluationNetwork), (ulong)Globals.RegisteredTypeVersions.EvaluationNetwork.Current, Globals.RegisteredTypes.EvaluationNetwork, _kEvaluationNetwork);
			mRegisteredTypes.Register(this, typeof(ProteinMaterials), (ulong)Globals.RegisteredTypeVersions.ProteinMaterials.Current, Globals.RegisteredTypes.ProteinMaterials, _kProteinMaterials);
			mRegisteredTypes.Register(this, typeof(ProteinMaterial), (ulong)Globals.RegisteredTypeVersions.ProteinMaterial.Current, Globals.RegisteredTypes.ProteinMaterial, _kProteinMaterial);
			mRegisteredTypes.Register(this, typeof(Materials), (ulong)Globals.RegisteredTypeVersions.Materials.Current, Globals.RegisteredTypes.Materials, _kMaterials);
			mRegisteredTypes.Register(this, typeof(Material), (ulong)Globals.RegisteredTypeVersions.Material.Current, Globals.RegisteredTypes.Material, _kMaterial);
			mRegisteredTypes.Register(this, typeof(Resources), (ulong)Globals.RegisteredTypeVersions.Resources.Current, Globals.RegisteredTypes.Resources, _kResources);
			mRegisteredTypes.Register(this, typeof(ResourceImage), (ulong)Globals.RegisteredTypeVersions.ResourceImage.Current, Globals.RegisteredTypes.ResourceImage, _kResourceImage);
			mRegisteredTypes.Register(this, typeof(StyleHandleCollectionDictionary), (ulong)Globals.RegisteredTypeVersions.StyleHandleCollectionDictionary.Current, Globals.RegisteredTypes.StyleHandleCollectionDictionary, _kStyleHandleCollectionDictionary);
			// Abstract: registered for the version a style's Load reads in the base section its subclasses push.
			mRegisteredTypes.Register(this, typeof(Core.Style), (ulong)Globals.RegisteredTypeVersions.Style.Current, Globals.RegisteredTypes.Style, _kStyle);
		}

		/// <summary>
		/// The factory's own Guid, taken from Globals.RegisteredTypeFactories.Default.
		/// </summary>
		public override Guid UniqueIdentifier
		{
			get { return Globals.RegisteredTypeFactories.Default; }
		}

		public override RegisteredTypes RegisteredTypes
		{
			get { return mRegisteredTypes; }
		}

		/// <summary>
		/// Turns a registered type back into a new object. For example, a type registered with
		/// _kMaterial has FactoryTypeIdentifier 13, which reaches case 13 and returns new
		/// Material(context).
		/// </summary>
		public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
		{
			switch (registeredType.FactoryTypeIdentifier)
			{
			case _kTraitLayerStack:
				return new TraitLayerStack(context);
			case _kTraitDictionary:
				return new TraitDictionary(context);
			case _kTraitKeyForLayer:
				return new TraitKey(context);
			case _kInterpolatedTraitLayer:
				return new InterpolatedTraitLayer(context);
			case _kTraitAction:
				return new TraitAction(context);
			case _kTraitActions:
				return new TraitActions(context);
			case _kTraitActionSpin:
				return new TraitActionSpin(context);
			case _kEvaluationNetwork:
				return new EvaluationNetwork.EvaluationNetwork(context);
			case _kProteinMaterials:
				return new ProteinMaterials(context);
			case _kProteinMaterial:
				return new ProteinMaterial(context);
			case _kMaterials:
				return new Materials(context);
			case _kMaterial:
				return new Material(context);
			case _kResources:
				return new Resources(context);
			case _kResourceImage:
				return new ResourceImage(context);
			case _kStyleHandleCollectionDictionary:
				return new StyleHandleCollectionDictionary(context);
			// Any number with no case returns null, including 16 for Style and any number this
			// factory never registered.
			default:
				return null;
			}
		}
	}
}
