/*
 * Abstract base for a named, described style with an optional icon and a read-only flag, stored as
 * an identified storage object. Subclasses supply attribute lookup, handles and NewInstance, which
 * Clone uses to build a copy that CopyFrom then fills. Save writes the base storage data in a
 * "StorageObject" section and then the style fields, while Load reads one of three stored layouts
 * chosen by the object's stored version. LoadDataFromXML marks the style read-only and may load
 * its icon from an image file.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Core {
	public abstract class Style : StorageObjectIdentified {
		/// <summary>
		/// Each instance gets a fresh Guid at construction; Load replaces it with the stored value
		/// and CopyFrom sets it to Guid.Empty.
		/// </summary>
		private System.Guid mUniqueId = System.Guid.NewGuid();
		
		public static readonly string DEFAULT_DISPLAYNAME = Resource.StyleDefaultDisplayName;
		
		private string mDisplayName = string.Empty;
		private string mDescription = string.Empty;
		private System.Drawing.Bitmap mIcon;
		private bool mReadOnly = false;
		
		public Style(IRegisteredTypeActivationContext context) : base(context) {}
		
		public abstract bool HasAttribute(ITraitType type);
		public abstract ITrait GetAttributeValue(ITrait referenceTrait);
		public abstract string CollectionName { get; }
		public abstract IStyleHandle CreateStyleHandle(IStorageProvider provider);
		public abstract void UpdateDescription();
		
		protected abstract Style NewInstance (IStyleAsset asset);
		
		/// <summary>
		/// The asset's StyleProvider becomes the storage provider; Icon stays null and ReadOnly
		/// false.
		/// </summary>
		public Style(Autodesk.Catalyst.Components.Interfaces.Core.IStyleAsset styleAsset, string displayName, string description)
			: base(styleAsset.StyleProvider)
		{
			this.mDisplayName = displayName;
			this.mDescription = description;
		}
		
		public void ChangeStyleAsset (IStyleAsset styleAsset) {
			// Providers are compared by UniqueIdentifier, so an asset on the same provider leaves
			// the style and its identifier as they are.
			if (this._StorageProvider.UniqueIdentifier == styleAsset.StyleProvider.UniqueIdentifier)
				return;
			
			this._StorageProvider = styleAsset.StyleProvider;
			// Called only after _StorageProvider holds the new provider.
			this.AcquireIdentifier();
		}
		
		public string DisplayName {
			get { return this.mDisplayName; }
			set { this.mDisplayName = value; }
		}

		public System.Guid StyleId {
			get { return this.mUniqueId;	}
		}

		public string Description {
			get { return this.mDescription; }
			set	{	this.mDescription = value; }
		}

		public System.Drawing.Bitmap Icon {
			get { return this.mIcon; }
			set { this.mIcon = value; }
		}
		
		public bool ReadOnly {
			get { return this.mReadOnly; }
			set { this.mReadOnly = value; }
		}

		public Style Clone (IStyleAsset styleAsset) {
			Style result = this.NewInstance(styleAsset);
			result.CopyFrom(this);
			return result;
		}

		public virtual	void CopyFrom (Style sourceStyle) {
			// The copy's StyleId becomes Guid.Empty rather than the source's id, the same Bitmap
			// object is shared with the source, and the copy is never read-only even when the
			// source was.
			this.mUniqueId = System.Guid.Empty;
			this.DisplayName = sourceStyle.DisplayName;
			this.Description = sourceStyle.Description;
			this.Icon = sourceStyle.Icon;
			this.ReadOnly = false;
		}
		
		
		 public virtual void LoadDataFromXML(XmlElement element)
        {
            // Set before the image check, so a style loaded from XML is read-only even when no
            // icon loads.
            ReadOnly = true;

            // Load the image
            string imageName = element.GetAttribute(Globals.StdAStyle_xmlNameImageName);
            if (!String.IsNullOrEmpty(imageName))
            {
                // The path is built by plain string concatenation; with an empty attribute or a
                // missing file, Icon keeps its previous value.
                string filename = Globals.PathOfAnnotationStyleImages + imageName;
                if (File.Exists(filename))
                {
                    Icon = new Bitmap(filename);
                }
            }
        }

		#region StorageObject entries

		public override void Save ( Autodesk.Catalyst.Components.Interfaces.Storage.IStorageContext context ) {
			// The base data sits in its own "StorageObject" section pushed and popped around
			// base.Save, the layout the StorageObjectIdentified and RemoveIcon cases of Load
			// expect.
			context.CurrentStream.PushBase ( "StorageObject");
			base.Save ( context );
			context.CurrentStream.PopBase();

			// Names and order match what the RemoveIcon case of Load reads back, including
			// ReadOnly.
			context.CurrentStream.SaveGuid ( "UniqueId", this.mUniqueId);
			context.CurrentStream.SaveString ( "DisplayName", this.mDisplayName);
			context.CurrentStream.SaveString ( "Description", this.mDescription);
			context.CurrentStream.SaveBitmap ( "Icon", this.mIcon);

			context.CurrentStream.SaveBoolean( "ReadOnly", this.mReadOnly);
			
		}

		public override void Load ( Autodesk.Catalyst.Components.Interfaces.Storage.IStorageContext context ) {
			Globals.RegisteredTypeVersions.Style version = (Globals.RegisteredTypeVersions.Style) context.CurrentObject.StorageObjectVersion;
			switch ( version ) {
				// Oldest layout: it has no base section, so an identifier is acquired instead, and
				// the stored "Owner" handle is read into a local and then ignored.
				case Globals.RegisteredTypeVersions.Style.Initial:
					base.AcquireIdentifier ( );
					Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectHandle<Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObject> handle = null;
					context.CurrentStream.LoadHandle<Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObject> ( "Owner", out handle);
					context.CurrentStream.LoadGuid ( "UniqueId", out this.mUniqueId);
					context.CurrentStream.LoadString ( "DisplayName", out this.mDisplayName);
					context.CurrentStream.LoadString ( "Description", out this.mDescription);
					context.CurrentStream.LoadBitmap( "Icon", out this.mIcon);
					System.Drawing.Bitmap smallIcon;
					// SmallIcon is still stored in the two older layouts; it is read into a local
					// and dropped.
					context.CurrentStream.LoadBitmap( "SmallIcon", out smallIcon);
					this.mReadOnly = false;
					break;
				case Globals.RegisteredTypeVersions.Style.StorageObjectIdentified:
					context.CurrentStream.PushBase ( "StorageObject");
					base.Load ( context );
					context.CurrentStream.PopBase();
					context.CurrentStream.LoadGuid ( "UniqueId", out this.mUniqueId);
					context.CurrentStream.LoadString ( "DisplayName", out this.mDisplayName);
					context.CurrentStream.LoadString ( "Description", out this.mDescription);
					context.CurrentStream.LoadBitmap( "Icon", out this.mIcon);
					System.Drawing.Bitmap smallIcon1;
					context.CurrentStream.LoadBitmap( "SmallIcon", out smallIcon1);
					this.mReadOnly = false;
					break;
				case Globals.RegisteredTypeVersions.Style.RemoveIcon:
					context.CurrentStream.PushBase ( "StorageObject");
					base.Load ( context );
					context.CurrentStream.PopBase();
					context.CurrentStream.LoadGuid ( "UniqueId", out this.mUniqueId);
					context.CurrentStream.LoadString ( "DisplayName", out this.mDisplayName);
					context.CurrentStream.LoadString ( "Description", out this.mDescription);
					context.CurrentStream.LoadBitmap( "Icon", out this.mIcon);
					// Only this layout stores ReadOnly; the older two force it to false. A version
					// with no matching case loads nothing.
					context.CurrentStream.LoadBoolean( "ReadOnly", out this.mReadOnly);
					break;
			}
		}
		#endregion
	}
}
