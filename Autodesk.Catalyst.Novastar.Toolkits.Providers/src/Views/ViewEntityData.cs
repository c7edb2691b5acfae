/*
 * Describes one drawn entity on a layer, held either as a single 3D curve or as a list of line
 * segments. It carries the inherited style plus flags that mark which style parts come from the
 * entity rather than from its layer. Save writes the current layout, and Load reads three stored
 * versions. Version 0 rebuilds the flags from three per-property provider bytes, version 1 stores
 * the flags as one integer, and version 2 also restores the segment list.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

using DrawingColor = System.Drawing.Color;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Views
{
    public class ViewEntityData : ViewBase
    {
        /// <summary>
        /// Each public constructor sets one of the curve and the segment list and leaves the other
        /// null.
        /// </summary>
        private Curve3d mEntity3D;
        private List<LineSeg3d> mLineListEntities;
        private CustomStyle mCustomstyles;
        
        /// <summary>
        /// Handle to the owning layer. The same layer's storage provider is handed to the base
        /// constructor.
        /// </summary>
        StorageObjectHandle<ViewLayerData> mLayer;

        /// <summary>
        /// Reads layer._StorageProvider for the base call, so the layer must not be null.
        /// </summary>
        public ViewEntityData(Curve3d entity, ViewLayerData layer, CustomStyle style, DrawingColor color, double lineWidth)
            : base(layer._StorageProvider, color, lineWidth)
        {
            mLayer = layer;
            mEntity3D = entity;
            mCustomstyles = style;
            mLineListEntities = null;
        }

        /// <summary>
        /// For entities without a line width of their own, such as text.
        /// </summary>
        public ViewEntityData(Curve3d entity, ViewLayerData layer, CustomStyle style, DrawingColor color)
            : this(entity, layer, style, color, 0.0)
        {
        }

        public ViewEntityData(List<LineSeg3d> lineList, ViewLayerData layer, CustomStyle style, DrawingColor color, double lineWidth)
            : base(layer._StorageProvider, color, lineWidth)
        {
            mLayer = layer;
            mEntity3D = null;
            mCustomstyles = style;
            mLineListEntities = lineList;
        }

        public ViewEntityData(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // do nothing
        }

        public ViewLayerData Layer
        {
            get { return mLayer.Target; }
        }

        public Curve3d Entity
        {
            get { return mEntity3D; }
        }

        public List<LineSeg3d> LineList
        {
            get { return mLineListEntities; }
        }

        public CustomStyle CustomStyles
        {
            get { return mCustomstyles; }
        }

        public Boolean HasCustomStyles
        {
            // True when any flag is set. For example, Type combined with Color gives true, and
            // None gives false.
            get { return (mCustomstyles != CustomStyle.None); } 
        }

        /// <summary>
        /// Saving
        /// </summary>
        /// <param name="context"></param>
        public override void Save(IStorageContext context)
        {
            // Base data goes under the "ViewBase" section, matching the name each Load case
            // pushes.
            context.CurrentStream.PushBase("ViewBase");
            base.Save(context);
            context.CurrentStream.PopBase();

            // The flags are stored as their integer value, which is the layout versions 1 and 2
            // read back.
            context.CurrentStream.SaveInt32("CustomStyles", (int)mCustomstyles);

            context.CurrentStream.SaveHandle<ViewLayerData>("Layer", mLayer);
            context.CurrentStream.SaveEntity3d("Entity", mEntity3D);
            // Both the curve and the segment list are written, matching what the version 2 load
            // reads.
            context.CurrentStream.SaveList<LineSeg3d> ("LineList", mLineListEntities);
        }

        /// <summary>
        /// load
        /// </summary>
        /// <param name="context"></param>
        public override void Load(IStorageContext context)
        {
            var version = context.CurrentObject.StorageObjectVersion;
            switch (version)
            {
                case 0:
                    {
                        // load data
                        context.CurrentStream.PushBase("ViewBase");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        // Starts from None so that each provider byte can only add its own flag.
                        mCustomstyles = CustomStyle.None; // maintain validity after loading.

                        byte val;

                        // Each of the three bytes is cast to StyleProvider, and only UseEntity
                        // sets the matching flag: LineTypeProvider maps to Type, WidthProvider to
                        // Weight, and ColorProvider to Color. If all three are UseEntity, the
                        // result is Type, Weight and Color combined.
                        context.CurrentStream.LoadByte("LineTypeProvider", out val);
                        var lineTypeProvider = (StyleProvider)val;
                        if (lineTypeProvider == StyleProvider.UseEntity)
                        {
                            mCustomstyles |= CustomStyle.Type;
                        }

                        context.CurrentStream.LoadByte("WidthProvider", out val);
                        var lineWidthProvider = (StyleProvider)val;
                        if (lineWidthProvider == StyleProvider.UseEntity)
                        {
                            mCustomstyles |= CustomStyle.Weight;
                        }

                        context.CurrentStream.LoadByte("ColorProvider", out val);
                        var lineColorProvider = (StyleProvider)val;
                        if (lineColorProvider == StyleProvider.UseEntity)
                        {
                            mCustomstyles |= CustomStyle.Color;
                        }

                        context.CurrentStream.LoadHandle<ViewLayerData>("Layer", out mLayer);

                        Entity3d ent;
                        context.CurrentStream.LoadEntity3d("Entity", out ent);
                        // The cast throws InvalidCastException if the stored entity is not a
                        // Curve3d. A null entity stays null.
                        mEntity3D = (Curve3d)ent;
                    }
                    break;

                // Versions 0 and 1 hold no segment list, so the list stays null after loading
                // them.
                case 1:
                    {
                        // load data
                        context.CurrentStream.PushBase("ViewBase");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        int val;

                        context.CurrentStream.LoadInt32("CustomStyles", out val);
                        mCustomstyles = (CustomStyle)val;

                        context.CurrentStream.LoadHandle<ViewLayerData>("Layer", out mLayer);

                        Entity3d ent;
                        context.CurrentStream.LoadEntity3d("Entity", out ent);
                        mEntity3D = (Curve3d)ent;
                    }
                    break;

                case 2:
                    {
                        // load data
                        context.CurrentStream.PushBase("ViewBase");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        int val;

                        context.CurrentStream.LoadInt32("CustomStyles", out val);
                        mCustomstyles = (CustomStyle)val;

                        context.CurrentStream.LoadHandle<ViewLayerData>("Layer", out mLayer);

                        Entity3d ent;
                        context.CurrentStream.LoadEntity3d("Entity", out ent);
                        mEntity3D = (Curve3d)ent;

                        // Only version 2 restores the segment list that Save writes.
                        context.CurrentStream.LoadList<LineSeg3d>("LineList", out mLineListEntities);
                    }
                    break;

                // Unknown versions load nothing, including the base data.
                default:
                    break;
            }
        }
    }
}
