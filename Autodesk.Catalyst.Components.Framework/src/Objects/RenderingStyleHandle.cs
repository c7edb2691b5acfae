/*
 * Stores a reference to a RenderingStyle together with its classification and a lazily created
 * RenderingStyleHandles collection. Save writes the base StorageObject data inside a
 * "StorageObject" base section, followed by the style handle, the classification byte and the
 * collection handle. Load reads them back in that same order. Equality depends on classification
 * and style, not on the collection.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using System;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
	public class RenderingStyleHandle : StorageObject
	{
		private StorageObjectHandle<RenderingStyle> mStyle;

		private StorageObjectHandle<RenderingStyleHandles> mRefHandles;

		/// <summary>
		/// Defaults to Preset until it is set or loaded.
		/// </summary>
		private StyleClassification mClassification = StyleClassification.Preset;

		public RenderingStyle Style
		{
			get
			{
				return (RenderingStyle)this.mStyle;
			}
			set
			{
				this.mStyle = (StorageObjectHandle<RenderingStyle>)value;
			}
		}

		public RenderingStyleHandles RefHandles
		{
			get
			{
				// The collection is created on first access in the style's document; with no style
				// it stays unset.
				if ((object)this.mRefHandles == null && (object)this.mStyle != null)
				{
					this.mRefHandles = (StorageObjectHandle<RenderingStyleHandles>)new RenderingStyleHandles(this.mStyle.Target.Document);
				}
				return (RenderingStyleHandles)this.mRefHandles;
			}
			set
			{
				this.mRefHandles = (StorageObjectHandle<RenderingStyleHandles>)value;
			}
		}

		public StyleClassification Classification
		{
			get
			{
				return this.mClassification;
			}
			set
			{
				this.mClassification = value;
			}
		}

		/// <summary>
		/// Copies the style and then registers the source handle in this handle's reference
		/// collection, which creates that collection on this first access.
		/// </summary>
		public RenderingStyleHandle(RenderingStyleHandle handle) : this(handle.Style)
		{
			this.RefHandles.AddStyle(handle);
		}

		/// <summary>
		/// Uses the style's storage provider, so the handle belongs to the same storage as its
		/// style.
		/// </summary>
		public RenderingStyleHandle(RenderingStyle style) : this(style._StorageProvider)
		{
			this.mStyle = (StorageObjectHandle<RenderingStyle>)style;
		}

		public RenderingStyleHandle(IRegisteredTypeActivationContext context) : base(context)
		{
		}

		public RenderingStyleHandle(IStorageProvider provider) : base(provider)
		{
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObject");
			base.Save(context);
			context.CurrentStream.PopBase();
			context.CurrentStream.SaveHandle<RenderingStyle>("Style", this.mStyle);
			// The classification is narrowed to a byte, so its values must fit in 0–255.
			context.CurrentStream.SaveByte("StyleClassification", (byte)this.mClassification);
			context.CurrentStream.SaveHandle<RenderingStyleHandles>("RenderingStyleHandles", this.mRefHandles);
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObject");
			base.Load(context);
			context.CurrentStream.PopBase();
			ulong storageObjectVersion = context.CurrentObject.StorageObjectVersion;
			// Fields are read only for object version 0. Any other version returns after the base
			// load and leaves the style, classification and collection at their defaults.
			if (storageObjectVersion != (ulong)0L)
			{
				return;
			}
			context.CurrentStream.LoadHandle<RenderingStyle>("Style", out this.mStyle);
			byte value;
			context.CurrentStream.LoadByte("StyleClassification", out value);
			this.mClassification = (StyleClassification)value;
			context.CurrentStream.LoadHandle<RenderingStyleHandles>("RenderingStyleHandles", out this.mRefHandles);
			// Copies the loaded classification onto the style so both agree. This requires the
			// style handle to have resolved.
			this.Style.StyleClassification = this.mClassification;
		}

		public override bool Equals(object obj)
		{
			RenderingStyleHandle renderingStyleHandle = obj as RenderingStyleHandle;
			// Two handles are equal if they are the same object, or if they have the same
			// classification and equal styles.
			return !((object)renderingStyleHandle == null) && (this == obj || (this.Classification == renderingStyleHandle.Classification && this.Style.Equals(renderingStyleHandle.Style)));
		}

		public override int GetHashCode()
		{
			// Combines the classification's hash with the style handle's hash.
			return HashUtil.MixCodes(new int[]
			{
				this.mClassification.GetHashCode(),
				this.mStyle.GetHashCode()
			});
		}
	}
}
