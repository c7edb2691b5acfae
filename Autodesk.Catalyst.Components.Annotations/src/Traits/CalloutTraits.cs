/*
 * Defines the traits that describe a callout annotation. Each trait comes as a pair: a trait-type
 * class holding two identifying strings and a value kind, and a trait class holding one value for
 * an ITraitOwner. Every trait class has a constructor taking an IRegisteredTypeActivationContext
 * and one taking an owner and a value. Each also has a newInstance override that builds a copy of
 * the same class from Owner and Value, and a Type property that returns the matching static
 * Instance. The values are Color, float, Guid, bool, string, Size, ushort and Point3d, and the
 * pairs share no state beyond each type's static Instance.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
	/// <summary>
	/// Serves only as a container for the nested trait pairs; its public parameterless constructor
	/// does nothing, so an instance of CalloutTraits carries no state.
	/// </summary>
	public class CalloutTraits
	{
		public CalloutTraits() { }

		#region Callout

		#region CalloutFillColorTrait

		/// <summary>
		/// Trait type for the callout fill colour; because it derives from ColorTraitType, the
		/// matching trait's value is a System.Drawing.Color.
		/// </summary>
		public class CalloutFillColorTraitType
			: ColorTraitType
		{
			/// <summary>
			/// Internal, so code in other assemblies cannot make more instances and reaches this
			/// type only through a trait's Type property, since Instance is internal as well.
			/// </summary>
			internal CalloutFillColorTraitType()
				: base("Components-Annotations-Callout-FillColor", "FillColor")
			{
			}

			/// <summary>
			/// Set by a static field initializer and returned by every CalloutFillColorTrait, so
			/// all fill-colour traits of this class report one shared type object.
			/// </summary>
			internal static CalloutFillColorTraitType Instance = new CalloutFillColorTraitType();
		}

		/// <summary>
		/// Derives from FillColorTrait but replaces its Type with the callout-specific one, so the
		/// same colour logic is reused under a distinct trait type.
		/// </summary>
		public class CalloutFillColorTrait
			: FillColorTrait
		{
			/// <summary>
			/// Passes the activation context straight to the base constructor; this class declares
			/// no fields, so all state set-up happens in the base.
			/// </summary>
			public CalloutFillColorTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			public CalloutFillColorTrait(ITraitOwner owner, Color value)
			: base(owner, value)
			{
			}

			/// <summary>
			/// Copies through this class's own constructor so the copy still reports
			/// CalloutFillColorTraitType; a base-class object built here would report whatever type
			/// the base class returns instead.
			/// </summary>
			protected override Trait<Color> newInstance()
			{
				return new CalloutFillColorTrait(base.Owner, base.Value);
			}

			/// <summary>
			/// Returns the shared singleton rather than a new object, so two traits of this class
			/// always give the same reference.
			/// </summary>
			public override ITraitType Type
			{
				get { return CalloutFillColorTraitType.Instance; }
			}
		}

		#endregion

		#region CalloutLineColorTrait

		/// <summary>
		/// Line-colour pair, built like the fill-colour pair; the value is a Color and the trait
		/// derives from LineColorTrait.
		/// </summary>
		public class CalloutLineColorTraitType
			: ColorTraitType
		{
			internal CalloutLineColorTraitType()
				: base("Components-Annotations-Callout-LineColor", "LineColor")
			{
			}

			/// <summary>
			/// Shared type object returned by CalloutLineColorTrait.Type.
			/// </summary>
			internal static CalloutLineColorTraitType Instance = new CalloutLineColorTraitType();
		}

		public class CalloutLineColorTrait
			: LineColorTrait
		{
			public CalloutLineColorTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			public CalloutLineColorTrait(ITraitOwner owner, Color value)
			: base(owner, value)
			{
			}

			protected override Trait<Color> newInstance()
			{
				// Same-class copy keeping owner and colour, so the copy keeps the callout
				// line-colour type.
				return new CalloutLineColorTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutLineColorTraitType.Instance; }
			}
		}

		#endregion

		#region CalloutLineWeightTrait

		/// <summary>
		/// Line weight kept as a float; neither class in this pair checks the range of the value.
		/// </summary>
		public class CalloutLineWeightTraitType
			: FloatTraitType
		{
			internal CalloutLineWeightTraitType()
				: base("Components-Annotations-Callout-LineWeight", "LineWeight")
			{
			}

			/// <summary>
			/// Shared type object returned by CalloutLineWeightTrait.Type.
			/// </summary>
			internal static CalloutLineWeightTraitType Instance = new CalloutLineWeightTraitType();
		}

		public class CalloutLineWeightTrait
			: FloatTrait
		{
			public CalloutLineWeightTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			public CalloutLineWeightTrait(ITraitOwner owner, float value)
			: base(owner, value)
			{
			}

			protected override Trait<float> newInstance()
			{
				// The copy carries the same owner and the same float, bit for bit, since a float
				// is a value type.
				return new CalloutLineWeightTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutLineWeightTraitType.Instance; }
			}
		}

		#endregion

		#region CalloutShapeGuidTrait

		/// <summary>
		/// Guid pair; unlike the colour and weight types its constructor is public, so other code
		/// can create more instances, yet Type still returns the static Instance.
		/// </summary>
		public class CalloutShapeGuidTraitType
			: GuidTraitType
		{
			public CalloutShapeGuidTraitType()
				: base("Components-Annotations-Callout-ShapeGuid", "ShapeGuid")
			{
			}

			internal static CalloutShapeGuidTraitType Instance = new CalloutShapeGuidTraitType();
		}

		public class CalloutShapeGuidTrait
			: GuidTrait
		{
			public CalloutShapeGuidTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			/// <summary>
			/// Forwards the Guid to GuidTrait unchanged; this class performs no lookup or check on
			/// it.
			/// </summary>
			public CalloutShapeGuidTrait(ITraitOwner owner, Guid value)
			: base(owner, value)
			{
			}

			protected override Trait<Guid> newInstance()
			{
				return new CalloutShapeGuidTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutShapeGuidTraitType.Instance; }
			}
		}

		#endregion

		#region CalloutArrowHeadGuidTrait

		/// <summary>
		/// Second Guid pair, identical in shape to the shape Guid pair; the two are told apart only
		/// by their type objects and identifying strings.
		/// </summary>
		public class CalloutArrowHeadGuidTraitType
			: GuidTraitType
		{
			public CalloutArrowHeadGuidTraitType()
				: base("Components-Annotations-Callout-ArrowHeadGuid", "ArrowHeadGuid")
			{
			}

			internal static CalloutArrowHeadGuidTraitType Instance = new CalloutArrowHeadGuidTraitType();
		}

		public class CalloutArrowHeadGuidTrait
			: GuidTrait
		{
			public CalloutArrowHeadGuidTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			public CalloutArrowHeadGuidTrait(ITraitOwner owner, Guid value)
			: base(owner, value)
			{
			}

			protected override Trait<Guid> newInstance()
			{
				// Same-class copy so the arrow-head value is not confused with the shape Guid
				// trait, which has the same value kind.
				return new CalloutArrowHeadGuidTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutArrowHeadGuidTraitType.Instance; }
			}
		}
		#endregion

		#region CalloutAutoFitTrait
		/// <summary>
		/// TraitType indicates whether to auto fit callout to text
		/// </summary>
		public class CalloutAutoFitTraitType
			: BoolTraitType
		{
			public CalloutAutoFitTraitType()
				: base("Components-Annotations-Callout-AutoFit", "AutoFit")
			{
			}

			internal static CalloutAutoFitTraitType Instance = new CalloutAutoFitTraitType();
		}

		/// <summary>
		/// Holds the AutoFit flag as a bool for one owner.
		/// </summary>
		public class CalloutAutoFitTrait
			: BoolTrait
		{
			public CalloutAutoFitTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			public CalloutAutoFitTrait(ITraitOwner owner, bool value)
			: base(owner, value)
			{
			}

			protected override Trait<bool> newInstance()
			{
				// The copy carries the same owner and flag.
				return new CalloutAutoFitTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutAutoFitTraitType.Instance; }
			}
		}
		#endregion

		#region CalloutRTFStringTrait
		/// <summary>
		/// TraitType for saving the callout's text as a RTF text.
		/// </summary>
		public class CalloutRTFStringTraitType
			: RTFStringTraitType
		{
			/// <summary>
			/// The value kind comes from RTFStringTraitType; these classes keep the RTF text as a
			/// string and do not parse it.
			/// </summary>
			public CalloutRTFStringTraitType()
				: base("Components-Annotations-Callout-RTFString", "RTFString")
			{
			}

			internal static CalloutRTFStringTraitType Instance = new CalloutRTFStringTraitType();
		}

		public class CalloutRTFStringTrait
			: RTFStringTrait
		{
			public CalloutRTFStringTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			/// <summary>
			/// Forwards the string to RTFStringTrait without checking its content.
			/// </summary>
			public CalloutRTFStringTrait(ITraitOwner owner, string value)
			: base(owner, value)
			{
			}

			protected override Trait<string> newInstance()
			{
				return new CalloutRTFStringTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutRTFStringTraitType.Instance; }
			}
		}
		#endregion

		#region CalloutManualTextTrait
		/// <summary>
		/// TraitType for saving the callout's manual text, it's a text entered by the user manually.
		/// </summary>
		public class CalloutManualTextTraitType
			: StringTraitType
		{
			public CalloutManualTextTraitType()
				: base("Components-Annotations-Callout-ManualText", "ManualText")
			{
			}

			internal static CalloutManualTextTraitType Instance = new CalloutManualTextTraitType();
		}

		/// <summary>
		/// Plain string trait with its own type object, distinct from RTFString, so the two texts
		/// are kept as separate traits even though both values are strings.
		/// </summary>
		public class CalloutManualTextTrait
			: StringTrait
		{
			public CalloutManualTextTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			public CalloutManualTextTrait(ITraitOwner owner, string value)
			: base(owner, value)
			{
			}

			protected override Trait<string> newInstance()
			{
				// Same-class copy keeping the manual text.
				return new CalloutManualTextTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutManualTextTraitType.Instance; }
			}
		}
		#endregion

		#region CalloutInscribedBoundingBoxTrait
		/// <summary>
		/// TraitType for inscribed bounding box of the callout
		/// </summary>
		public class CalloutInscribedBoundingBoxTraitType
			: BoundingBoxTraitType
		{
			public CalloutInscribedBoundingBoxTraitType()
				: base("Components-Annotations-Callout-InscribedBoundingBox", "InscribedBoundingBox")
			{
			}

			internal static CalloutInscribedBoundingBoxTraitType Instance = new CalloutInscribedBoundingBoxTraitType();
		}

		/// <summary>
		/// The value is a System.Drawing.Size, so only an integer width and height are kept, with
		/// no position.
		/// </summary>
		public class CalloutInscribedBoundingBoxTrait
			: BoundingBoxTrait
		{
			public CalloutInscribedBoundingBoxTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			/// <summary>
			/// Forwards the Size unchanged; the zero size and negative sizes are not rejected by
			/// this class.
			/// </summary>
			public CalloutInscribedBoundingBoxTrait(ITraitOwner owner, Size value)
			: base(owner, value)
			{
			}

			protected override Trait<Size> newInstance()
			{
				return new CalloutInscribedBoundingBoxTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutInscribedBoundingBoxTraitType.Instance; }
			}
		}
		#endregion

		#region CalloutCircumscribedBoundingBoxTrait
		/// <summary>
		/// TraitType for circumscribed bounding box of the callout
		/// </summary>
		public class CalloutCircumscribedBoundingBoxTraitType
			: BoundingBoxTraitType
		{
			public CalloutCircumscribedBoundingBoxTraitType()
				: base("Components-Annotations-Callout-CircumscribedBoundingBox", "CircumscribedBoundingBox")
			{
			}

			internal static CalloutCircumscribedBoundingBoxTraitType Instance = new CalloutCircumscribedBoundingBoxTraitType();
		}

		/// <summary>
		/// Shares BoundingBoxTraitType as base with the inscribed pair; only the different Instance
		/// and strings tell the two boxes apart.
		/// </summary>
		public class CalloutCircumscribedBoundingBoxTrait
			: BoundingBoxTrait
		{
			public CalloutCircumscribedBoundingBoxTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			public CalloutCircumscribedBoundingBoxTrait(ITraitOwner owner, Size value)
			: base(owner, value)
			{
			}

			protected override Trait<Size> newInstance()
			{
				// Same-class copy so the copy stays a circumscribed box and is not taken for the
				// inscribed one.
				return new CalloutCircumscribedBoundingBoxTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutCircumscribedBoundingBoxTraitType.Instance; }
			}
		}

		#endregion

		#region CalloutAssociatePropertyTrait
		/// <summary>
		/// This <see cref="Trait"/> is used to associate the text <see cref="Callout"/>
		/// with one specific property / attribute of the object it leads to 
		/// for example the weight.  The reason that we can't associate an entire <see cref="Callout"/>
		/// with an object is that a <see cref="Callout"/> can lead to objects and assemblies
		/// at the same time
		/// </summary>
		public class CalloutAssociatePropertyTraitType
			: StringTraitType
		{
			public CalloutAssociatePropertyTraitType()
				: base("Components-Annotations-Callout-AssociateProperty", "AssociateProperty")
			{
			}

			internal static CalloutAssociatePropertyTraitType Instance = new CalloutAssociatePropertyTraitType();
		}

		/// <summary>
		/// Holds the associated property as a string; whether it is applied depends on the separate
		/// EnableAssociateProperty bool trait.
		/// </summary>
		public class CalloutAssociatePropertyTrait :
			StringTrait
		{
			public CalloutAssociatePropertyTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			public CalloutAssociatePropertyTrait(ITraitOwner owner, string value)
			: base(owner, value)
			{
			}

			protected override Trait<string> newInstance()
			{
				// Same-class copy keeping the property string.
				return new CalloutAssociatePropertyTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutAssociatePropertyTraitType.Instance; }
			}
		}
		#endregion

		#region EnableAssociatePropertyTrait
		/// <summary>
		/// This <see cref="Trait"/> is used to control whether the <see cref="Callout"/> text
		/// is substituted with the property it is associated with.
		/// </summary>
		public class CalloutEnableAssociatePropertyTraitType
			: BoolTraitType
		{
			public CalloutEnableAssociatePropertyTraitType()
				: base("Components-Annotations-Callout-EnableAssociateProperty", "EnableAssociateProperty")
			{
			}

			internal static CalloutEnableAssociatePropertyTraitType Instance = new CalloutEnableAssociatePropertyTraitType();
		}

		/// <summary>
		/// Bool trait that is kept apart from the string above, so the association can be switched
		/// off without clearing the property name.
		/// </summary>
		public class CalloutEnableAssociatePropertyTrait :
			BoolTrait
		{
			public CalloutEnableAssociatePropertyTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			public CalloutEnableAssociatePropertyTrait(ITraitOwner owner, bool value)
			: base(owner, value)
			{
			}

			protected override Trait<bool> newInstance()
			{
				// Same-class copy keeping the flag.
				return new CalloutEnableAssociatePropertyTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutEnableAssociatePropertyTraitType.Instance; }
			}
		}
		#endregion
		
		#region NoBorderTrait
		/// <summary>
		/// This <see cref="Trait"/> is used to control whether the <see cref="TextCallout"/> border is visible.
		/// </summary>
		public class CalloutNoBorderTraitType
			: BoolTraitType
		{
			public CalloutNoBorderTraitType()
				: base("Components-Annotations-Callout-NoBorderTrait", "NoBorderTrait")
			{
			}

			internal static CalloutNoBorderTraitType Instance = new CalloutNoBorderTraitType();
		}

		/// <summary>
		/// Bool trait for the border, with the same two constructors as the other bool traits here.
		/// </summary>
		public class CalloutNoBorderTrait :
			BoolTrait
		{
			public CalloutNoBorderTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			public CalloutNoBorderTrait(ITraitOwner owner, bool value)
			: base(owner, value)
			{
			}

			protected override Trait<bool> newInstance()
			{
				// Same-class copy keeping the flag.
				return new CalloutNoBorderTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutNoBorderTraitType.Instance; }
			}
		}

		#endregion

		#region LeaderTypeTrait
		/// <summary>
		/// This <see cref="Trait"/> is used to control the <see cref="LeaderType"/> of a <see cref="Callout"/>.
		/// </summary>
		public class CalloutLeaderTypeTraitType
			: ShortTraitType
		{
			public CalloutLeaderTypeTraitType()
				: base("Components-Annotations-Callout-LeaderType", "LeaderType")
			{
			}

			internal static CalloutLeaderTypeTraitType Instance = new CalloutLeaderTypeTraitType();
		}

		/// <summary>
		/// The value is stored as a ushort; a LeaderType is turned into that number by the
		/// overloaded constructor below.
		/// </summary>
		public class CalloutLeaderTypeTrait :
			UShortTrait
		{
			public CalloutLeaderTypeTrait(IRegisteredTypeActivationContext context)
				: base(context)
			{
			}

			/// <summary>
			/// The cast keeps the enum's number as a ushort; in the default unchecked context a
			/// number beyond 65535 keeps only its low 16 bits, so 65537 would be stored as 1.
			/// </summary>
			public CalloutLeaderTypeTrait(ITraitOwner owner, LeaderType value)
				: base(owner, (ushort)value)
			{
			}

			/// <summary>
			/// Takes the raw number; newInstance uses this overload because Value is already a
			/// ushort, so a copy never passes through the enum cast again.
			/// </summary>
			public CalloutLeaderTypeTrait(ITraitOwner owner, ushort value)
				: base(owner, value)
			{
			}

			protected override Trait<ushort> newInstance()
			{
				return new CalloutLeaderTypeTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutLeaderTypeTraitType.Instance; }
			}
		}

		#endregion

		#region LockAspectRatioTrait
		/// <summary>
		/// This <see cref="Trait"/> is set to <code>true</code> if the width and height of the 
		/// <see cref="ImageCallout"/> should be associated with each other so that they are below or above 
		/// original aspect ratio of the image.
		/// </summary>
		public class ImageCalloutLockAspectRatioTraitType
			: BoolTraitType
		{
			public ImageCalloutLockAspectRatioTraitType()
				: base("Components-Annotations-ImageCallout-LockAspectRatio", "LockAspectRatio")
			{
			}

			/// <summary>
			/// Shared type object for the image callout's aspect-ratio flag; its strings use the
			/// ImageCallout prefix rather than Callout.
			/// </summary>
			internal static ImageCalloutLockAspectRatioTraitType Instance = new ImageCalloutLockAspectRatioTraitType();
		}

		public class ImageCalloutLockAspectRatioTrait :
			BoolTrait
		{
			public ImageCalloutLockAspectRatioTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			/// <summary>
			/// When true, width and height are tied to the image's original aspect ratio.
			/// </summary>
			/// <summary>
			/// The trait of the owner without a value, to look the owner's trait up in a layer.
			/// </summary>
			public ImageCalloutLockAspectRatioTrait(ITraitOwner owner)
			: base(owner, false)
			{
			}

			/// <summary>
			/// Sets the flag to the given value, unlike the owner-only constructor, which always
			/// passes false.
			/// </summary>
			public ImageCalloutLockAspectRatioTrait(ITraitOwner owner, bool value)
			: base(owner, value)
			{
			}

			protected override Trait<bool> newInstance()
			{
				// Copies through the two-argument constructor so the copy keeps the current flag
				// rather than the false default of the owner-only constructor.
				return new ImageCalloutLockAspectRatioTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return ImageCalloutLockAspectRatioTraitType.Instance; }
			}
		}
		#endregion

		#region AlwaysOnTopTrait

		public class CalloutAlwaysOnTopTraitType
			: BoolTraitType
		{
			public CalloutAlwaysOnTopTraitType()
				: base("Components-Annotations-Callout-AlwaysOnTop", "AlwaysOnTop")
			{
			}

			internal static CalloutAlwaysOnTopTraitType Instance = new CalloutAlwaysOnTopTraitType();
		}

		/// <summary>
		/// Bool trait for the always-on-top setting, built on the same pattern as the other bool
		/// traits.
		/// </summary>
		public class CalloutAlwaysOnTopTrait :
			BoolTrait
		{
			public CalloutAlwaysOnTopTrait(IRegisteredTypeActivationContext context)
				: base(context)
			{
			}

			public CalloutAlwaysOnTopTrait(ITraitOwner owner, bool value)
				: base(owner, value)
			{
			}

			protected override Trait<bool> newInstance()
			{
				// Same-class copy keeping the flag.
				return new CalloutAlwaysOnTopTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return CalloutAlwaysOnTopTraitType.Instance; }
			}
		}
		#endregion

		#region PositionTrait
		/// <summary>
		/// This <see cref="Trait"/> is used to specify the 3D  position of Annotation artifacts
		/// </summary>
		public class PositionTraitType
			: Point3dTraitType
		{
			/// <summary>
			/// Internal constructor; its identifying strings carry the Callout prefix although the
			/// class name does not.
			/// </summary>
			internal PositionTraitType()
				: base("Components-Annotations-Callout-Position", "Position")
			{
			}

			internal static PositionTraitType Instance = new PositionTraitType();
		}

		public class PositionTrait
			: Point3dTrait
		{
			public PositionTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			/// <summary>
			/// Holds a Point3d for the owner; the point is passed to Point3dTrait unchanged.
			/// </summary>
			public PositionTrait(ITraitOwner owner, Point3d value)
			: base(owner, value)
			{
			}

			protected override Trait<Point3d> newInstance()
			{
				// Same-class copy keeping owner and point, so the copy still reports
				// PositionTraitType.
				return new PositionTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return PositionTraitType.Instance; }
			}
		}
		#endregion

		#region HaloGapTrait

		/// <summary>
		/// Gap kept as a float; this pair sets no unit and makes no range check.
		/// </summary>
		public class HaloGapTraitType
			: FloatTraitType
		{
			internal HaloGapTraitType()
				: base("Components-Annotations-Callout-HaloGap", "HaloGap")
			{
			}

			internal static HaloGapTraitType Instance = new HaloGapTraitType();
		}

		public class HaloGapTrait
			: FloatTrait
		{
			public HaloGapTrait(IRegisteredTypeActivationContext context)
			: base(context)
			{
			}

			public HaloGapTrait(ITraitOwner owner, float value)
			: base(owner, value)
			{
			}

			protected override Trait<float> newInstance()
			{
				// Same-class copy keeping the gap value.
				return new HaloGapTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return HaloGapTraitType.Instance; }
			}
		}

		#endregion

		#region HiddenWithAssociatedObjectTrait
		/// <summary>
		/// Its identifying strings start with a Components-Model-Annotation prefix, unlike the
		/// others here, and are kept exactly as written.
		/// </summary>
		public class HiddenWithAssociatedObjectTraitType
			: BoolTraitType
		{
			public HiddenWithAssociatedObjectTraitType()
				: base("Components-Model-Annotation-HiddenWithAssocatedObject", "HiddenWithAssocatedObject")
			{
			}

			/// <summary>
			/// Public static, unlike the internal Instance fields above, so code in other
			/// assemblies can read this type object directly.
			/// </summary>
			public static HiddenWithAssociatedObjectTraitType Instance = new HiddenWithAssociatedObjectTraitType();
		}

		public class HiddenWithAssociatedObjectTrait
			: BoolTrait
		{
			public HiddenWithAssociatedObjectTrait(IRegisteredTypeActivationContext context)
				: base(context)
			{
			}
			/// <summary>
			/// Owner-and-value constructor; the body is empty and all state is set by BoolTrait.
			/// </summary>
			public HiddenWithAssociatedObjectTrait(ITraitOwner owner, bool value)
				: base(owner, value)
			{

			}
			protected override Trait<bool> newInstance()
			{
				// Same-class copy keeping the flag, so the copy reports
				// HiddenWithAssociatedObjectTraitType.
				return new HiddenWithAssociatedObjectTrait(base.Owner, base.Value);
			}

			public override ITraitType Type
			{
				get { return HiddenWithAssociatedObjectTraitType.Instance; }
			}
		}
		#endregion

		#endregion
	}
}
