using System;
using System.Collections.Generic;
using System.Xml;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties;
using DocumentStyleManager = Autodesk.Catalyst.Novastar.Components.Documents.Objects.StyleManager;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects
{
	/// <summary>
	/// Style handles for 2D views, persisted with the document and built from the annotation style
	/// files.
	/// </summary>
	public class TwoDViewStyleHandleCollection : StyleHandleCollection<TwoDViewInstance>
	{
		#region Constructors

		public TwoDViewStyleHandleCollection( IRegisteredTypeActivationContext context ) : base( context )
		{
		}

		public TwoDViewStyleHandleCollection( IStorageObject owner ) : base( owner, Properties.Resources.DefaultAcadBlockName )
		{
		}

		#endregion

		#region Base Method Overrides

		public override void Save( IStorageContext context )
		{
			// The base save is framed by a "StyleHandle" base on the stream, and Load pushes the
			// same name, so both must change together or saved documents will not read back.
			context.CurrentStream.PushBase( "StyleHandle" );
			base.Save( context );
			context.CurrentStream.PopBase();
		}

		public override void Load( IStorageContext context )
		{
			context.CurrentStream.PushBase( "StyleHandle" );
			base.Load( context );
			context.CurrentStream.PopBase();
		}

		#endregion

		#region static Methods

		/// <summary>
		/// Throws if either XML file is missing or malformed.
		/// </summary>
		internal static TwoDViewStyleHandleCollection CreateDefaultStyles( DocumentStyleManager sm )
		{
			// create a new TwoDViewHandleCollection that is owned by the current StyleManager 
			TwoDViewStyleHandleCollection twoDViewStyleHandles
				= new TwoDViewStyleHandleCollection( sm );

			var doc = sm.Document;
			if ( doc == null )
			{
				// Without a document there are no style file paths, so an empty collection is
				// returned.
				return twoDViewStyleHandles;
			}

			// create an XML document to contain the 2D View Styles
			XmlDocument annotationStyleXmlDocument = new XmlDocument();
			// With no resolver, external entities and DTDs named in the style files are not
			// fetched while loading.
			annotationStyleXmlDocument.XmlResolver = null;
			annotationStyleXmlDocument.Load( doc.PathOfAnnotationStylesName );

			XmlDocument annotationDataXmlDocument = new XmlDocument();
			annotationDataXmlDocument.XmlResolver = null;
			annotationDataXmlDocument.Load( doc.PathOfAnnotationStylesData );

			#region loop over annotation style nodes

			// iterate over all 2D View Style in the file
			foreach ( XmlNode annotationStyleNode in annotationStyleXmlDocument.DocumentElement.ChildNodes )
			{
				// if this is a 2D View node
				if ( annotationStyleNode.Name == Globals.StdAStyle_xmlNameDWG2DBlock )
				{
					Dictionary<string, IStyleHandle> handleIdsAndHandles
						= new Dictionary<string, IStyleHandle>();

					// iterate over all the sub nodes
					foreach ( XmlNode node in annotationStyleNode.ChildNodes )
					{
						XmlElement xmlElement = node as XmlElement;
						if ( xmlElement == null )
						{
							continue;
						}

						string id = xmlElement.GetAttribute( Globals.StdAStyle_xmlNameId );
						string displayName = xmlElement.GetAttribute( Globals.StdAStyle_xmlNameDisplayName );
						string isDefault = xmlElement.GetAttribute( Globals.StdAStyle_xmlNameIsDefault );

						// create a new 2DVIew Style
						TwoDViewStyle newStyle = new TwoDViewStyle( sm.DefaultStyleSet, displayName, string.Empty );

						// create a new 2DView Style Handle
						TwoDViewStyleHandle newStyleHandle
							= new TwoDViewStyleHandle( sm.DefaultStyleSet.StyleHandleProvider, newStyle );

						// update the collection with the new style handle
						twoDViewStyleHandles.Add( sm.DefaultStyleSet, newStyleHandle );

						// Ids are expected to be unique within the block; a duplicate id throws
						// from Dictionary.Add after the style was already added to the collection.
						handleIdsAndHandles.Add( id, newStyleHandle );

						// mark is the new style handle as the default
						if ( Convert.ToBoolean( isDefault ) )
						{
							newStyleHandle.IsDefault = true;
						}
					}
					// The style data is matched to the new handles through the ids collected
					// above, so it must run after every sub node is read.
					sm.ReadStyleData( annotationDataXmlDocument.DocumentElement.ChildNodes, annotationStyleNode.Name, handleIdsAndHandles );
					// Only the first 2D block node is used; any later ones are ignored.
					break;
				}
			}

			#endregion

			return twoDViewStyleHandles;
		}

		#endregion
	}
}
