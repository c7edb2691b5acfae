/*
 * Declares contracts for billboard and raster annotations. A billboard is a display node with a 3D
 * and a 2D position, lock and on-top flags, halo settings, a shape identifier, its model document
 * and a way to create a transaction. IBillboardSettings carries an OnTop and a LockPosition flag.
 * IRasterAnnotation sets and reads a texture, optionally with a size, and exposes its document,
 * storage provider and annotation.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Interface
{
    public interface IBillboardAnnotation : IDisplayNode
    {
        /// <summary>
        /// If the BillboardAnnotation should always The AlwaysOnTop
        /// </summary>
        Boolean AlwaysOnTop
        {
            get;
            set;
        }

        /// <summary>
        /// The position (Anchor Point) of the billboardAnnotation
        /// </summary>
        Point3d Position
        {
            get;
            set;
        }

        Point2d Position2d
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates Wheter the BillboardAnnotation is lock on it's current positon 
        /// </summary>
        Boolean LockPosition
        {
            get;
            set;
        }

        Transaction CreateTransaction();

        ModelDocument Document
        {
            get;
        }

        /// <summary>
        /// Only a getter is declared here, yet the returned settings object has setters for both of
        /// its flags.
        /// </summary>
        IBillboardSettings BillBoardSettings { get; }
        /// <summary>
        /// This contract offers NoBorder as read-only, unlike the settable NoBorder of IShapeOwner.
        /// </summary>
        Boolean NoBorder { get; }
        Boolean Halo { get; set; }
        float HaloGap { get; set; }
        Guid ShapeGuid { get; set; }
    }

    public interface IBillboardSettings
    {
        Boolean OnTop
        {
            get;
            set;
        }

        Boolean LockPosition
        {
            get;
            set;
        }
    }

    public interface IRasterAnnotation
    {
        void SetImage(Autodesk.Catalyst.Components.Display.Common.Texture texture);

        void SetImage(Autodesk.Catalyst.Components.Display.Common.Texture texture, Size size);
        Size GetSize();
        Autodesk.Catalyst.Components.Display.Common.Texture GetTexture();

        ModelDocument Document { get; }

        IStorageProvider _StorageProvider { get; }

        Autodesk.Catalyst.Components.Model.Objects.Annotation Annotation { get; }
    }
}
