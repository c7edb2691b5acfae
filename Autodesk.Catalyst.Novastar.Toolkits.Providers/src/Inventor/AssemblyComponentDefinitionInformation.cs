/*
 * Stores an assembly's last active design view name, last active level of detail name, last
 * imported level of detail name and design view XML, and reads a saved camera out of that XML.
 * Setting LastActiveDesignViewXML parses the string into mDesignViewDoc. GetLastSavedCameraInfo
 * then walks that document to fill the target, position, up vector, width and height. Save and
 * Load persist only the three name strings after the base data. The XML and its parsed document
 * are therefore not restored by Load, and the camera query returns false afterwards until the XML
 * property is set again.
 */
using System;

using System.IO;
using System.Globalization;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

using System.Xml;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor
{
    /// <summary>
    /// Provides a container for Inventor assembly component definition information.
    /// </summary>
    public class AssemblyComponentDefinitionInformation : ComponentDefinitionInformation
	{
        /// <summary>
        /// Parsed form of the design view XML. It stays null until LastActiveDesignViewXML is set,
        /// and GetLastSavedCameraInfo returns false while it is null.
        /// </summary>
        XmlDocument mDesignViewDoc = null;
        /// <summary>
        /// The name fields start as empty strings, so Save writes empty values for any name that
        /// was never set.
        /// </summary>
        string mLastActiveDesignViewRepresentation = "";
        string mLastActiveLevelOfDetailRepresentation = "";
        string mLastActiveDesignViewXML = "";
        string mLastImportedLevelOfDetailRepresentation = "";

		/// <summary>Constructs a AssemblyComponentDefinitionInformation.</summary>
		public AssemblyComponentDefinitionInformation(IStorageProvider provider)
            : base(provider)
        { }

        /// <summary>Constructs a AssemblyComponentDefinitionInformation from an IRegisteredTypeActivationContext.</summary>
        public AssemblyComponentDefinitionInformation(IRegisteredTypeActivationContext context)
            : base(context)
        { }

        public string LastActiveDesignViewRepresentation
        {
            get { return mLastActiveDesignViewRepresentation; }
            set { mLastActiveDesignViewRepresentation = value; }
        }

        public string LastActiveLevelOfDetailRepresentation
        {
            get { return mLastActiveLevelOfDetailRepresentation; }
            set { mLastActiveLevelOfDetailRepresentation = value; }
        }

        public string LastImportedLevelOfDetailRepresentation
        {
            get { return mLastImportedLevelOfDetailRepresentation; }
            set { mLastImportedLevelOfDetailRepresentation = value; }
        }

        public string LastActiveDesignViewXML
        {
            get
            {
                return mLastActiveDesignViewXML;
            }
            set
            {
                mLastActiveDesignViewXML = value;
                // A fresh document is made on every set, so an earlier parse never carries over.
                // From here on mDesignViewDoc is non-null, even if the parse below fails.
                mDesignViewDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the XML are not
                // fetched while loading.
                mDesignViewDoc.XmlResolver = null;
                // Malformed XML is ignored here; the raw string is still kept and returned by the
                // getter.
                try
                {
                    mDesignViewDoc.LoadXml(mLastActiveDesignViewXML);
                }
                catch (XmlException)
                {
                }
                return;
            }
        }

        /// <summary>
        /// Walks the parsed XML in document order. After the root start tag it looks for a Camera
        /// element, then an UpVector inside it, then CameraPosition and Target siblings, reading
        /// three positional attributes from each of the last three. Attributes are taken by index,
        /// not by name, so their order in the XML decides which value lands where. Returns true
        /// only when all four elements are found; width and height may already have been
        /// overwritten when a later lookup fails and false is returned.
        /// </summary>
        public bool GetLastSavedCameraInfo(ref Point3d target, ref Point3d position, ref Vector3d up, ref double width, ref double height)
        {
            if (null == mDesignViewDoc)
                return false;

            System.Xml.XmlNodeReader readerFromNode = new XmlNodeReader(mDesignViewDoc);
            System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
            System.Xml.XmlReader rdr = System.Xml.XmlReader.Create(readerFromNode, readerSettings);

            try
            {
                // Consumes the root element's start tag so the search below starts inside the
                // root.
                rdr.ReadStartElement();
                bool foundNode = rdr.ReadToDescendant("Camera");
                if (true == foundNode)
                {
                    string widthStr = rdr.GetAttribute(0);
                    // Numbers are parsed with the invariant culture, so the XML must use a period
                    // as the decimal separator whatever the machine's locale.
                    width = Double.Parse(widthStr, CultureInfo.InvariantCulture);
                    string heightStr = rdr.GetAttribute(1);
                    height = Double.Parse(heightStr, CultureInfo.InvariantCulture);
                   
                    // ReadToDescendant searches only inside Camera, and ReadToNextSibling only
                    // moves forward. UpVector, CameraPosition and Target must therefore appear in
                    // that order at one level under Camera.
                    foundNode = rdr.ReadToDescendant("UpVector");
                    if (false == foundNode)
                        return false;
                    string upXstr = rdr.GetAttribute(0);
                    string upYstr = rdr.GetAttribute(1);
                    string upZstr = rdr.GetAttribute(2);
                    foundNode = rdr.ReadToNextSibling("CameraPosition");
                    if (false == foundNode)
                        return false;
                    string posXstr = rdr.GetAttribute(0);
                    string posYstr = rdr.GetAttribute(1);
                    string posZstr = rdr.GetAttribute(2);
                    foundNode = rdr.ReadToNextSibling("Target");
                    if (false == foundNode)
                        return false;
                    string targetXstr = rdr.GetAttribute(0);
                    string targetYstr = rdr.GetAttribute(1);
                    string targetZstr = rdr.GetAttribute(2);

                    // Coordinates are remapped: x is kept, the stored y becomes z, and the negated
                    // stored z becomes y, so a stored (1, 2, 3) gives (1, -3, 2). The same mapping
                    // is applied to position and up.
                    target.x = Double.Parse(targetXstr, CultureInfo.InvariantCulture);
                    target.z = Double.Parse(targetYstr, CultureInfo.InvariantCulture);
                    target.y = -Double.Parse(targetZstr, CultureInfo.InvariantCulture);

                    position.x = Double.Parse(posXstr, CultureInfo.InvariantCulture);
                    position.z = Double.Parse(posYstr, CultureInfo.InvariantCulture);
                    position.y = -Double.Parse(posZstr, CultureInfo.InvariantCulture);

                    up.x = Double.Parse(upXstr, CultureInfo.InvariantCulture);
                    up.z = Double.Parse(upYstr, CultureInfo.InvariantCulture);
                    up.y = -Double.Parse(upZstr, CultureInfo.InvariantCulture);                    

                    return true;
                }
            }
            catch (XmlException) 
            {
            }

            // Reached when there is no Camera element or the reader raised an XmlException.
            return false;
        }

        /// <summary>Saves the instance to the specified context.</summary>
        /// <param name="context">Context in which the object is to be saved.</param>
        public override void Save(IStorageContext context)
		{
            // Base-class data is written inside a nested "ComponentDefinitionInformation" scope.
            // Load opens the same scope name before calling base.Load, so the two names must
            // match.
            context.CurrentStream.PushBase("ComponentDefinitionInformation");
            base.Save(context);
            context.CurrentStream.PopBase();

            // The design view XML is not written; only these three names follow the base data.
            context.CurrentStream.SaveString("LastActiveDesignViewRepresentation", mLastActiveDesignViewRepresentation);
            context.CurrentStream.SaveString("LastActiveLevelOfDetailRepresentation", mLastActiveLevelOfDetailRepresentation);
            context.CurrentStream.SaveString("LastImportedLevelOfDetailRepresentation", mLastImportedLevelOfDetailRepresentation);
		}

        /// <summary>Loads the instance from the specified context.</summary>
        /// <param name="context">Context from which the object is to be loaded.</param>
        public override void Load(IStorageContext context)
		{
            // Version 0 data has no imported level of detail name, so that field keeps its empty
            // default. A version other than 0 or 1 loads nothing, not even the base data.
            if (0 == context.CurrentObject.StorageObjectVersion)
            {
                context.CurrentStream.PushBase("ComponentDefinitionInformation");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadString("LastActiveDesignViewRepresentation", out mLastActiveDesignViewRepresentation);
                context.CurrentStream.LoadString("LastActiveLevelOfDetailRepresentation", out mLastActiveLevelOfDetailRepresentation);
            }
            else if (1 == context.CurrentObject.StorageObjectVersion)
            {
                context.CurrentStream.PushBase("ComponentDefinitionInformation");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadString("LastActiveDesignViewRepresentation", out mLastActiveDesignViewRepresentation);
                context.CurrentStream.LoadString("LastActiveLevelOfDetailRepresentation", out mLastActiveLevelOfDetailRepresentation);
                // Version 1 adds the imported name after the two names version 0 already had, in
                // the same order Save writes them.
                context.CurrentStream.LoadString("LastImportedLevelOfDetailRepresentation", out mLastImportedLevelOfDetailRepresentation);
            }
		}
	}
}
