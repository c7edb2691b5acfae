using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary> A representation of a hatching or texture style. </summary>
    /// <para>
    /// This defines parameters of the hatching, such as the pattern, color, weight, scale and angle.
    /// </para>
    /// <remarks> Hatching styles are stored on the document and shared by multiple objects.  </remarks>
    public class HatchingStyle : StorageObject
    {
        /// <summary> Create a <see cref="HatchingStyle"/> using an <see cref="IRegisteredTypeActivationContext"/>. </summary>
        public HatchingStyle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary> Create a <see cref="HatchingStyle"/> using an <see cref="IStorageProvider"/>. </summary>
        public HatchingStyle(IStorageProvider provider) : base(provider)
        {
        }

        /// <summary> Create a <see cref="HatchingStyle"/> that is associated to a <see cref="Document"/>. </summary>
        public HatchingStyle(Document document) : this(document._StorageProvider)
        {
            // The owning document is kept so that Save can write a handle to it under "Document".
            mDocument = document;
        }

        /// <summary> Gets the <see cref="Application"/> that this <see cref="HatchingStyle"/> belongs to. </summary>
        public Application Application
        {
            // This always returns the application-wide instance, whatever document the style
            // belongs to.
            get { return Application.ApplicationInstance; }
        }

        /// <summary> Gets the <see cref="Document"/> that this <see cref="HatchingStyle"/> belongs to. </summary>
        public Document Document
        {
            get { return mDocument; }
        }

        /// <summary> Gets or sets the pattern name or pattern id. </summary>
        /// <remarks> This name is shared between native code and so needs to exactly match its settings. </remarks>
        public string PatternId
        {
            get { return mPatternId; }
            set { mPatternId = value; }
        }

        /// <summary> Gets or sets the hatch line <see cref="Color"/>. </summary>
        public Color LineColor
        {
            get { return mLineColor; }
            set { mLineColor = value; }
        }

        /// <summary> Gets or sets the hatch line weight. </summary>
        public double LineWeight
        {
            get { return mLineWeight; }
            set { mLineWeight = value; }
        }

        /// <summary> Gets or sets the scale factor of the hatch lines. </summary>
        public double Scale
        {
            get { return mScale; }
            set { mScale = value; }
        }

        /// <summary> Gets or sets the angle in radians of the hatch lines. </summary>
        public double Angle
        {
            get { return mAngle; }
            set { mAngle = value; }
        }

        /// <summary> Returns if <paramref name="left"/> is equal to <paramref name="right"/>. </summary>
        /// <returns> True if the <para><paramref name="left"/> is equal to <paramref name="right"/></para>. </returns>
        public static bool operator ==(HatchingStyle left, HatchingStyle right)
        {
            // The operator goes through the static Equals so that null operands are handled
            // without dereferencing them.
            return Equals(left, right);
        }

        /// <summary> Returns if <paramref name="left"/> is not equal to <paramref name="right"/>. </summary>
        /// <returns> True if the <para><paramref name="left"/> is not equal to <paramref name="right"/></para>. </returns>
        public static bool operator !=(HatchingStyle left, HatchingStyle right)
        {
            return !Equals(left, right);
        }

        /// <summary> Returns if <paramref name="left"/> is equal to <paramref name="right"/>. </summary>
        /// <returns> True if the <para><paramref name="left"/> is equal to <paramref name="right"/></para>. </returns>
        public static bool Equals(HatchingStyle left, HatchingStyle right)
        {
            // The same reference, including both operands being null, counts as equal without
            // comparing any fields.
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            // Exactly one null operand means the two are not equal.
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            // The pattern id and color must match exactly. Weight, scale and angle only need to
            // agree within the default tolerance, so a scale of 1.0 and one off by a tiny rounding
            // error still compare equal.
            return (
                left.mPatternId == right.mPatternId &&
                left.mLineColor == right.mLineColor &&
                Tol.defaultTol.isEqual(left.mLineWeight, right.mLineWeight) &&
                Tol.defaultTol.isEqual(left.mScale, right.mScale) &&
                Tol.defaultTol.isEqual(left.mAngle, right.mAngle)
                );
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // A null object or one that is not a HatchingStyle becomes null here. Because this
            // instance is never null, the result is then false.
            return Equals(this, obj as HatchingStyle);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The hash combines only the two fields that Equals compares exactly: weight, scale
            // and angle are compared within a tolerance, so styles equal under it must not hash
            // apart.
            return HashUtil.MixCodes(mPatternId.GetHashCode(), mLineColor.GetHashCode());
        }

        /// <inheritdoc/>
        public override void Save(IStorageContext context)
        {
            // The base state is written inside a "StorageObject" base section, and Load reads it
            // back from the same section. Keep the push, save and pop together and in this order.
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();
            // These fields must stay in the same order and under the same names that Load reads
            // for storage version 0. Changing the order or the names breaks reading documents that
            // were already saved.
            context.CurrentStream.SaveHandle("Document", mDocument);
            context.CurrentStream.SaveString("PatternId", mPatternId);
            context.CurrentStream.SaveColor("LineColor", mLineColor);
            context.CurrentStream.SaveDouble("LineWeight", mLineWeight);
            context.CurrentStream.SaveDouble("Scale", mScale);
            context.CurrentStream.SaveDouble("Angle", mAngle);
        }

        /// <inheritdoc/>
        public override void Load(IStorageContext context)
        {
            // With storage version 0
            ulong storageVersion = context.CurrentObject.StorageObjectVersion;
            // Only storage version 0 is read. For any other version nothing is loaded, not even
            // the base state, so every field keeps its initializer default.
            if (storageVersion == 0)
            {
                context.CurrentStream.PushBase("StorageObject");
                base.Load(context);
                context.CurrentStream.PopBase();
                context.CurrentStream.LoadHandle("Document", out mDocument);
                context.CurrentStream.LoadString("PatternId", out mPatternId);
                context.CurrentStream.LoadColor("LineColor", out mLineColor);
                context.CurrentStream.LoadDouble("LineWeight", out mLineWeight);
                context.CurrentStream.LoadDouble("Scale", out mScale);
                context.CurrentStream.LoadDouble("Angle", out mAngle);
            }
        }

        #region Private Variables

        /// <summary>
        /// These are the values a new style starts with, and the values kept when Load meets a
        /// version other than 0: an empty pattern, black lines, a weight of 1, a scale of 1 and an
        /// angle of 0.
        /// </summary>
        private string mPatternId = String.Empty;
        private Color mLineColor = Color.Black;
        private double mLineWeight = 1.0;
        private double mScale = 1;
        private double mAngle;
        private Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectHandle<Document> mDocument;

        #endregion Private Variables
    }
}
