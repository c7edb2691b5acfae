using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrowheads;
using Autodesk.Catalyst.Components.Display.Attributes;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public abstract class BaseArrowHead : StorageObjectIdentified, IDisplayNode
    {
        /// <summary>
        /// Type of screen arrowhead. 
        /// </summary>
        public static readonly Guid[] SCREENARROWHEAD = new Guid[]
            {
                SmallDot.gUniqueIdentifier,
                MediumDot.gUniqueIdentifier,
                LargeDot.gUniqueIdentifier,
                Circle.gUniqueIdentifier,
                Origin.gUniqueIdentifier
            };



        #region Arrowhead Size

        /// <summary>
        /// Default size for the arrowhead
        /// </summary>
        private static readonly Size DEFAULTSIZE = new Size(21, 8);

        /// <summary>
        /// Adjustment for circle arrowheard default size.
        /// </summary>
        public static readonly int CIRCLE_DEFAULT_ADJUST = 4;

        public static Dictionary<Guid, Size> ARROWHEAD_DEFAULTSIZES_TABLE = null;

        public static Size GetDefaultSize(Guid arrowType)
        {
            Size s = DEFAULTSIZE;

            // lazy initialize

            if (ARROWHEAD_DEFAULTSIZES_TABLE == null)
            {
                ARROWHEAD_DEFAULTSIZES_TABLE = new Dictionary<Guid, Size>();

                // Types not enumerated use default.

                ARROWHEAD_DEFAULTSIZES_TABLE.Add(Origin.gUniqueIdentifier, new Size(DEFAULTSIZE.Width, DEFAULTSIZE.Width));
                // Circle is square at 21 - 4 = 17.
                ARROWHEAD_DEFAULTSIZES_TABLE.Add(Circle.gUniqueIdentifier, new Size(DEFAULTSIZE.Width - CIRCLE_DEFAULT_ADJUST, DEFAULTSIZE.Width - CIRCLE_DEFAULT_ADJUST));
                // The datum styles are twice as tall as they are wide, at 21x42.
                ARROWHEAD_DEFAULTSIZES_TABLE.Add(BlankDatumFortyFive.gUniqueIdentifier, new Size(DEFAULTSIZE.Width, DEFAULTSIZE.Width * 2));
                ARROWHEAD_DEFAULTSIZES_TABLE.Add(FilledDatumFortyFive.gUniqueIdentifier, new Size(DEFAULTSIZE.Width, DEFAULTSIZE.Width * 2));
                ARROWHEAD_DEFAULTSIZES_TABLE.Add(BlankDatumSixty.gUniqueIdentifier, new Size(DEFAULTSIZE.Width, DEFAULTSIZE.Width * 2));
                ARROWHEAD_DEFAULTSIZES_TABLE.Add(FilledDatumSixty.gUniqueIdentifier, new Size(DEFAULTSIZE.Width, DEFAULTSIZE.Width * 2));
                ARROWHEAD_DEFAULTSIZES_TABLE.Add(ObliqueOne.gUniqueIdentifier, new Size(DEFAULTSIZE.Width, DEFAULTSIZE.Width));
                ARROWHEAD_DEFAULTSIZES_TABLE.Add(ObliqueTwo.gUniqueIdentifier, new Size(DEFAULTSIZE.Width, DEFAULTSIZE.Width));
                ARROWHEAD_DEFAULTSIZES_TABLE.Add(LargeDot.gUniqueIdentifier, new Size(DEFAULTSIZE.Width, DEFAULTSIZE.Width));

                // MediumDot rounds 21 / 1.5 to 14, square.
                ARROWHEAD_DEFAULTSIZES_TABLE.Add(MediumDot.gUniqueIdentifier, new Size((int)Math.Round(DEFAULTSIZE.Width / 1.5), (int)Math.Round(DEFAULTSIZE.Width / 1.5)));
                // SmallDot rounds 21 / 2.25 = 9.33 to 9, square.
                ARROWHEAD_DEFAULTSIZES_TABLE.Add(SmallDot.gUniqueIdentifier, new Size((int)Math.Round(DEFAULTSIZE.Width / 2.25), (int)Math.Round(DEFAULTSIZE.Width / 2.25)));
            }

            // TryGetValue overwrites s with an empty Size on a miss, so the fallback returns
            // DEFAULTSIZE explicitly rather than s.
            if (ARROWHEAD_DEFAULTSIZES_TABLE.TryGetValue(arrowType, out s))
            {
                return s;
            }

            return DEFAULTSIZE;
        }
        #endregion

        protected Size mCircumscribedBoundingBox = Size.Empty;

        public BaseArrowHead(StorageObject owner, Guid arrowheadGuid, float lineWeight)
            : base(owner._StorageProvider)
        {
            // mOwner must be set before CreateProfile, because the shape is created with the
            // owner's storage provider.
            mOwner = owner;
            mProfile = CreateProfile(arrowheadGuid, lineWeight);
        }

        /// <summary>
        /// Activation leaves mOwner and mProfile unset until Load fills them.
        /// </summary>
        public BaseArrowHead(IRegisteredTypeActivationContext context) : base(context) { }

        public Profile Profile
        {
            get { return mProfile; }
            set { mProfile = value; }
        }

        public StorageObject Owner
        {
            get { return mOwner; }
            set { mOwner = value; }
        }

        public System.Drawing.Size Size
        {
            // This is Size.Empty until CreateProfile runs or Load restores the saved box.
            get { return mCircumscribedBoundingBox; }
        }

        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();
            // The profile follows the arrowhead into the deleted state so the two stay in step.
            mProfile._StorageChangeState(StorageObjectStates.Deleted);
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            // On restore, the profile is returned to Clean, not to whatever state it had before
            // deletion.
            mProfile._StorageChangeState(StorageObjectStates.Clean);
        }




        #region Strorage / Construction / Activation methods and members

        /// <summary>
        /// Arrowhead's graphics object
        /// </summary>
        protected StorageObjectHandle<IStorageObject> mGraphicsCache;
        /// <summary>
        /// The Dimension that owns this arrowhead.
        /// </summary>
        protected StorageObject mOwner;

        #region Serialized Dependent Fields (Properties should use these private fields so as to allow personal backwards compatibility)
        /// <summary>
        /// New arrowhead's profile.
        /// </summary>
        protected Profile mProfile;
        #endregion

        /// <summary>
        /// Saved arrowhead version to control deserialized fields that may not be in previous version.
        /// Full versions of the arrowheads that contain the fields should be from the version 3. 
        /// </summary>
        protected ulong mArrowheadVersion;

        public virtual IStorageObject GraphicsCache
        {
            get
            {
                if(mGraphicsCache == null)
		            return null;

                return mGraphicsCache.Target;
            }
            set
            {
                // Assigning the object already held keeps the existing handle. Only a different
                // target gets a new handle.
                if (value == null)
                    mGraphicsCache = null;
                else if (mGraphicsCache == null || mGraphicsCache.Target != value)
                    mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
            }
        }

        public override void Save(IStorageContext context)
        {
            // The base state is written under the "StorageObjectIdentified" name, which Load
            // pushes to read it back.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            // The keys and order here must match the reads in Load.
            context.CurrentStream.SaveHandle<IStorageObject>("GraphicsCache", mGraphicsCache);
            context.CurrentStream.SaveStorageObject("Owner", mOwner);
            context.CurrentStream.SaveStorageObject("Profile", mProfile);

            context.CurrentStream.SaveSize("CircumscribedBoundingBox", mCircumscribedBoundingBox);
        }

        public override void Load(IStorageContext context)
        {
            var version = context.CurrentObject.StorageObjectVersion;

            // Only storage version 0 is read. Any other version leaves every field at its
            // constructed value.
            switch (version)
            {
                case 0:
                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    // must check for legacy arrowhead and version found when loading to make sure that required fields are valid.
                    if (!(context.CurrentObject.StorageObject is Arrowhead) || mArrowheadVersion >= 3)
                    {
                        // Each field is read with the same key Save used.
                        context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
                        context.CurrentStream.LoadStorageObject("Owner", out mOwner);
                        context.CurrentStream.LoadStorageObject("Profile", out mProfile);

                        context.CurrentStream.LoadSize("CircumscribedBoundingBox", out mCircumscribedBoundingBox);
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Get a profile for arrow head type and line weight.
        /// </summary>
        /// <param name="arrowHeadStyle">The type of ArrowHead to return</param>
        /// <param name="lineWeight">The width of the line, modifiers the size of some shapes</param>
        /// <returns>The profile for the arrow head specified</returns>
        /// 
        protected Profile CreateProfile(Guid arrowHeadStyle, float lineWeight)
        {
            // Side effect: the bounding box reported by Size is updated here, before the shape is
            // built from it.
            mCircumscribedBoundingBox = ComputerSizeUsingLineWeight(GetDefaultSize(arrowHeadStyle), lineWeight);

            var shapeService = Application.ApplicationInstance.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;
            Size size;
            return shapeService.CreateShape(mCircumscribedBoundingBox, out size, arrowHeadStyle, true, mOwner._StorageProvider);
        }

        internal Size ComputerSizeUsingLineWeight(Size sizeFor1PixelLineWeight, float lineWeight)
        {
            // Worked with the 21x8 default: weight 1 gives 8 + 0 + 0 - 1 = 7, weight 2 gives 8 + 0
            // + 3 - 2 = 9. Each term is truncated to int separately, so a weight of 1 gives a
            // height one less than the input.
            int height = sizeFor1PixelLineWeight.Height + (int)((sizeFor1PixelLineWeight.Height - 3) * lineWeight / 12) + (int)(3 * (lineWeight - 1)) - (int)lineWeight;
            // Width keeps the input's aspect ratio, truncated by integer division: 7 * 21 / 8 = 18
            // and 9 * 21 / 8 = 23. The input Height must be non-zero or this divides by zero.
            int width = (height * sizeFor1PixelLineWeight.Width) / sizeFor1PixelLineWeight.Height;

            return new Size(width, height);
        }

        /// <summary>
        /// Return the billboarding style for this class
        /// </summary>
        public abstract BillboardingAttribute.BillboardingStyle BillboardingStyle
        {
            get;
        }

        /// <summary>
        /// Set the current arrowhead to one defined by the Guid
        /// </summary>
        /// <param name="arrowheadGuid"></param>
        public abstract void SetArrowHead(Guid arrowheadGuid);

        /// <summary>
        /// The size of the new look arrowheads are determined by the line work of the parent annotation. A width of 1 pixel uses these sizes.
        /// This method will modifier (bigger or smaller) an arrowhead based on the lineweight given.
        /// </summary>
        /// <param name="lineweight">The pixel weight of the parent line</param>
        public abstract void UpdateSizeUsingLineWeight(float lineweight);

        /// <summary>
        /// Update the specified IDisplayNode using this arrowhead instance's DisplayNodeFactory.
        /// </summary>
        /// <param name="displaynode">The IDisplayNode to update</param>
        /// <param name="updatFlags">Update Flags to use in the update call</param>
        protected void UpdateDisplayNode(IDisplayNode displaynode, UpdateFlags updatFlags)
        {
            // The node is wrapped in a path because the update request is addressed by path. The
            // node's own factory performs the update.
            var nodepath = new TypedPathedObject<IDisplayNode, IDisplayNode>(displaynode);
            var updaterequest = new DisplayNodeGraphicsFactoryUpdateRequest(nodepath, updatFlags);
            nodepath.Object.GraphicsFactory.Update(updaterequest);
        }

        /// <summary>
        /// Display node graphics factory.
        /// </summary>
        public abstract IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get;
        }
    }
}
