/*
 * Wraps an Open XML word-processing package so that a template document can be filled in. It loads
 * the main part into an XmlDocument and finds the top-level content controls tagged as storyboard,
 * snapshot and transition templates. Callers can then clone those controls to the end of the body
 * and fill their nested controls with text, pictures or tables. Pictures become PNG parts
 * referenced by relationship id, while snapshot and table-annotation ids are gathered in two
 * lists. ReadTags must run first because it loads mXmlDoc, which every update method and Save rely
 * on. Save writes a custom XML part from the collected ids and then overwrites the main part with
 * mXmlDoc; Close disposes the package.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml.Packaging;
using System.Xml;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Drawing.Imaging;
using CTSC = Autodesk.Catalyst.Components;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Framework;
using static Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Objects
{
	//*****************************************************************************************
	/// <summary>
	/// document class used to write to word document.
	/// </summary>
	//*****************************************************************************************
	public class WordDocument
	{
		#region Private Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="doc"></param>
		protected WordDocument(WordprocessingDocument doc)
		{
			// Keeps the package for every later part lookup; both id lists start empty, so Save
			// can run even when nothing was published.
			mWordProcessingDoc = doc;
			mUniqueIdsNeedToPublish = new List<string>();
			// initialize the empty table annotation list
			mTableAnnotations = new List<string>();
		}
		#endregion Private Constructors


		//*****************************************************************************************
		/// <summary>
		/// Open a word document as ReadWrite
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		//*****************************************************************************************
		public static WordDocument Open(string filename)
		{
			// The true flag opens the package for editing, which Save needs to add the custom XML
			// part and replace the main part.
			WordprocessingDocument wordProcessingDoc = WordprocessingDocument.Open(filename, true);
			return new WordDocument(wordProcessingDoc);
		}

		//*****************************************************************************************
		/// <summary>
		/// Open a word document as ReadOnly
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		//*****************************************************************************************
		public static WordDocument OpenRead(string filename)
		{
			// Opened without write access, so this instance can read tags and the thumbnail but
			// can't write parts back to the file.
			WordprocessingDocument wordProcessingDoc = WordprocessingDocument.Open(filename, false);
			return new WordDocument(wordProcessingDoc);
		}

		/// <summary>
		/// Backing field for TextTagNames; it stays null until the getter first runs.
		/// </summary>
		static List<string> mTextTagNames = null;
		/// <summary>
		/// General List of Tags
		/// </summary>
		static List<string> TextTagNames
		{
			get
			{
				// Built lazily on first access and then shared by every instance, holding the five
				// text-tag names from Statics in a fixed order.
				if (mTextTagNames == null)
				{
					mTextTagNames = new List<string>();
					mTextTagNames.Add(Statics.StoryboardName);
					mTextTagNames.Add(Statics.StoryboardDescription);
					mTextTagNames.Add(Statics.SnapshotName);
					mTextTagNames.Add(Statics.SnapshotDescription);
					mTextTagNames.Add(Statics.TransitionDescription);
				}
				return mTextTagNames;
			}
		}

		/// <summary>
		/// Storyboard Template
		/// </summary>
		public StoryboardTemplate StoryboardTemplate
		{
			// Null until ReadTags finds a top-level control tagged as the storyboard template, and
			// reset to null at the start of each ReadTags call.
			get { return mStoryboardTemplate; }
		}

		/// <summary>
		/// SnapshotTemplate
		/// </summary>
		public SnapshotTemplate SnapshotTemplate
		{
			// Null until ReadTags finds the top-level snapshot template control.
			get { return mSnapshotTemplate; }
		}

		/// <summary>
		/// TransitionTemplate
		/// </summary>
		public TransitionTemplate TransitionTemplate
		{
			// Null until ReadTags finds the optional top-level transition template control.
			get { return mTransitionTemplate; }
		}

		#region Public Methods
		//*****************************************************************************************
		/// <summary>
		/// Save the backend data and the document body
		/// </summary>
		//*****************************************************************************************
		public void Save()
		{
			// The backend part is added first because it only touches the package; the next step
			// replaces the main part with mXmlDoc, which must already have been loaded by
			// ReadTags.
			SaveBackendCustomPart();

			// write Body of document (Document.xml).
			// Because we are not using the Open Xml Saveable, this operation overwrites the document.
			mXmlDoc.Save(mWordProcessingDoc.MainDocumentPart.GetStream(FileMode.Create, FileAccess.Write));
		}

		//*****************************************************************************************
		/// <summary>
		/// Write the backend data into a custom xml part
		/// </summary>
		//*****************************************************************************************
		void SaveBackendCustomPart()
		{
			// Nothing is written when no snapshot id was recorded, even if table annotations were;
			// each call that passes this check adds another custom part to the main part.
			if (mUniqueIdsNeedToPublish.Count > 0)
			{
				// prepare CustomPart (XML-fragment) where all information will be persisted
				CustomXmlPart backendCustomPart = mWordProcessingDoc.MainDocumentPart.AddNewPart<CustomXmlPart>("application/xml", null);
				// get the backend per publisher
				using (Stream stream = backendCustomPart.GetStream())
				{
					// Disposing the writer flushes the XML text into the part stream before the
					// outer stream is closed.
					using (StreamWriter streamWriter = new StreamWriter(stream))
					{
						XmlDocument backendDataXml = AssemblingBackendDataXmlDocument();
						streamWriter.Write(backendDataXml.OuterXml);
					}
				}
			}
		}

		/// <summary>
		/// Builds the backend data XML: a root with three empty containers is parsed from a string,
		/// then filled with one file entry for the active document, one Snapshot per recorded
		/// unique id and one TableAnnotation per table id, each in insertion order. For ids a and
		/// b, the Snapshots container gets two Snapshot elements, each with a uniqueId and a
		/// PublisherFileId child.
		/// </summary>
		XmlDocument AssemblingBackendDataXmlDocument()
		{
			XmlDocument backendDataXmlDocument = new XmlDocument();
			string backendDataXmlDocumentString = "<" + mBackendContextXmlRootTag + ">";
			backendDataXmlDocumentString = backendDataXmlDocumentString + "<" + mLinkedPublisherFilesTag + "/>";
			backendDataXmlDocumentString = backendDataXmlDocumentString + "<" + mSnapshotsTag + "/>";
			backendDataXmlDocumentString = backendDataXmlDocumentString + "<" + mTableAnnotationsTag + "/>";
			backendDataXmlDocumentString = backendDataXmlDocumentString + "</" + mBackendContextXmlRootTag + ">";
			backendDataXmlDocument.LoadXml(backendDataXmlDocumentString);
			// SelectSingleNode with the bare root name works because the context is the document
			// node, whose element child is that root.
			XmlNode backendDataRootNode = backendDataXmlDocument.SelectSingleNode(mBackendContextXmlRootTag);
			// set the publisher document file names
			string documentFileName = ApplicationInstance.ActiveDocument.Storage.Filename;
			// The file name comes from the application's active document, not from the package
			// this instance wraps.
			XmlNode linkedPublisherFilesNode = backendDataRootNode.SelectSingleNode(mLinkedPublisherFilesTag);
			XmlNode linkedPublisherFileNode = backendDataXmlDocument.CreateElement(mLinkedPublisherFileTag);
			linkedPublisherFilesNode.AppendChild(linkedPublisherFileNode);
			XmlNode linkedPublisherFilePathNode = backendDataXmlDocument.CreateElement(mPathNodeTag);
			linkedPublisherFileNode.AppendChild(linkedPublisherFilePathNode);
			XmlText xmlTextNode = backendDataXmlDocument.CreateTextNode(documentFileName);
			linkedPublisherFilePathNode.AppendChild(xmlTextNode);
			// set the unique id
			XmlNode snapshotsRootNode = backendDataRootNode.SelectSingleNode(mSnapshotsTag);
			foreach (string uniqueId in mUniqueIdsNeedToPublish)
			{
				XmlNode snapshotNode = backendDataXmlDocument.CreateElement(mSnapshotTag);
				snapshotsRootNode.AppendChild(snapshotNode);
				XmlNode uniqueIdNode = backendDataXmlDocument.CreateElement(mUniqueIdNodeTag);
				snapshotNode.AppendChild(uniqueIdNode);
				XmlText uniqueIdNodeText = backendDataXmlDocument.CreateTextNode(uniqueId);
				uniqueIdNode.AppendChild(uniqueIdNodeText);
				XmlNode publisherIdNode = backendDataXmlDocument.CreateElement(mPublisherFileIdNodeTag);
				snapshotNode.AppendChild(publisherIdNode);
				// Every snapshot gets the PublisherFileId text 0, and only one LinkedPublisherFile
				// entry is written.
				XmlText publisherIdTextValue = backendDataXmlDocument.CreateTextNode("0");
				publisherIdNode.AppendChild(publisherIdTextValue);
			}

			XmlNode tableAnnotationsNode = backendDataRootNode.SelectSingleNode(mTableAnnotationsTag);
			// Table annotations carry only a uniqueId; their position here equals the index
			// AddTableAnnotationToBackendData returned for them.
			foreach (string uniqueId in mTableAnnotations)
			{
				XmlNode tableAnnotationNode = backendDataXmlDocument.CreateElement(mTableAnnotationTag);
				tableAnnotationsNode.AppendChild(tableAnnotationNode);
				XmlNode uniqueIdNode = backendDataXmlDocument.CreateElement(mUniqueIdNodeTag);
				tableAnnotationNode.AppendChild(uniqueIdNode);
				XmlText uniqueIdNodeText = backendDataXmlDocument.CreateTextNode(uniqueId);
				uniqueIdNode.AppendChild(uniqueIdNodeText);
			}

			return backendDataXmlDocument;
		}

		//*****************************************************************************************
		/// <summary>
		/// Close the word document
		/// </summary>
		//*****************************************************************************************
		public void Close()
		{
			// Disposes the package; Save and all part-writing methods need it, so this call comes
			// last.
			mWordProcessingDoc.Dispose();
		}

		//*****************************************************************************************
		/// <summary>
		/// removes the content control form all the templates from the document
		/// </summary>
		//*****************************************************************************************
		public void RemoveTemplateControls()
		{
			// Each template's control is detached from its parent, so it is absent when Save
			// writes mXmlDoc; a template that ReadTags did not find is skipped.
			if (mStoryboardTemplate != null && mStoryboardTemplate.ContentControl != null)
			{
				mStoryboardTemplate.ContentControl.ParentNode.RemoveChild(mStoryboardTemplate.ContentControl);
			}

			if (mSnapshotTemplate != null && mSnapshotTemplate.ContentControl != null)
			{
				mSnapshotTemplate.ContentControl.ParentNode.RemoveChild(mSnapshotTemplate.ContentControl);
			}

			if (mTransitionTemplate != null && mTransitionTemplate.ContentControl != null)
			{
				mTransitionTemplate.ContentControl.ParentNode.RemoveChild(mTransitionTemplate.ContentControl);
			}
		}

		//*****************************************************************************************
		/// <summary>
		/// generate a thumbnail bitmap from the word document
		/// </summary>
		/// <param name="size"></param>
		/// <returns></returns>
		//*****************************************************************************************
		public Bitmap GetBitmap(Size size)
		{
			// Returns null when the package has no thumbnail part; otherwise the caller owns the
			// returned bitmap and disposes it.
			ThumbnailPart thumbnailPart = mWordProcessingDoc.ThumbnailPart;
			if (thumbnailPart != null)
			{
				Stream st = thumbnailPart.GetStream();
				Image sourceImage = Image.FromStream(st);
				// The target bitmap has the requested size, and the thumbnail is drawn into a
				// rectangle inside it regardless of the thumbnail's own aspect ratio.
				Bitmap bitmap = new Bitmap(size.Width, size.Height);
				Graphics gfx = Graphics.FromImage(bitmap);

				//****** set high quality image resize
				gfx.CompositingQuality = CompositingQuality.HighQuality;
				gfx.SmoothingMode = SmoothingMode.AntiAlias;
				gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;

				Rectangle rectangle = new Rectangle(2, 2, bitmap.Width - 2, bitmap.Height - 2);
				gfx.DrawImage(sourceImage, rectangle);
				// The source image, its stream and the graphics object are only needed for the
				// draw and are released before returning.
				sourceImage.Dispose();
				st.Dispose();
				gfx.Dispose();
				return bitmap;
			}
			return null;
		}

		//*****************************************************************************************
		/// <summary>
		/// ReadTags from the Content Controls templates.
		/// </summary>
		/// <returns></returns>
		//*****************************************************************************************
		public bool ReadTags(System.Globalization.CultureInfo currentLanguage)
		{
			// All template state is reset and the outcome list cleared, so a repeated call rereads
			// the document from scratch and only error outcomes raised during this call can fail
			// it.
			mTags.Clear();
			mStoryboardTemplate = null;
			mSnapshotTemplate = null;
			mTransitionTemplate = null;

			CTSC.Interfaces.Outcomes.OutcomeManager.Instance.ClearOutcomes();

			bool retVal = true;

			Regex snapshotRegex = new Regex(Statics.SnapshotImagePattern);
			Regex transitionRegex = new Regex(Statics.TransitionImagePattern);

			//*****************
			// Read Content Controls
			//*****************
			mXmlDoc = new XmlDocument();
			// A null resolver keeps the loader from resolving external resources referenced by the
			// XML.
			mXmlDoc.XmlResolver = null;
			// mXmlDoc is replaced here, discarding unsaved edits from any earlier read; the update
			// methods and Save all work on this instance.
			mXmlDoc.Load(mWordProcessingDoc.MainDocumentPart.GetStream());
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(mXmlDoc.NameTable);
			nsmgr.AddNamespace("w", WordprocessingMLNamespace);
			bool isValid = false; // if any of the three templates are valid along the process
			bool isStoryboardValid = true; // wheter any of the subtags within the storyboard contentcontrol are valid
			bool isSnapshotValid = true; // wheter any of the subtags within the snapshot contentcontrol are valid

			// Only content controls directly under the body are treated as templates; their nested
			// controls are checked by the subtag validators below.
			XmlNodeList list = mXmlDoc.SelectNodes("./w:document/w:body/w:sdt", nsmgr);
			foreach (XmlNode node in list)
			{
				// read Tag name
				string tagName = GetContentControlTagText(node, nsmgr);
				// fill mTags collection with text tags
				if (!string.IsNullOrWhiteSpace(tagName))
				{
					// Storyboard Template
					if (string.Compare(tagName, Statics.Storyboard) == 0)
					{
						// check whether we have one StoryboardTemplate already defined in this structure, if yes return 
						if (mStoryboardTemplate == null)
						{
							mStoryboardTemplate = new StoryboardTemplate(node);
							mStoryboardTemplate.ReadTags(currentLanguage);
						}
						else
						{
							// A second control with the same template tag fails the read and stops
							// the scan, so controls after it are never examined.
							retVal = false;
							break;
						}

						// set isValid to indicate we at least have one template
						isValid = true;

						// validate the subtags within the storyboard control
						isStoryboardValid = ValidateStoryboardSubTags(node, nsmgr);

					}
					// Snapshot Template
					else if (string.Compare(tagName, Statics.Snapshot) == 0)
					{
						if (mSnapshotTemplate == null)
						{
							mSnapshotTemplate = new SnapshotTemplate(node);
							mSnapshotTemplate.ReadTags(currentLanguage);
						}
						else
						{
							retVal = false;
							break;
						}

						isValid = true;

						// validate the subtags within the snapshot control
						isSnapshotValid = ValidateSnapshotSubTags(node, nsmgr);
					}
					// Transition Template
					else if (string.Compare(tagName, Statics.Transition) == 0)
					{
						// The transition template is read like the others but never sets isValid,
						// so a document holding only a transition template fails the read.
						if (mTransitionTemplate == null)
						{
							mTransitionTemplate = new TransitionTemplate(node);
							mTransitionTemplate.ReadTags(currentLanguage);
						}
						else
						{
							retVal = false;
							break;
						}

						// don't gate the Transition template by the isValid setting
						// because this template is optional.
					}

				} // END if tag is valid
			} // END foreach Tag

			// if we don't have any valid templates then retVal = false
			if (!isValid)
			{
				retVal = false;
			}

			// Each flag holds the result for the single storyboard or snapshot control found,
			// because a duplicate ends the loop before it would be validated.
			if (!isStoryboardValid || !isSnapshotValid)
			{
				retVal = false;
			}

			// validate that there are no outcomes with names we don't recognize
			if (CTSC.Interfaces.Outcomes.OutcomeManager.Instance.HasErrorOutcomes())
			{
				retVal = false;
			}

			// Example: a body with one storyboard and one snapshot control whose subtags all
			// validate, and no error outcomes, returns true; adding a second snapshot control
			// makes it return false.
			return retVal;
		}

		//*****************************************************************************************
		/// <summary>
		/// Validuate only subtags exist for storyboard with storyboard content control
		/// </summary>
		/// <param name="storyboardNode"></param>
		/// <param name="nsmgr"></param>
		/// <returns></returns>
		//*****************************************************************************************
		private bool ValidateStoryboardSubTags(XmlNode storyboardNode, XmlNamespaceManager nsmgr)
		{
			// find all content control nodes within this subtag
			XmlNodeList sdtNodes = storyboardNode.SelectNodes(".//w:sdt", nsmgr);
			// Every nested sdt at any depth is checked, not just direct children, and a single tag
			// outside the three storyboard names fails the whole template.
			foreach (XmlNode node in sdtNodes)
			{
				// read Tag name
				string tagName = GetContentControlTagText(node, nsmgr);
				if (tagName != Statics.StoryboardName
					&& tagName != Statics.StoryboardNumber
					&& tagName != Statics.StoryboardDescription)
				{
					return false;
				}
			}

			return true;
		}

		//*****************************************************************************************
		/// <summary>
		/// Validuate only subtags exist for snapshot with snapshot content control
		/// </summary>
		/// <param name="snapshotNode"></param>
		/// <param name="nsmgr"></param>
		/// <returns></returns>
		//*****************************************************************************************
		private bool ValidateSnapshotSubTags(XmlNode snapshotNode, XmlNamespaceManager nsmgr)
		{
			// find all content control nodes within this subtag
			XmlNodeList sdtNodes = snapshotNode.SelectNodes(".//w:sdt", nsmgr);
			// Snapshot controls may also hold transition subtags; image tags are accepted by
			// prefix, so any suffix after the snapshot or transition image prefix passes.
			foreach (XmlNode node in sdtNodes)
			{
				// read Tag name
				string tagName = GetContentControlTagText(node, nsmgr);
				if (tagName != Statics.SnapshotName
					&& tagName != Statics.SnapshotNumber
					&& tagName != Statics.SnapshotDescription
					&& tagName != Statics.SnapshotPartsList
					&& !tagName.StartsWith(Statics.SnapshotImageTagPrefix)
					&& tagName != Statics.TransitionDescription
					&& !tagName.StartsWith(Statics.TransitionImageTagPrefix))
				{
					return false;
				}
			}

			return true;
		}

		//*****************************************************************************************
		/// <summary>
		/// Copy content control
		/// </summary>
		/// <param name="contentControl"></param>
		/// <returns></returns>
		//*****************************************************************************************
		public XmlNode CopyContentControl(XmlNode contentControl)
		{
			// A null input returns null and appends nothing.
			if (contentControl == null)
				return null;

			// Clone is deep, so the copy carries all nested subcontrols; it belongs to the same
			// document but has no parent until it is appended.
			XmlNode node = contentControl.Clone();
			// locate the id node
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(node.OwnerDocument.NameTable);
			nsmgr.AddNamespace("w", WordprocessingMLNamespace);
			// remove the id-node 
			XmlNode idNode = contentControl.SelectSingleNode("./w:sdtPr/w:id", nsmgr);
			if (idNode != null)
			{
				idNode.ParentNode.RemoveChild(idNode);
			}

			// remove the placeholder node
			XmlNode placeholderNode = contentControl.SelectSingleNode("./w:sdtPr/w:placeholder", nsmgr);
			if (placeholderNode != null)
			{
				placeholderNode.ParentNode.RemoveChild(placeholderNode);
			}

			// Looks up the body by its prefixed name, so it depends on the document using the w
			// prefix; the copy goes to the end of the first body, after everything already there.
			XmlNodeList list = contentControl.OwnerDocument.GetElementsByTagName("w:body");
			if (list != null && list.Count > 0)
			{
				// AppendContentControlToBody appends only nodes named w:sdt, so a clone of any
				// other element is returned without being placed in the body.
				AppendContentControlToBody(list.Item(0), node);
			}

			return node;
		}

		//*****************************************************************************************
		/// <summary>
		/// UpdateText in content control with values
		/// </summary>
		/// <param name="contentControl"></param>
		/// <param name="tagName"></param>
		/// <param name="value"></param>
		/// <param name="tag"></param>
		//*****************************************************************************************
		public void UpdateText(XmlNode contentControl, string tagName, string value, string tag = null)
		{
			// Nothing happens for a null control or an empty tag name; a tag name with no matching
			// nested control also leaves the document unchanged, because FillTextContentControl
			// ignores null.
			if (contentControl == null || string.IsNullOrEmpty(tagName))
			{
				return;
			}
			XmlNode subContentControl = GetSubContentControl(contentControl, tagName);
			FillTextContentControl(subContentControl, value, tag);
		}

		//*****************************************************************************************
		/// <summary>
		/// UpdateTable in content control with values
		/// </summary>
		/// <param name="contentControlForTable"></param>
		/// <param name="tableannotation"></param>
		/// <param name="tag"></param>
		//*****************************************************************************************
		public void UpdateTable(XmlNode contentControlForTable, TableAnnotation tableannotation, string tag = null)
		{
			if (contentControlForTable == null || tableannotation == null)
				return;

            // Rows and columns come from the annotation's own ordering methods; if either is null,
            // the method stops before any change.
            List<CanvasRow> rows = tableannotation.SortedVisibleCanvasRows(true);
			List<CanvasColumn> columns = tableannotation.SortedVisibleCanvasColumns();

			if (rows == null || columns == null)
				return;

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(mXmlDoc.NameTable);
			nsmgr.AddNamespace("w", WordprocessingMLNamespace);

			// When a tag is given, the w:val attribute of the first descendant w:tag is
			// overwritten, matched by qualified name ignoring case; that is the control's own tag
			// when its sdtPr comes first.
			if (!string.IsNullOrEmpty(tag))
			{
				XmlNode tagNode = contentControlForTable.SelectSingleNode("descendant::w:sdtPr/w:tag", nsmgr);
				if (tagNode != null)
				{
					foreach (XmlAttribute att in tagNode.Attributes)
					{
						if (string.Compare(att.Name, "w:val", true) == 0)
						{
							att.Value = tag;
							break;
						}
					}
				}
			}

			// If the control has no w:sdtContent, AddTable returns null and the method stops after
			// the tag update.
			XmlNode sdtContent = contentControlForTable.SelectSingleNode("./w:sdtContent", nsmgr);
			// store the content control ID
			string contentControlId = GetContentControlId(contentControlForTable, nsmgr);
			string wordProcessingDocNamespace = mXmlDoc.DocumentElement.GetNamespaceOfPrefix("w");
			XmlNode tableNode = AddTable(sdtContent);
			if (tableNode == null)
				return;
			// add an empty p before the table
			XmlNode emptyParagraph = AddParagraph(sdtContent);
			if (emptyParagraph == null)
				return;

			// The header row is built from the column display names, one cell per column returned
			// above.
			XmlNode headerRowNode = mXmlDoc.CreateElement("w", "tr", wordProcessingDocNamespace);
			tableNode.AppendChild(headerRowNode);
			foreach (CanvasColumn column in columns)
			{
				AddTableCell(headerRowNode, column.DisplayName);
			}

			foreach (CanvasRow row in rows)
			{
				XmlNode rowNode = mXmlDoc.CreateElement("w", "tr", wordProcessingDocNamespace);
				tableNode.AppendChild(rowNode);

				// Invisible cells are skipped, just as the header uses visible columns only;
				// values other than strings and bitmaps, including null, become empty text cells.
				foreach (CanvasCell cell in row.Cells)
				{
                    if (!cell.Visible)
						continue;
					object value = cell.Value;
					string stringValue = value as string;
					Bitmap bitmapValue = value as Bitmap;
					if (stringValue != null)
					{
						AddTableCell(rowNode, stringValue);
					}
					else if (bitmapValue != null)
					{
						AddTableCell(rowNode, bitmapValue);
					}
					else
					{
						AddTableCell(rowNode, "");
					}
				}
			}
		}

		//*****************************************************************************************
		/// <summary>
		/// AddTable
		/// </summary>
		/// <param name="parentCCNode"></param>
		/// <returns></returns>
		//*****************************************************************************************
		private XmlNode AddTable(XmlNode parentCCNode)
		{
			// The new table is appended as the last child of the given node and gets the TableGrid
			// style through tblPr; the caller adds the rows.
			if (parentCCNode == null)
				return null;
			// The namespace is read from the loaded document's w prefix, so new elements share the
			// exact URI used in the body.
			string wordProcessingDocNamespace = mXmlDoc.DocumentElement.GetNamespaceOfPrefix("w");
			XmlNode table = mXmlDoc.CreateElement("w", "tbl", wordProcessingDocNamespace);
			if (table == null)
				return null;
			parentCCNode.AppendChild(table);

			XmlNode tblPrNode = mXmlDoc.CreateElement("w", "tblPr", wordProcessingDocNamespace);
			table.AppendChild(tblPrNode);
			XmlNode tblStyleNode = mXmlDoc.CreateElement("w", "tblStyle", wordProcessingDocNamespace);
			tblPrNode.AppendChild(tblStyleNode);
			XmlAttribute styleIdAtt = mXmlDoc.CreateAttribute("w", "val", wordProcessingDocNamespace);
			styleIdAtt.Value = "TableGrid";
			tblStyleNode.Attributes.Append(styleIdAtt);
			return table;
		}

		//*****************************************************************************************
		/// <summary>
		/// AddParagraph
		/// </summary>
		/// <param name="parentCCNode"></param>
		/// <returns></returns>
		//*****************************************************************************************
		private XmlNode AddParagraph(XmlNode parentCCNode)
		{
			// Appends an empty w:p as the last child; there is no null check, so the caller has to
			// pass an existing node.
			string wordProcessingDocNamespace = mXmlDoc.DocumentElement.GetNamespaceOfPrefix("w");
			XmlNode paragraph = mXmlDoc.CreateElement("w", "p", wordProcessingDocNamespace);
			parentCCNode.AppendChild(paragraph);
			return paragraph;
		}

		//*****************************************************************************************
		/// <summary>
		/// AddTableCell
		/// </summary>
		/// <param name="parentRowNode"></param>
		/// <param name="strCellText"></param>
		/// <returns></returns>
		//*****************************************************************************************
		private XmlNode AddTableCell(XmlNode parentRowNode, string strCellText)
		{
			// Creates the tc/p/r/t chain a WordprocessingML cell needs; InnerText escapes the
			// value, so characters such as < are stored as text, not markup.
			string wordProcessingDocNamespace = mXmlDoc.DocumentElement.GetNamespaceOfPrefix("w");
			XmlNode tableCellNode = mXmlDoc.CreateElement("w", "tc", wordProcessingDocNamespace);
			parentRowNode.AppendChild(tableCellNode);
			XmlNode paraOfCellNode = mXmlDoc.CreateElement("w", "p", wordProcessingDocNamespace);
			tableCellNode.AppendChild(paraOfCellNode);
			XmlNode runOfCellNode = mXmlDoc.CreateElement("w", "r", wordProcessingDocNamespace);
			paraOfCellNode.AppendChild(runOfCellNode);
			XmlNode textNode = mXmlDoc.CreateElement("w", "t", wordProcessingDocNamespace);
			runOfCellNode.AppendChild(textNode);
			// set the text
			textNode.InnerText = strCellText;
			return tableCellNode;
		}

		//*****************************************************************************************
		/// <summary>
		/// AddTableCell
		/// </summary>
		/// <param name="parentRowNode"></param>
		/// <param name="bmValue"></param>
		/// <returns></returns>
		//*****************************************************************************************
		private XmlNode AddTableCell(XmlNode parentRowNode, Bitmap bmValue)
		{
			// The bitmap is stored as a new PNG part and referenced from the drawing by that
			// part's relationship id.
			ImagePart imagePart = AddImagePartToDocument(bmValue);
			string imagePartId = mWordProcessingDoc.MainDocumentPart.GetIdOfPart(imagePart);
			// need to convert pixels to EMU
			int targetWidth = (int)((bmValue.Width / bmValue.HorizontalResolution) * 914400f);
			int targetHeight = (int)((bmValue.Height / bmValue.VerticalResolution) * 914400f);
			string wordProcessingDocNamespace = mXmlDoc.DocumentElement.GetNamespaceOfPrefix("w");
			XmlNode tableCellNode = mXmlDoc.CreateElement("w", "tc", wordProcessingDocNamespace);
			parentRowNode.AppendChild(tableCellNode);
			XmlNode paraOfCellNode = mXmlDoc.CreateElement("w", "p", wordProcessingDocNamespace);
			tableCellNode.AppendChild(paraOfCellNode);
			XmlNode runOfCellNode = mXmlDoc.CreateElement("w", "r", wordProcessingDocNamespace);
			paraOfCellNode.AppendChild(runOfCellNode);
			XmlNode drawingNode = mXmlDoc.CreateElement("w", "drawing", wordProcessingDocNamespace);
			runOfCellNode.AppendChild(drawingNode);

			// the Xml: need the r:id of the image part
			string drawingStringPart1 =
				"<wp:inline distT=\"0\" distB=\"0\" distL=\"0\" distR=\"0\">\r\n" +
				"                          <wp:extent cx=\"{0}\" cy=\"{1}\" />\r\n" +
				"                          <wp:effectExtent l=\"0\" t=\"0\" r=\"0\" b=\"0\" />\r\n" +
				"                          <wp:docPr id=\"1\" name=\"Picture 1\" />\r\n" +
				"                          <wp:cNvGraphicFramePr>\r\n" +
				"                            <a:graphicFrameLocks xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" noChangeAspect=\"1\" />\r\n" +
				"                          </wp:cNvGraphicFramePr>\r\n" +
				"                          <a:graphic xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\">\r\n" +
				"                            <a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\">\r\n" +
				"                              <pic:pic xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\">\r\n" +
				"                                <pic:nvPicPr>\r\n" +
				"                                  <pic:cNvPr id=\"0\" name=\"Picture 1\" />\r\n" +
				"                                  <pic:cNvPicPr>\r\n" +
				"                                    <a:picLocks noChangeAspect=\"1\" noChangeArrowheads=\"1\" />\r\n" +
				"                                  </pic:cNvPicPr>\r\n" +
				"                                </pic:nvPicPr>\r\n" +
				"                                <pic:blipFill>\r\n" +
				"                                  <a:blip r:embed=\"{2}\" cstate=\"print\" />\r\n" +
				"                                  <a:stretch>\r\n" +
				"                                    <a:fillRect />\r\n" +
				"                                  </a:stretch>\r\n" +
				"                                </pic:blipFill>\r\n" +
				"                                <pic:spPr bwMode=\"auto\">\r\n" +
				"                                  <a:xfrm>\r\n" +
				"                                    <a:off x=\"0\" y=\"0\" />\r\n" +
				"                                    <a:ext cx=\"{0}\" cy=\"{1}\" />\r\n" +
				"                                  </a:xfrm>\r\n" +
				"                                  <a:prstGeom prst=\"rect\">\r\n" +
				"                                    <a:avLst />\r\n" +
				"                                  </a:prstGeom>\r\n" +
				"                                  <a:noFill />\r\n" +
				"                                  <a:ln w=\"9525\">\r\n" +
				"                                    <a:noFill />\r\n" +
				"                                    <a:miter lim=\"800000\" />\r\n" +
				"                                    <a:headEnd />\r\n" +
				"                                    <a:tailEnd />\r\n" +
				"                                  </a:ln>\r\n" +
				"                                </pic:spPr>\r\n" +
				"                              </pic:pic>\r\n" +
				"                            </a:graphicData>\r\n" +
				"                          </a:graphic>\r\n" +
				"                        </wp:inline>";
			// Placeholders 0 and 1 fill both extent elements with the EMU size, and placeholder 2
			// becomes the r:embed id; the wp and r prefixes are not declared in the fragment, so
			// they must resolve from declarations in scope in mXmlDoc when InnerXml parses it.
			string imageDrawingString = string.Format(drawingStringPart1, targetWidth, targetHeight, imagePartId);
			drawingNode.InnerXml = imageDrawingString;

			return tableCellNode;
		}

		//*****************************************************************************************
		/// <summary>
		/// UpdateImage in content control with values
		/// </summary>
		/// <param name="contentControl"></param>
		/// <param name="imageTag"></param>
		/// <param name="image"></param>
		/// <param name="snapshotUniqueIdString"></param>
		/// <param name="snapshotTag"></param>
		//*****************************************************************************************
		public void UpdateImage(XmlNode contentControl, ImageTag imageTag, Image image, string snapshotUniqueIdString = null, string snapshotTag = null)
		{
			if (contentControl == null || imageTag == null)
			{
				return;
			}
			// The picture placeholder is the first nested control whose tag equals the image tag's
			// text; if none is found, the method returns without changes.
			XmlNode subContentControl = GetSubContentControl(contentControl, imageTag.Text);
			if (subContentControl == null)
			{
				return;
			}

			// A null image removes the placeholder control entirely instead of leaving an empty
			// picture.
			if (image == null)
			{
				subContentControl.ParentNode.RemoveChild(subContentControl);
				return;
			}

			// The part is created before the XML is touched so that its relationship id can go
			// into the blip; the box is then resized to the image's ratio, and the id, the
			// optional tag and the unique id are applied.
			ImagePart imagePart = AddImagePartToDocument(image);
			string indexTarget = mWordProcessingDoc.MainDocumentPart.GetIdOfPart(imagePart);
			UpdatePictureContentControlAspectRatio(subContentControl, image);
			FillPictureContentControl(subContentControl, indexTarget, snapshotUniqueIdString, snapshotTag);
		}

		//*****************************************************************************************
		/// <summary>
		/// Remove the sub Control of given tag name from a given parent control
		/// </summary>
		/// <param name="parentControl"></param>
		/// <param name="imageTag"></param>
		//*****************************************************************************************
		public void RemoveControl(XmlNode parentControl, ImageTag imageTag)
		{
			if (parentControl == null || imageTag == null)
			{
				return;
			}

			// Only the first nested control with the image tag's text is removed; any other
			// matches remain.
			XmlNode subContentControl = GetSubContentControl(parentControl, imageTag.Text);
			
			// remove control
			if (subContentControl != null)
            {
                // The parent is captured before removal, since ParentNode becomes null once the
                // node is detached.
                XmlNode rowControl = subContentControl.ParentNode;
                subContentControl.ParentNode.RemoveChild(subContentControl);

                // check for empty table cells and create an empty <w:p/> in each empty cell
                // otherwise the resulting XML is invalid (per the DocumentFormat.OpenXml.Packaging.OpenXmlValidator)
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(parentControl.OwnerDocument.NameTable);
                nsmgr.AddNamespace("w", WordprocessingMLNamespace);
                // If the control sat directly in a row and no w:tc remains there, a new cell
                // holding an empty paragraph is appended to the row.
                if (string.Compare(rowControl.Name, "w:tr") == 0)
                {
                    XmlNode cellControl = rowControl.SelectSingleNode("w:tc", nsmgr);
                    if (cellControl == null)
                    {
                        // create an empty cell node
                        cellControl = mXmlDoc.CreateNode(XmlNodeType.Element, "w:tc", WordprocessingMLNamespace);
                        XmlNode pNode = mXmlDoc.CreateNode(XmlNodeType.Element, "w:p", WordprocessingMLNamespace);
                        cellControl.AppendChild(pNode);
                        rowControl.AppendChild(cellControl);
                    }
                }
                // If the control sat in a cell that now has no paragraph, an empty w:p is appended
                // to that cell.
                if (string.Compare(rowControl.Name, "w:tc") == 0)
                {
                    XmlNode pNode = rowControl.SelectSingleNode("w:p", nsmgr);
                    if (pNode == null)
                    {
                        pNode = mXmlDoc.CreateNode(XmlNodeType.Element, "w:p", WordprocessingMLNamespace);
                        rowControl.AppendChild(pNode);
                    }
                }
			}
		}

		//*****************************************************************************************
		/// <summary>
		/// AddPageBreak
		/// </summary>
		//*****************************************************************************************
		public void AddPageBreak()
		{
			// Appends a paragraph holding a run with a page-type break at the end of the first
			// body, so content appended afterwards starts on a new page.
			XmlNodeList nodes = mXmlDoc.GetElementsByTagName("w:body");
			if (nodes != null && nodes.Count > 0)
			{
				XmlNode body = nodes[0];
				XmlNode pNode = mXmlDoc.CreateNode(XmlNodeType.Element, "w:p", WordprocessingMLNamespace);
				// add run node
				XmlNode runNode = body.OwnerDocument.CreateNode(XmlNodeType.Element, "w:r", WordprocessingMLNamespace);
				// add the break node
				XmlNode brNode = body.OwnerDocument.CreateNode(XmlNodeType.Element, "w:br", WordprocessingMLNamespace);
				// The attribute is created in the WordprocessingML namespace with the w prefix,
				// giving w:type with the value page.
				XmlAttribute pageBreakAttribute = body.OwnerDocument.CreateAttribute("w:type", WordprocessingMLNamespace);
				pageBreakAttribute.Value = "page";
				brNode.Attributes.Append(pageBreakAttribute);

				runNode.AppendChild(brNode);
				pNode.AppendChild(runNode);
				body.AppendChild(pNode);
			}
		}

		//*****************************************************************************************
		/// <summary>
		/// AddToUniqueIdList
		/// </summary>
		/// <param name="uniqueId"></param>
		//*****************************************************************************************
		public void AddToUniqueIdList(string uniqueId)
		{
			// Duplicates are ignored, so each id yields one Snapshot entry in the backend data,
			// and first-seen order is kept.
			if (!mUniqueIdsNeedToPublish.Contains(uniqueId))
			{
				mUniqueIdsNeedToPublish.Add(uniqueId);
			}
		}

		//*****************************************************************************************
		/// <summary>
		/// AddTableAnnotationToBackendData
		/// </summary>
		/// <param name="uniqueId"></param>
		//*****************************************************************************************
		public int AddTableAnnotationToBackendData(string uniqueId)
		{
			// Returns the id's list index: with a and b already stored, adding c returns 2, and
			// adding a again returns 0 without changing the list.
			int indexOfItem = mTableAnnotations.IndexOf(uniqueId);
			if (indexOfItem < 0)
			{
				mTableAnnotations.Add(uniqueId);
				return mTableAnnotations.Count - 1;
			}

			return indexOfItem;
		}
		#endregion Public Methods

		#region Private Methods

		//*****************************************************************************************
		/// <summary>
		/// Return tag name of passed content control
		/// </summary>
		/// <param name="contentControl"></param>
		/// <returns></returns>
		//*****************************************************************************************
		private string GetContentControlTagText(XmlNode contentControl, XmlNamespaceManager nsmgr)
		{
			// Returns the value of the first attribute on w:sdtPr/w:tag, whatever its name; a
			// control with no tag element or no attributes gives an empty string.
			if (contentControl == null)
				return string.Empty;

			XmlNode tagNode = contentControl.SelectSingleNode("./w:sdtPr/w:tag", nsmgr);
			if (tagNode != null && tagNode.Attributes.Count > 0)
			{
				return tagNode.Attributes[0].Value;
			}
			return string.Empty;
		}

		//*****************************************************************************************
		/// <summary>
		/// Return id of passed content control
		/// </summary>
		/// <param name="contentControl"></param>
		/// <param name="nsmgr"></param>
		/// <returns></returns>
		//*****************************************************************************************
		private string GetContentControlId(XmlNode contentControl, XmlNamespaceManager nsmgr)
		{
			if (contentControl == null)
				return string.Empty;

			// Reads the first attribute of w:sdtPr/w:id in the same way, returning an empty string
			// when it is absent.
			XmlNode idNode = contentControl.SelectSingleNode("./w:sdtPr/w:id", nsmgr);
			if (idNode != null && idNode.Attributes.Count > 0)
			{
				return idNode.Attributes[0].Value;
			}
			return string.Empty;
		}

		//*****************************************************************************************
		/// <summary>
		/// Fill text to content control fo the specified tag
		/// </summary>
		/// <param name="contentControl"></param>
		/// <param name="text"></param>
		/// <param name="tag"></param>
		//*****************************************************************************************
		private void FillTextContentControl(XmlNode contentControl, string text, string tag)
		{
			if (contentControl == null)
			{
				return;
			}
			// locate the subcontrol
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(contentControl.OwnerDocument.NameTable);
			nsmgr.AddNamespace("w", WordprocessingMLNamespace);

			// The optional tag override rewrites w:val on the first descendant tag element,
			// matched case-insensitively by qualified name.
			if (!string.IsNullOrEmpty(tag))
			{
				XmlNode tagNode = contentControl.SelectSingleNode("descendant::w:sdtPr/w:tag", nsmgr);
				if (tagNode != null)
				{
					foreach (XmlAttribute att in tagNode.Attributes)
					{
						if (string.Compare(att.Name, "w:val", true) == 0)
						{
							att.Value = tag;
							break;
						}
					}
				}
			}

			// Text in runs directly inside sdtContent is preferred; if there is none, text in runs
			// anywhere below the control, such as inside paragraphs, is used.
			XmlNodeList textsInContentControl = contentControl.SelectNodes("descendant::w:sdtContent/w:r/w:t", nsmgr);
			if (textsInContentControl.Count == 0)
			{
				textsInContentControl = contentControl.SelectNodes("descendant::w:r/w:t", nsmgr);
			}

			// clear all existing text entries before filling in the new lines
			foreach (XmlNode textNode in textsInContentControl)
			{
				// Every existing text node is blanked first, so when there are fewer lines than
				// nodes, the leftover nodes end up empty.
				textNode.InnerText = string.Empty;
			}

			// find the first run 
			XmlNode runNode = contentControl.SelectSingleNode("descendant::w:sdtContent/w:r", nsmgr);
			if (runNode == null)
			{
				runNode = contentControl.SelectSingleNode("descendant::w:r", nsmgr);
			}

			// return w/o updating if we don't fine the run
			if (runNode == null)
			{
				return;
			}

			// locate the sdtcontent node
			XmlNode sdtContentNode = contentControl.SelectSingleNode("descendant::w:sdtContent", nsmgr);
			if (sdtContentNode != null)
			{
				int textIndex = 0;
				// Lines are split on CRLF with empty entries dropped: A, CRLF, CRLF, B gives two
				// lines, so blank lines are lost and a lone LF stays inside its line.
				string[] lines = text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string line in lines)
				{
					// Lines go into the existing text nodes in document order; once those run out,
					// each further line becomes a new paragraph, holding a clone of the first run,
					// appended at the end of sdtContent. Example: with two text nodes and lines A,
					// B, C, A and B fill them and one paragraph is added for C.
					if (textsInContentControl != null && textsInContentControl.Count > 0 && textIndex < textsInContentControl.Count)
					{
						// insert the line
						XmlNode textNode = textsInContentControl[textIndex];
						textNode.InnerText = line;
						textIndex++;
					}
					else
					{
						// create a new paragraph and add it after the current paragraph
						XmlNode newParagraph = mXmlDoc.CreateNode(XmlNodeType.Element, "w:p", Statics.WPMLNamespaceURL);
						// The clone copies the run's formatting and its text node, which was
						// blanked above, so only the line's text ends up in it.
						XmlNode newParagraphRunNode = runNode.Clone();
						XmlNode textNode = newParagraphRunNode.SelectSingleNode("w:t", nsmgr);
						textNode.InnerText = line;
						newParagraph.AppendChild(newParagraphRunNode);
						sdtContentNode.AppendChild(newParagraph);
					}
				}
			}
		}

		//*****************************************************************************************
		/// <summary>
		/// update the aspect ratio for the img control
		/// </summary>
		/// <param name="contentControl"></param>
		/// <param name="image"></param>
		//*****************************************************************************************
		private void UpdatePictureContentControlAspectRatio(XmlNode contentControl, Image image)
		{
			// Collects the inline extent and the picture shape's a:ext; either may be missing, and
			// a null entry is skipped in the loop.
			List<XmlNode> possibleExtentXdfNodes = new List<XmlNode>();

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(contentControl.OwnerDocument.NameTable);
			nsmgr.AddNamespace("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
			possibleExtentXdfNodes.Add(contentControl.SelectSingleNode("descendant::wp:extent", nsmgr));
			nsmgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
			nsmgr.AddNamespace("pic", "http://schemas.openxmlformats.org/drawingml/2006/picture");
			possibleExtentXdfNodes.Add(contentControl.SelectSingleNode("descendant::pic:spPr/a:xfrm/a:ext", nsmgr));

			foreach (XmlNode xfdExtentNode in possibleExtentXdfNodes)
			{
				if (xfdExtentNode != null)
				{
					XmlAttribute cxAtt = null;
					XmlAttribute cyAtt = null;
					foreach (XmlAttribute att in xfdExtentNode.Attributes)
					{
						if (string.Compare(att.Name, "cx", true) == 0)
						{
							cxAtt = att;
						}
						if (string.Compare(att.Name, "cy", true) == 0)
						{
							cyAtt = att;
						}
					}

					// update the params
					double imageAspectRatio = (double)image.Height / image.Width;
					double existingAspectRatio;
					if (cxAtt != null && cyAtt != null && imageAspectRatio != 0)
					{
						// Extents are parsed as Int32 with the invariant culture and written back
						// the same way.
						double currentHeight = Int32.Parse(cyAtt.Value, System.Globalization.CultureInfo.InvariantCulture);
						double currentWidth = Int32.Parse(cxAtt.Value, System.Globalization.CultureInfo.InvariantCulture);
						existingAspectRatio = currentHeight / currentWidth;
						// set the bounding box to fit
						if (imageAspectRatio > existingAspectRatio)
						{	// scale to height
							// The cast truncates, so the recomputed side rounds down to a whole
							// EMU.
							int newWidth = (int)(currentHeight / imageAspectRatio);
							cxAtt.Value = newWidth.ToString(System.Globalization.CultureInfo.InvariantCulture);
						}
						else
						{
							int newHeight = (int)(currentWidth * imageAspectRatio);
							cyAtt.Value = newHeight.ToString(System.Globalization.CultureInfo.InvariantCulture);
						}
					}
				}
			}
		}

		//*****************************************************************************************
		/// <summary>
		/// Fill picture into picture content control of the specified imageId
		/// </summary>
		/// <param name="contentControl"></param>
		/// <param name="imageId"></param>
		/// <param name="uniqueIdString"></param>
		/// <param name="tag"></param>
		//*****************************************************************************************
		private void FillPictureContentControl(XmlNode contentControl, string imageId, string uniqueIdString, string tag)
		{
			// locate the subcontrol
			if (contentControl == null || string.IsNullOrEmpty(imageId))
			{
				return;
			}
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(contentControl.OwnerDocument.NameTable);
			nsmgr.AddNamespace("w", WordprocessingMLNamespace);

			if (!string.IsNullOrEmpty(tag))
			{
				XmlNode tagNode = contentControl.SelectSingleNode("descendant::w:sdtPr/w:tag", nsmgr);
				if (tagNode != null)
				{
					foreach (XmlAttribute att in tagNode.Attributes)
					{
						if (string.Compare(att.Name, "w:val", true) == 0)
						{
							att.Value = tag;
							break;
						}
					}
				}
			}

			// The picture is switched by pointing r:embed on the first a:blip below the control at
			// the new part's id; its other attributes stay as they are.
			nsmgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
			XmlNode blipNode = contentControl.SelectSingleNode("descendant::a:blip", nsmgr);
			if (blipNode != null)
			{
				foreach (XmlAttribute att in blipNode.Attributes)
				{
					if (string.Compare(att.Name, "r:embed", true) == 0)
					{
						att.Value = imageId;
						break;
					}
				}
			}

			// A non-null unique id is recorded for the backend data only once a picture control
			// was found and filled.
			if (uniqueIdString != null)
			{
				AddToUniqueIdList(uniqueIdString);
			}
		}

		//*****************************************************************************************
		/// <summary>
		/// add an image to the document
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		//*****************************************************************************************
		private ImagePart AddImagePartToDocument(Image image)
		{
			if (image == null)
			{
				return null;
			}

			// Every image is encoded as PNG into a new part, whatever its source format.
			ImagePart wordImage = mWordProcessingDoc.MainDocumentPart.AddImagePart(ImagePartType.Png);
			using (Stream ioStream = wordImage.GetStream(FileMode.Open, FileAccess.ReadWrite))
			{
				image.Save(ioStream, ImageFormat.Png);
			}

			return wordImage;
		}

		//*****************************************************************************************
		/// <summary>
		/// Append control to body
		/// </summary>
		/// <param name="body"></param>
		/// <param name="contentControl"></param>
		//*****************************************************************************************
		private void AppendContentControlToBody(XmlNode body, XmlNode contentControl)
		{
			if (body == null || contentControl == null)
			{
				return;
			}

			// Only w:sdt elements are appended, compared case-insensitively by qualified name.
			if (string.Compare(contentControl.Name, "w:sdt", true) == 0)
			{
				body.AppendChild(contentControl);
			}
		}

		//*****************************************************************************************
		/// <summary>
		/// Return the only sub control of the passed tag name
		/// </summary>
		/// <param name="parentControl"></param>
		/// <param name="tagName"></param>
		/// <returns></returns>
		//*****************************************************************************************
		public XmlNode GetSubContentControl(XmlNode parentControl, string tagName)
		{
			if (parentControl == null || string.IsNullOrEmpty(tagName))
			{
				return null;
			}
			// locate the subcontrol
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(parentControl.OwnerDocument.NameTable);
			nsmgr.AddNamespace("w", WordprocessingMLNamespace);
			// Searches all descendant content controls in document order and returns the first
			// whose tag text equals the name, case-sensitively; controls nested inside other
			// subcontrols are found too.
			XmlNodeList nodeList = parentControl.SelectNodes("descendant::w:sdt", nsmgr);
			foreach (XmlNode contentControl in nodeList)
			{
				if (string.Compare(GetContentControlTagText(contentControl, nsmgr), tagName) == 0)
				{
					return contentControl;
				}

			}
			return null;
		}


		#endregion Private Methods

		#region Private Memberr
		/// <summary>
		/// The WordprocessingML main namespace, bound to the w prefix in every namespace manager
		/// here.
		/// </summary>
		const string WordprocessingMLNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

		/// <summary>
		/// Element names for the backend custom XML part built by AssemblingBackendDataXmlDocument;
		/// changing them changes the stored format.
		/// </summary>
		static string mBackendContextXmlRootTag = "InventorPublisherBackendData";
		static string mLinkedPublisherFilesTag = "LinkedPublisherFiles";
		static string mLinkedPublisherFileTag = "LinkedPublisherFile";
		static string mSnapshotsTag = "Snapshots";
		static string mSnapshotTag = "Snapshot";
		static string mUniqueIdNodeTag = "uniqueId";
		static string mPathNodeTag = "Path";
		static string mPublisherFileIdNodeTag = "PublisherFileId";
		static string mTableAnnotationsTag = "TableAnnotations";
		static string mTableAnnotationTag = "TableAnnotation";


		#region Tag data members
		// Regexs for reading certain tags
		Regex mSnapshotImagePattern = new Regex(Statics.SnapshotImagePattern);
		Regex mTransitionImagePattern = new Regex(Statics.TransitionImagePattern);

		// document
		WordprocessingDocument mWordProcessingDoc;

		// Tag lists
		List<TextTag> mTags = new List<TextTag>();

		// templates
		StoryboardTemplate mStoryboardTemplate;
		SnapshotTemplate mSnapshotTemplate;
		TransitionTemplate mTransitionTemplate;

		// Document
		XmlDocument mXmlDoc;
		#endregion Tag data members
		/// <summary>
		/// Snapshot unique ids in first-seen order; a non-empty list is what makes Save write the
		/// backend part.
		/// </summary>
		List<string> mUniqueIdsNeedToPublish;
		/// <summary>
		/// Table annotation ids whose list positions are handed back to callers, so entries are
		/// only appended and never removed or reordered.
		/// </summary>
		List<string> mTableAnnotations;
		#endregion Private Memberr
	}
}
