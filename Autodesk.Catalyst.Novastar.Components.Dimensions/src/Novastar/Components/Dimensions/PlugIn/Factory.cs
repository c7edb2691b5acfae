using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects; 

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn
{
    #region Factory

    /// <summary>
    ///Factory class for creating types derived from <see cref="RegisteredTypeFactory"/>. 
    /// </summary>
    public class Factory : RegisteredTypeFactory
    {
        #region Constants
        /// <summary>
        /// These identifiers come back to Create as FactoryTypeIdentifier and pick the type to
        /// build, so each must stay unique within this factory and keep its value once models use
        /// it.
        /// </summary>
        private const uint kAnchorPoint = 1;
        private const uint kWitnessLine = 2;
        private const uint kWitnessLines = 3;
        private const uint kDimensionLine = 4;
        private const uint kDimensionPlane = 5;
        private const uint kAnnotativeDimension = 6;
        private const uint kLinearDimension = 7;
        private const uint kDimensionProperties = 8;
        private const uint kArrowHead = 9;
        private const uint kTextPositionTrait = 10;
        private const uint kTextRTFStringTrait = 11;
        private const uint kDimensionLineColorTrait = 12;
        private const uint kArrowHeadStyleTrait = 13;
        private const uint kArrowHeadColorTrait = 14;
        private const uint kUnitTypeTrait = 15;
        private const uint kUnitDisplayedTrait = 16;
        private const uint kUnitPrecisionTrait = 17;
        private const uint kKeepOnTopTrait = 18;
        private const uint kWitnessLineStartPointTrait = 19;
        private const uint kWitnessLineEndPointTrait = 20;
        private const uint kLineThicknessTrait = 21;
        private const uint kDimensionLineStartPointTrait = 22;
        private const uint kDimensionLineEndPointTrait = 23;
        private const uint kDimensionLineStartOffsetTrait = 24;
        private const uint kDimensionLineEndOffsetTrait = 25;
        private const uint kAngularDimension = 26;
        private const uint kRadiusDimension = 27;
        private const uint kRadiusWitnessLine = 28;
        private const int kDimensionStyle = 29;
        private const int kDimensionStyleHandle = 30;
        private const int kDimensionStyleCollection = 31;
        #endregion

        #region Instances

        /// <summary>
        ///Gets the singleton instance for the <see cref="Factory"/> class.
        /// </summary>
        /// <value>
        ///The singleton instance for the <see cref="Factory"/> class.
        /// </value>
        public static Factory Instance = new Factory();

        #endregion

        #region Data Properties and Methods
        /// <summary>
        /// Built once in the constructor; the RegisteredTypes property always hands out this same
        /// instance.
        /// </summary>
        private RegisteredTypes mRegisteredTypes;

        /// <summary>
        ///Gets the globally unique identifier for the registered type factory.
        /// </summary>
        /// <value>
        ///The globally unique identifier for the registered type factory.
        /// </value>
        /// <remarks>
        ///Every registered type factory must have a globally unique identifier.  It
        ///is important that this unique identifier never changes, so the identifier
        ///returned below must never be changed.
        /// </remarks>
        public override Guid UniqueIdentifier
        {
            // The default shared factory identifier is returned rather than one owned only by this
            // factory, so changing it would change how registered types are matched to this
            // factory.
            get { return Globals.RegisteredTypeFactories.Default; }
        }

        #endregion

        #region Registration and Creation Methods
        /// <summary>
        ///Gets the registered types for the registered type factory.
        /// </summary>
        /// <value>
        ///The registered types for the registered type factory.
        /// </value>
        public override RegisteredTypes RegisteredTypes
        {
            get { return mRegisteredTypes; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Factory"/> class.
        /// </summary>
        public Factory()
        {
            // register all supported types
            mRegisteredTypes = new RegisteredTypes();
            // Each registration ties together the CLR type, its current storage version, its global type
            // identifier and the local identifier that Create switches on. A constant used here
            // with no matching case in Create makes Create return null for that type.
            mRegisteredTypes.Register(this, typeof(AnchorPoint), (ulong)Globals.RegisteredTypeVersions.AnchorPoint.Current, Globals.RegisteredTypes.AnchorPoint, kAnchorPoint);
            mRegisteredTypes.Register(this, typeof(WitnessLine), (ulong)Globals.RegisteredTypeVersions.WitnessLine.Current, Globals.RegisteredTypes.WitnessLine, kWitnessLine);  
            mRegisteredTypes.Register(this, typeof(WitnessLines), (ulong)Globals.RegisteredTypeVersions.WitnessLines.Current, Globals.RegisteredTypes.WitnessLines, kWitnessLines);  
            mRegisteredTypes.Register(this, typeof(DimensionLine), (ulong)Globals.RegisteredTypeVersions.DimensionLine.Current, Globals.RegisteredTypes.DimensionLine, kDimensionLine);  
            mRegisteredTypes.Register(this, typeof(DimensionPlane), (ulong)Globals.RegisteredTypeVersions.DimensionPlane.Current, Globals.RegisteredTypes.DimensionPlane, kDimensionPlane);
            mRegisteredTypes.Register(this, typeof(AnnotativeDimension), (ulong)Globals.RegisteredTypeVersions.AnnotativeDimension.Current, Globals.RegisteredTypes.AnnotativeDimension, kAnnotativeDimension);
            mRegisteredTypes.Register(this, typeof(LinearDimension), (ulong)Globals.RegisteredTypeVersions.LinearDimension.Current, Globals.RegisteredTypes.LinearDimension, kLinearDimension);
            mRegisteredTypes.Register(this, typeof(DimensionProperties), (ulong)Globals.RegisteredTypeVersions.DimensionProperties.Current, Globals.RegisteredTypes.DimensionProperties, kDimensionProperties);
            mRegisteredTypes.Register(this, typeof(ArrowHead), (ulong)Globals.RegisteredTypeVersions.ArrowHead.Current, Globals.RegisteredTypes.ArrowHead, kArrowHead);

            // The constants between kArrowHead and kAngularDimension are not registered here, so
            // Create never receives them from these registrations.
            mRegisteredTypes.Register(this, typeof(AngularDimension), (ulong)Globals.RegisteredTypeVersions.AngularDimension.Current, Globals.RegisteredTypes.AngularDimension, kAngularDimension);
            mRegisteredTypes.Register(this, typeof(RadiusDimension), (ulong)Globals.RegisteredTypeVersions.RadiusDimension.Current, Globals.RegisteredTypes.RadiusDimension, kRadiusDimension);
            mRegisteredTypes.Register(this, typeof(RadiusWitnessLine), (ulong)Globals.RegisteredTypeVersions.RadiusWitnessLine.Current, Globals.RegisteredTypes.RadiusWitnessLine, kRadiusWitnessLine);
            // The style constants are declared as int while the others are uint. The case labels
            // in Create still match because these values are positive constants.
            mRegisteredTypes.Register(this, typeof(DimensionStyle), (ulong)Globals.RegisteredTypeVersions.DimensionStyle.Current, Globals.RegisteredTypes.DimensionStyle, kDimensionStyle);
            mRegisteredTypes.Register(this, typeof(DimensionStyleHandle), (ulong)Globals.RegisteredTypeVersions.DimensionStyleHandle.Current, Globals.RegisteredTypes.DimensionStyleHandle, kDimensionStyleHandle);
            mRegisteredTypes.Register(this, typeof(DimensionStyleHandleCollection), (ulong)Globals.RegisteredTypeVersions.DimensionStyleHandleCollection.Current, Globals.RegisteredTypes.DimensionStyleHandleCollection, kDimensionStyleCollection);
        }

        /// <summary>
        ///Creates an instance of the specified type.
        /// </summary>
        /// <param name="registeredType">The type to create an instance of.</param>
        /// <param name="context">The context to use when activating a new instance of the type.</param>
        /// <returns>
        ///An instance of the type specifed 
        /// </returns>
        public override Object Create ( RegisteredType registeredType, IRegisteredTypeActivationContext context )
        {
            // The switch dispatches on the identifier that was passed to Register, not on the
            // global type identifier. Adding a type needs both a Register call and a matching
            // case.
            switch (registeredType.FactoryTypeIdentifier)
            {
                case kAnchorPoint: return new AnchorPoint(context);
                case kWitnessLine: return new WitnessLine(context);
                case kWitnessLines: return new WitnessLines(context);
                case kDimensionLine: return new DimensionLine(context);
                case kDimensionPlane: return new DimensionPlane(context);          
                case kLinearDimension: return new LinearDimension(context);
                case kDimensionProperties: return new DimensionProperties(context);
                case kArrowHead: return new ArrowHead(context);
                case kAngularDimension: return new AngularDimension(context);
                case kRadiusDimension: return new RadiusDimension(context);
                case kRadiusWitnessLine: return new RadiusWitnessLine(context);
                case kDimensionStyle: return new DimensionStyle(context);
                case kDimensionStyleHandle: return new DimensionStyleHandle(context);
                case kDimensionStyleCollection: return new DimensionStyleHandleCollection(context);
            }

            // Reached for any identifier without a case, including one registered in the
            // constructor, so callers receive null instead of an exception.
            return null;
        }

        #endregion
    }

    #endregion
}
