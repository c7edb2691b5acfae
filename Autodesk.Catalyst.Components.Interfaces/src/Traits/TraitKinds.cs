using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// Helpers of the kinds of trait type that blend their values.
	/// </summary>
	internal static class TraitInterpolation
	{
		internal static int Lerp(int a, int b, double parameter)
		{
			return (int)System.Math.Round(a + (b - a) * parameter);
		}

		/// <summary>
		/// A clone of the initial trait holding the value, or the step of the base type when a side
		/// is missing.
		/// </summary>
		internal static ITrait With(ITrait initialValue, object value)
		{
			ITrait ret = initialValue.Clone();
			ret.Value = value;
			return ret;
		}
	}

	/// <summary>
	/// Base of the traits that hold a bool.
	/// </summary>
	public abstract class BoolTrait : Trait<bool>
	{
		protected BoolTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected BoolTrait(ITraitOwner owner, bool value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a float.
	/// </summary>
	public abstract class FloatTrait : Trait<float>
	{
		protected FloatTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected FloatTrait(ITraitOwner owner, float value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a double.
	/// </summary>
	public abstract class DoubleTrait : Trait<double>
	{
		protected DoubleTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected DoubleTrait(ITraitOwner owner, double value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a int.
	/// </summary>
	public abstract class IntTrait : Trait<int>
	{
		protected IntTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected IntTrait(ITraitOwner owner, int value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a ushort.
	/// </summary>
	public abstract class UShortTrait : Trait<ushort>
	{
		protected UShortTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected UShortTrait(ITraitOwner owner, ushort value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a string.
	/// </summary>
	public abstract class StringTrait : Trait<string>
	{
		protected StringTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected StringTrait(ITraitOwner owner, string value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a string.
	/// </summary>
	public abstract class RTFStringTrait : Trait<string>
	{
		protected RTFStringTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected RTFStringTrait(ITraitOwner owner, string value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Guid.
	/// </summary>
	public abstract class GuidTrait : Trait<Guid>
	{
		protected GuidTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected GuidTrait(ITraitOwner owner, Guid value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Color.
	/// </summary>
	public abstract class LineColorTrait : Trait<Color>
	{
		protected LineColorTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected LineColorTrait(ITraitOwner owner, Color value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Color.
	/// </summary>
	public abstract class FillColorTrait : Trait<Color>
	{
		protected FillColorTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected FillColorTrait(ITraitOwner owner, Color value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a float.
	/// </summary>
	public abstract class OpacityTrait : Trait<float>
	{
		protected OpacityTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected OpacityTrait(ITraitOwner owner, float value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Size.
	/// </summary>
	public abstract class SizeTrait : Trait<Size>
	{
		protected SizeTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected SizeTrait(ITraitOwner owner, Size value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a SizeF.
	/// </summary>
	public abstract class SizeFTrait : Trait<SizeF>
	{
		protected SizeFTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected SizeFTrait(ITraitOwner owner, SizeF value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Size.
	/// </summary>
	public abstract class BoundingBoxTrait : Trait<Size>
	{
		protected BoundingBoxTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected BoundingBoxTrait(ITraitOwner owner, Size value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Point2d.
	/// </summary>
	public abstract class Point2dTrait : Trait<Point2d>
	{
		protected Point2dTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected Point2dTrait(ITraitOwner owner, Point2d value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Point3d.
	/// </summary>
	public abstract class Point3dTrait : Trait<Point3d>
	{
		protected Point3dTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected Point3dTrait(ITraitOwner owner, Point3d value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Vector3d.
	/// </summary>
	public abstract class Vector3dTrait : Trait<Vector3d>
	{
		protected Vector3dTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected Vector3dTrait(ITraitOwner owner, Vector3d value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Matrix3d.
	/// </summary>
	public abstract class Matrix3dTrait : Trait<Matrix3d>
	{
		protected Matrix3dTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected Matrix3dTrait(ITraitOwner owner, Matrix3d value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a SequenceList&lt;Matrix3d&gt;.
	/// </summary>
	public abstract class Matrix3dListTrait : Trait<SequenceList<Matrix3d>>
	{
		protected Matrix3dListTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected Matrix3dListTrait(ITraitOwner owner, SequenceList<Matrix3d> value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Set&lt;PathedObject&gt;.
	/// </summary>
	public abstract class PathedObjectSetTrait : Trait<Set<PathedObject>>
	{
		protected PathedObjectSetTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected PathedObjectSetTrait(ITraitOwner owner, Set<PathedObject> value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a TraitLayer.
	/// </summary>
	public abstract class TraitLayerTrait : Trait<TraitLayer>
	{
		protected TraitLayerTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected TraitLayerTrait(ITraitOwner owner, TraitLayer value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Bitmap.
	/// </summary>
	public abstract class BitmapTrait : Trait<Bitmap>
	{
		protected BitmapTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected BitmapTrait(ITraitOwner owner, Bitmap value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a Material.
	/// </summary>
	public abstract class MaterialTrait : Trait<Material>
	{
		protected MaterialTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected MaterialTrait(ITraitOwner owner, Material value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the traits that hold a ProteinMaterial.
	/// </summary>
	public abstract class ProteinMaterialTrait : Trait<ProteinMaterial>
	{
		protected ProteinMaterialTrait(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected ProteinMaterialTrait(ITraitOwner owner, ProteinMaterial value)
			: base(owner, value)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a bool.
	/// </summary>
	public class BoolTraitType : TraitType
	{
		public BoolTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a float.
	/// </summary>
	public class FloatTraitType : TraitType
	{
		public FloatTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two values linearly: parameter 0 gives the initial value, 1 the final one.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is float) || !(finalValue.Value is float))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			float a = (float)initialValue.Value;
			float b = (float)finalValue.Value;
			return TraitInterpolation.With(initialValue, (float)(a + (b - a) * parameter));
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a double.
	/// </summary>
	public class DoubleTraitType : TraitType
	{
		public DoubleTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two values linearly: parameter 0 gives the initial value, 1 the final one.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is double) || !(finalValue.Value is double))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			double a = (double)initialValue.Value;
			double b = (double)finalValue.Value;
			return TraitInterpolation.With(initialValue, a + (b - a) * parameter);
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a int.
	/// </summary>
	public class IntTraitType : TraitType
	{
		public IntTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two values linearly: parameter 0 gives the initial value, 1 the final one.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is int) || !(finalValue.Value is int))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			int a = (int)initialValue.Value;
			int b = (int)finalValue.Value;
			return TraitInterpolation.With(initialValue, (int)System.Math.Round(a + (b - a) * parameter));
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a ushort.
	/// </summary>
	public class UShortTraitType : TraitType
	{
		public UShortTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a string.
	/// </summary>
	public class StringTraitType : TraitType
	{
		public StringTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a string.
	/// </summary>
	public class RTFStringTraitType : TraitType
	{
		public RTFStringTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a Guid.
	/// </summary>
	public class GuidTraitType : TraitType
	{
		public GuidTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a float.
	/// </summary>
	public class OpacityTraitType : TraitType
	{
		public OpacityTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two values linearly: parameter 0 gives the initial value, 1 the final one.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is float) || !(finalValue.Value is float))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			float a = (float)initialValue.Value;
			float b = (float)finalValue.Value;
			return TraitInterpolation.With(initialValue, (float)(a + (b - a) * parameter));
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a Size.
	/// </summary>
	public class SizeTraitType : TraitType
	{
		public SizeTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two values linearly: parameter 0 gives the initial value, 1 the final one.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is Size) || !(finalValue.Value is Size))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			Size a = (Size)initialValue.Value;
			Size b = (Size)finalValue.Value;
			return TraitInterpolation.With(initialValue, new Size(TraitInterpolation.Lerp(a.Width, b.Width, parameter), TraitInterpolation.Lerp(a.Height, b.Height, parameter)));
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a SizeF.
	/// </summary>
	public class SizeFTraitType : TraitType
	{
		public SizeFTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two values linearly: parameter 0 gives the initial value, 1 the final one.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is SizeF) || !(finalValue.Value is SizeF))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			SizeF a = (SizeF)initialValue.Value;
			SizeF b = (SizeF)finalValue.Value;
			return TraitInterpolation.With(initialValue, new SizeF((float)(a.Width + (b.Width - a.Width) * parameter), (float)(a.Height + (b.Height - a.Height) * parameter)));
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a Size.
	/// </summary>
	public class BoundingBoxTraitType : TraitType
	{
		public BoundingBoxTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two values linearly: parameter 0 gives the initial value, 1 the final one.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is Size) || !(finalValue.Value is Size))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			Size a = (Size)initialValue.Value;
			Size b = (Size)finalValue.Value;
			return TraitInterpolation.With(initialValue, new Size(TraitInterpolation.Lerp(a.Width, b.Width, parameter), TraitInterpolation.Lerp(a.Height, b.Height, parameter)));
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a Point2d.
	/// </summary>
	public class Point2dTraitType : TraitType
	{
		public Point2dTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two values linearly: parameter 0 gives the initial value, 1 the final one.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is Point2d) || !(finalValue.Value is Point2d))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			Point2d a = (Point2d)initialValue.Value;
			Point2d b = (Point2d)finalValue.Value;
			return TraitInterpolation.With(initialValue, a + (b - a) * parameter);
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a Point3d.
	/// </summary>
	public class Point3dTraitType : TraitType
	{
		public Point3dTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two values linearly: parameter 0 gives the initial value, 1 the final one.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is Point3d) || !(finalValue.Value is Point3d))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			Point3d a = (Point3d)initialValue.Value;
			Point3d b = (Point3d)finalValue.Value;
			return TraitInterpolation.With(initialValue, a + (b - a) * parameter);
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a Vector3d.
	/// </summary>
	public class Vector3dTraitType : TraitType
	{
		public Vector3dTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two values linearly: parameter 0 gives the initial value, 1 the final one.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is Vector3d) || !(finalValue.Value is Vector3d))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			Vector3d a = (Vector3d)initialValue.Value;
			Vector3d b = (Vector3d)finalValue.Value;
			return TraitInterpolation.With(initialValue, a + (b - a) * parameter);
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a Matrix3d.
	/// </summary>
	public class Matrix3dTraitType : TraitType
	{
		public Matrix3dTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two placements entry by entry, which moves a translation along the straight
		/// line between its ends.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is Matrix3d) || !(finalValue.Value is Matrix3d))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			Matrix3d a = (Matrix3d)initialValue.Value;
			Matrix3d b = (Matrix3d)finalValue.Value;
			Matrix3d blend = new Matrix3d(a);
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					blend[row, col] = a[row, col] + (b[row, col] - a[row, col]) * parameter;
				}
			}

			return TraitInterpolation.With(initialValue, blend);
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a SequenceList&lt;Matrix3d&gt;.
	/// </summary>
	public class Matrix3dListTraitType : TraitType
	{
		public Matrix3dListTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a Set&lt;PathedObject&gt;.
	/// </summary>
	public class PathedObjectSetTraitType : TraitType
	{
		public PathedObjectSetTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a TraitLayer.
	/// </summary>
	public class TraitLayerTraitType : TraitType
	{
		public TraitLayerTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a Bitmap.
	/// </summary>
	public class BitmapTraitType : TraitType
	{
		public BitmapTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a Material.
	/// </summary>
	public class MatrialTraitType : TraitType
	{
		public MatrialTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a ProteinMaterial.
	/// </summary>
	public class ProteinMatrialTraitType : TraitType
	{
		public ProteinMatrialTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a Color.
	/// </summary>
	public class ColorTraitType : TraitType
	{
		public ColorTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}

		/// <summary>
		/// Blends the two values linearly: parameter 0 gives the initial value, 1 the final one.
		/// </summary>
		public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null || finalValue == null || !(initialValue.Value is Color) || !(finalValue.Value is Color))
			{
				return base.Interpolate(initialValue, finalValue, parameter);
			}

			Color a = (Color)initialValue.Value;
			Color b = (Color)finalValue.Value;
			return TraitInterpolation.With(initialValue, Color.FromArgb(TraitInterpolation.Lerp(a.A, b.A, parameter), TraitInterpolation.Lerp(a.R, b.R, parameter), TraitInterpolation.Lerp(a.G, b.G, parameter), TraitInterpolation.Lerp(a.B, b.B, parameter)));
		}
	}

	/// <summary>
	/// Base of the types of the traits that hold a short.
	/// </summary>
	public class ShortTraitType : TraitType
	{
		public ShortTraitType(string uniqueIdentifier, string name)
			: base(uniqueIdentifier, name)
		{
		}
	}
}
