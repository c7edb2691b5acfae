/*
 * Fills PowerPoint slides from templates by editing each slide part's XML directly. It opens
 * presentations through the Open XML SDK, copies template slides, and replaces marker text found
 * in a:t runs or a:p paragraphs with text, a picture fill or a table. Each edit loads the part's
 * stream into an XmlDocument, changes nodes and saves back with FileMode.Create, so the part's old
 * content is replaced. For tables, a copy of the template slide is made through
 * PowerPointPresentation.CopySlide, the cell holding Statics.SnapshotPartsListCell becomes a
 * header row and row and cell templates, and a further copy is started whenever the rows pass the
 * height read from the template row. Images become PNG image parts referenced by relationship id,
 * and pixel sizes become EMUs through Statics.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Xml;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.PlugIn;
    using DocumentFormat.OpenXml.Packaging;
    
    /// <summary>
    /// This class provides a PresentationUtility
    /// </summary>
    public class PresentationUtility
    {
        /// <summary>
        /// Opens the presentation.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>The presentation.</returns>
        public static PowerPointPresentation OpenPresentation(string filename)
        {
            // Opens the package as editable (true), so part edits saved later are written to the
            // file.
            PresentationDocument presentationDocument = PresentationDocument.Open(filename, true);
            return new PowerPointPresentation(presentationDocument);   
        }
        
        /// <summary>
        /// Opens the presentation.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>The presentation.</returns>
        public static PowerPointPresentation OpenRead(string filename)
        {
            // Same as OpenPresentation but opened with isEditable false.
            PresentationDocument presentationDocument = PresentationDocument.Open(filename, false);
            return new PowerPointPresentation(presentationDocument);
        }
        
        /// <summary>
        /// This method create a new slide part from a template slide part. The new slide
        /// part added to specific presentation.
        /// </summary>
        /// <param name="presentationDocument">The PresentationDocument.</param>
        /// <param name="templateSlidePart">The template slide part.</param>
        /// <returns>The slide part created.</returns>
        public static SlidePart CreateSlidePartFromTemplate(PresentationDocument presentationDocument, SlidePart templateSlidePart)
        {
            // Either argument being null yields null rather than an exception, so callers must
            // check the result.
            if (presentationDocument == null || templateSlidePart == null)
            {
                return null;
            }
           
            SlidePart slidePart = presentationDocument.PresentationPart.AddNewPart<SlidePart>();
            // The slide XML is copied as-is from the template's stream, so every marker in the
            // template is still present in the new part for the Replace methods to find.
            slidePart.FeedData(templateSlidePart.GetStream(FileMode.Open));

            // Relates the new slide to the template's existing layout part rather than a copy, so
            // both slides share one layout.
            slidePart.AddPart(templateSlidePart.SlideLayoutPart);
            
            return slidePart;
        }

        /// <summary>
        /// Replaces the placeholder with given text.
        /// </summary>
        /// <param name="slidePart">The slide part.</param>
        /// <param name="placeholder">The placeholder.</param>
        /// <param name="value">The value.</param>
        public static void ReplacePlaceholderWithText(SlidePart slidePart, string placeholder, string value)
        {
            // A null slide part or an empty marker changes nothing.
            if (slidePart == null || string.IsNullOrEmpty(placeholder))
            {
                return; 
            }

            XmlDocument xmlDoc = new XmlDocument();
            // GetStream() reads the current part content; each save below reopens the part with
            // FileMode.Create, which truncates it before the new XML is written.
            xmlDoc.Load(slidePart.GetStream());

            // GetElementsByTagName matches the qualified name, so only text elements written with
            // the a prefix are found.
            XmlNodeList titleNodeList = xmlDoc.GetElementsByTagName("a:t");

            bool needToFill = true;
            foreach (XmlNode titleNode in titleNodeList)
            {
                // The comparison ignores case and needs the whole run text to equal the marker, so
                // "{Title}" matches "{TITLE}" but not "{Title}:".
                if (string.Compare(titleNode.InnerText, placeholder, true) == 0)
                {
                    titleNode.InnerText = value;
                    // Only the first matching run is replaced and saved; break leaves any later
                    // copy of the marker as it was.
                    xmlDoc.Save(slidePart.GetStream(FileMode.Create, FileAccess.Write));
                    needToFill = false;
                    break; 
                }
            }

            // This is the fallback for a marker split across several runs. The paragraph's
            // InnerText joins them; the value goes into the first run's text and the other runs'
            // text is cleared, so the paragraph keeps its runs and properties.
            if (needToFill)
            {
                // Paragraphs are searched only when no single run matched, and again only the
                // first matching paragraph is changed.
                titleNodeList = xmlDoc.GetElementsByTagName("a:p");
                foreach (XmlNode titleNode in titleNodeList)
                {
                    if (string.Compare(titleNode.InnerText, placeholder, true) == 0)
                    {
                        XmlNodeList runTextNodes = ((XmlElement)titleNode).GetElementsByTagName("a:t");
                        // For example, runs "{Ti" and "tle}" join to "{Title}", so the first run
                        // receives the value and the second is emptied.
                        runTextNodes[0].InnerText = value;
                        // Emptied as elements, so the indented save writes no white space into them.
                        for (int i = 1; i < runTextNodes.Count; i++)
                        {
                            ((XmlElement)runTextNodes[i]).IsEmpty = true;
                        }
                        xmlDoc.Save(slidePart.GetStream(FileMode.Create, FileAccess.Write));
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// fill a table in slide part
        /// </summary>
        /// <param name="slideTemplate">The slide part.</param>
        /// <param name="tagName">The placeholder.</param>
        /// <param name="tableAnnotation">The table annotation.</param>
        /// <param name="presentation">The presentation.</param>
        public static void ReplacePlaceholderWithTable(SlidePart slideTemplate, string tagName, TableAnnotation tableAnnotation, PowerPointPresentation presentation)
        {
            // tagName is not checked here; a null or empty one only makes the title replacement
            // below do nothing.
            if (slideTemplate == null || tableAnnotation == null)
            {
                return; 
            }

            // The column list is taken once and reused for every overflow slide, so each slide
            // gets the same columns in the same order.
            List<CanvasColumn> visibleCanvasColumns = tableAnnotation.SortedVisibleCanvasColumns();
            if (visibleCanvasColumns == null)
            {
                return;
            }

            // Rows go into a copy so the template keeps its markers and can be copied again when
            // the rows overflow.
            SlidePart slidePart = presentation.CopySlide(slideTemplate);
            ReplacePlaceholderWithText(slidePart, tagName, tableAnnotation.DisplayName);

            // Initialize
            XmlNode tableNodeTemplate;
            XmlNode tableRowNodeTemplate;
            XmlNode tableCellNodeTemplate;
            // Set by InitNewSlidePart from the template row's h attribute before that row is
            // resized to the header height; it is the height budget for data rows on each slide.
            int slidePartMaxHeightInEMUs = 0;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(slidePart.GetStream());
            // After this call tableRowNodeTemplate is an empty row, tableCellNodeTemplate is a
            // cell still holding the marker text, and tableNodeTemplate is the live a:tbl inside
            // xmlDoc that rows are appended to.
            InitNewSlidePart(slidePart, tableAnnotation, xmlDoc, out tableNodeTemplate, out tableRowNodeTemplate, out tableCellNodeTemplate, out slidePartMaxHeightInEMUs);

            // The manager uses xmlDoc's name table, which stays the same when the same XmlDocument
            // is reloaded for an overflow slide, so it is built only once.
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsMgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            nsMgr.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");

            int boundsHeightInEMUs = 0;
            List<CanvasRow> canvasRows = tableAnnotation.SortedVisibleCanvasRows(true);
            foreach (CanvasRow canvasRow in canvasRows)
            {
                // The cast truncates a fractional pixel height before conversion.
                int rowHeightInEMUs = ConvertPixelToEMU((int)canvasRow.Height);
                // For example, with a budget of 4572000 EMUs (five inches) and rows of 914400 EMUs
                // each, five rows fit exactly and the sixth starts a new slide.
                if (boundsHeightInEMUs + rowHeightInEMUs > slidePartMaxHeightInEMUs)
                {
                    // The filled slide must be saved before xmlDoc is reloaded with the new copy,
                    // otherwise its rows would be lost.
                    xmlDoc.Save(slidePart.GetStream(FileMode.Create, FileAccess.Write));

                    // Does not fit any more - create a new part too.
                    slidePart = presentation.CopySlide(slideTemplate);
                    ReplacePlaceholderWithText(slidePart, tagName, tableAnnotation.DisplayName);
                    xmlDoc.Load(slidePart.GetStream());
                    // Running again rebuilds the header row on the new slide and points the
                    // templates into the reloaded document.
                    InitNewSlidePart(slidePart, tableAnnotation, xmlDoc, out tableNodeTemplate, out tableRowNodeTemplate, out tableCellNodeTemplate, out slidePartMaxHeightInEMUs);

                    // Reset how much height is used.
                    boundsHeightInEMUs = 0;
                }

                // A deep clone of the empty row template, so each data row starts with no cells.
                XmlNode tableRowNode = tableRowNodeTemplate.CloneNode(true);
                if (tableRowNode == null)
                {
                    return;
                }

                // A row whose template has no h attribute is skipped entirely, and its height is
                // not counted.
                if (UpdateTableRowNode(tableRowNode, rowHeightInEMUs))
                {
                    RemoveTCNodeFromTRNode(tableRowNode);

                    boundsHeightInEMUs += rowHeightInEMUs;
                    
                    foreach (CanvasColumn canvasColumn in visibleCanvasColumns)
                    {
                        // Cells are looked up by ColumnID; a missing or hidden cell still gets a
                        // blank cell so later columns stay aligned.
                        CanvasCell canvasCell = canvasRow.GetCell(canvasColumn.ColumnID);

                        if (canvasCell == null || !canvasCell.Visible)
                        {
                            XmlNode emptyTc = tableCellNodeTemplate.CloneNode(true);
                            SetTextNodeVaule(emptyTc, "");
                            tableRowNode.AppendChild(emptyTc);
                            continue;
                        }

                        object cellValue = canvasCell.Value;

                        // Only string and Bitmap values are drawn; for any other type both casts
                        // give null and the cell stays blank.
                        string displayString = cellValue as String;
                        Bitmap cellBitmap = cellValue as Bitmap;
                        
                        XmlNode xmlNodeTc = tableCellNodeTemplate.CloneNode(true);

                        // Clears the marker text carried over from the cell template, which
                        // matters for picture cells because they set no text.
                        SetTextNodeVaule(xmlNodeTc, "");

                        if (displayString != null)
                        {
                            SetTextNodeVaule(xmlNodeTc, displayString);
                        }
                        else if (cellBitmap != null)
                        {
                            // Each picture cell gets its own PNG image part on the slide now being
                            // filled, which after an overflow is the new copy.
                            ImagePart imagePart = AddImagePartToSlide(slidePart, cellBitmap);
                            string imgId = slidePart.GetIdOfPart(imagePart);

                            string schemaUri =xmlDoc.DocumentElement.GetNamespaceOfPrefix("a");
                            // When the cell has no a:tcPr, one is created in the namespace the
                            // root element binds to the a prefix.
                            XmlNode tcprNode = xmlNodeTc.SelectSingleNode("descendant::a:tcPr", nsMgr);
                            if (tcprNode == null)
                            {
                                tcprNode = xmlDoc.CreateElement("a", "tcPr", schemaUri);
                                xmlNodeTc.AppendChild(tcprNode);
                            }

                            string imgUri = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                            string nodeXml = "<a:blipFill xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" >" +
                                             " <a:blip r:embed = \"{0}\" xmlns:r=\"" + imgUri + "\"/>" +
                                             "<a:stretch><a:fillRect/></a:stretch></a:blipFill>";
                            nodeXml = string.Format(nodeXml, imgId);
                            // Setting InnerXml replaces every existing child of tcPr with a
                            // blipFill whose r:embed is the image's relationship id and whose
                            // stretch fills the cell.
                            tcprNode.InnerXml = nodeXml;
                        }

                        tableRowNode.AppendChild(xmlNodeTc);
                    }

                    // Data rows are added as the last children of the table, after the header row.
                    tableNodeTemplate.AppendChild(tableRowNode);
                }
            }

            // Saves the last slide; earlier slides were saved as they overflowed.
            xmlDoc.Save(slidePart.GetStream(FileMode.Create, FileAccess.Write));
        }
       
        /// <summary>
        /// Replaces the placeholder with image.
        /// </summary>
        /// <param name="slidePart">The slide part.</param>
        /// <param name="placeholder">The placeholder.</param>
        /// <param name="value">The value.</param>
        public static void ReplacePlaceholderWithImage(SlidePart slidePart, string placeholder, Image value)
        {
            if (slidePart == null || string.IsNullOrEmpty(placeholder) || value == null)
            {
                return;
            }

            // The image part is added before the search, so it exists on the slide even when no
            // paragraph matches.
            ImagePart imagePart = AddImagePartToSlide(slidePart, value);
            string imageId = slidePart.GetIdOfPart(imagePart);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(slidePart.GetStream());

            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("a:p");

            // Height over width; an image 400 wide and 200 high gives 0.5.
            double aspectRatio = (double)(value.Height) / value.Width;

            foreach (XmlNode xmlNode in xmlNodeList)
            {
                // Each matching paragraph triggers a fill and a save of the whole document.
                if (string.Compare(xmlNode.InnerText, placeholder, true) == 0)
                {
                    FillShapeWithImage(xmlDoc, xmlNode, imageId, aspectRatio);

                    xmlDoc.Save(slidePart.GetStream(FileMode.Create, FileAccess.Write));
                }
            }

            // Clears the marker text afterwards; that call reloads from the saved stream, so it
            // must run after the saves above to keep the picture changes.
            ReplacePlaceholderWithText(slidePart, placeholder, string.Empty);
        }

        /// <summary>
        /// Add an image part to a slide part.        
        /// </summary>
        /// <param name="slidePart">The slide part.</param>
        /// <param name="image">The image.</param>
        private static ImagePart AddImagePartToSlide(SlidePart slidePart, Image image)
        {
            if (slidePart == null || image == null)
            {
                return null;
            }

            // The part is typed PNG because image.Save below writes PNG whatever format the source
            // image had.
            ImagePart imagePart = slidePart.AddImagePart(ImagePartType.Png);

            // Disposing the stream at the end of the using block completes the write into the
            // part.
            using (Stream stream = imagePart.GetStream(FileMode.Open, FileAccess.ReadWrite))
            {
                image.Save(stream, ImageFormat.Png);
            }

            return imagePart;
        }

        /// <summary>
        /// Fills the shape with image.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlNode">The XML node.</param>
        /// <param name="imageId">The image id.</param>
        /// <param name="aspectRatio">The aspect ratio.</param>
        private static void FillShapeWithImage(XmlDocument xmlDoc, XmlNode xmlNode, string imageId, double aspectRatio)
        {
            if (xmlDoc == null || xmlNode == null || string.IsNullOrEmpty(imageId))
            {
                return;
            }

            XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsMgr.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");
            nsMgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            
            // Every p:sp in the slide is searched, not only the shape holding xmlNode, so any
            // shape with a paragraph of the same text, ignoring case, is changed.
            XmlNodeList shapeNodeList = xmlDoc.SelectNodes("descendant::p:sp", nsMgr);
            foreach (XmlNode shapeNode in shapeNodeList)
            {
                XmlNodeList xmlNodeList = shapeNode.SelectNodes("descendant::a:p", nsMgr);
                foreach (XmlNode xmlNodeP in xmlNodeList)
                {
                    if (string.Compare(xmlNodeP.InnerText, xmlNode.InnerText, true) == 0)
                    {
                        // Only the first a:blip in the shape is repointed, so the shape needs an
                        // existing picture fill for the new image to show; without one only its
                        // size changes.
                        var xmlNodeBlip = shapeNode.SelectSingleNode("descendant::a:blip", nsMgr);
                        if (xmlNodeBlip != null)
                        {
                            foreach (XmlAttribute attribute in xmlNodeBlip.Attributes)
                            {
                                // Matched by prefixed name, so this relies on the relationships
                                // namespace being bound to r.
                                if (attribute.Name == "r:embed")
                                {
                                    attribute.Value = imageId;
                                    break;
                                }
                            }
                        }

                        // a:ext holds the frame size as cx and cy in EMUs; a:off is left alone, so
                        // the frame keeps its top-left corner while shrinking.
                        XmlNode xmlNodeExt = shapeNode.SelectSingleNode("descendant::a:xfrm/a:ext", nsMgr);
                        if (xmlNodeExt != null)
                        {
                            XmlAttribute attributeCx = null;
                            XmlAttribute attributeCy = null;

                            foreach (XmlAttribute attribute in xmlNodeExt.Attributes)
                            {
                                if (string.Compare(attribute.Name, "cx", true) == 0)
                                {
                                    attributeCx = attribute;
                                }

                                if (string.Compare(attribute.Name, "cy", true) == 0)
                                {
                                    attributeCy = attribute;
                                }
                            }

                            // A zero ratio, or a frame missing either size, leaves the size
                            // unchanged.
                            if (attributeCx != null && attributeCy != null && aspectRatio != 0)
                            {
                                // Magic to get a proper sized image.
                                double frameHeight = int.Parse(attributeCy.Value, System.Globalization.CultureInfo.InvariantCulture);
                                double frameWidth = int.Parse(attributeCx.Value, System.Globalization.CultureInfo.InvariantCulture);

                                // With a frame of cx 4000000 and cy 2000000 (ratio 0.5), a square
                                // image (1.0) sets cx to 2000000; an image with ratio 0.25 sets cy
                                // to 4000000 * 0.25 = 1000000. Only the dimension that must shrink
                                // is written.
                                if (aspectRatio > frameHeight / frameWidth)
                                {
                                    int imageWidth = (int)(frameHeight / aspectRatio);
                                    attributeCx.Value = imageWidth.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    int imageHeight = (int)(frameWidth * aspectRatio);
                                    attributeCy.Value = imageHeight.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets the value of xml node text node.
        /// </summary>
        /// <param name="xmlNode">The xml node.</param>
        /// <param name="innerText">The inner text.</param>
        private static void SetTextNodeVaule(XmlNode xmlNode, string innerText)
        {
            if (xmlNode == null)
            {
                return;
            }
            
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlNode.OwnerDocument.NameTable);
            nsMgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            // Only the first a:t reached through txBody, a:p and a:r is set; other runs and
            // paragraphs keep their text, and a cell with no a:r under its paragraph is left
            // unchanged.
            XmlNode textNode = xmlNode.SelectSingleNode("descendant::a:txBody/a:p/a:r/a:t", nsMgr);

            if (textNode != null)
            {
                textNode.InnerText = innerText;
            }
        }
        
        /// <summary>
        /// Updates the table grid node with new bounds
        /// </summary>
        /// <param name="tableNode">The table node.</param>
        /// <param name="nsMgr">The namespace manager.</param>
        /// <param name="canvasColumnList">The canvas column list.</param>
        /// <returns>Whether it was successful.</returns>
        private static bool UpdateTableGridNode(XmlNode tableNode, XmlNamespaceManager nsMgr, List<CanvasColumn> canvasColumnList)
        {
            // An empty column list returns false, which makes InitNewSlidePart stop before it
            // sizes and fills the header row.
            if (tableNode == null || nsMgr == null || canvasColumnList == null || canvasColumnList.Count == 0)
            {
                return false;
            }
            
            // Update table cell bounds
            XmlNode tableGridNode = tableNode.SelectSingleNode("//a:tblGrid", nsMgr);
            if (tableGridNode == null)
            {
                return false;
            }

            // Both lookups use //, which searches from the document root, so the first tblGrid and
            // the first gridCol in the whole slide are used whichever tableNode is passed.
            XmlNode gridColNode = tableGridNode.SelectSingleNode("//a:gridCol", nsMgr);
            if (gridColNode == null)
            {
                return false;
            }

            // The first attribute of the pattern column is taken as its width below.
            if (gridColNode.Attributes.Count < 1)
            {
                return false;
            }

            // The first gridCol serves as the pattern. All gridCols are removed and replaced by one
            // clone per visible column, in column order.
            XmlNode oldColNode;
            // Only direct gridCol children are removed; gridColNode stays usable as a detached
            // source for the clones.
            while ((oldColNode = tableGridNode.SelectSingleNode("a:gridCol", nsMgr)) != null)
            {
                tableGridNode.RemoveChild(oldColNode);
            }
            
            foreach (CanvasColumn canvasColumn in canvasColumnList)
            {
                XmlNode clonedColNode = gridColNode.CloneNode(true);
                if (clonedColNode == null)
                {
                    return false;
                }

                tableGridNode.AppendChild(clonedColNode);
                // For example, two visible columns of 100 and 50 pixels give two gridCols whose
                // first attribute holds those widths in EMUs.
                clonedColNode.Attributes.Item(0).Value = ConvertPixelToEMU((int)canvasColumn.Width).ToString();
            }
            
            return true;
        }
        
        /// <summary>
        /// Updates the table row node with new bounds.
        /// </summary>
        /// <param name="tablerowNode">The tablerow xml node.</param>
        /// <param name="heightInEMUs">The height in EMUs.</param>
        /// <returns>Whether it was successful.</returns>
        /// <remarks>1 inch is equivalent to 914400 EMUs.</remarks>
        private static bool UpdateTableRowNode(XmlNode tablerowNode, int heightInEMUs)
        {
            if (tablerowNode == null)
            {
                return false;
            }

            if (tablerowNode.Attributes.Count < 1)
            {
                return false;
            }

            // h is the row height in EMUs.
            XmlAttribute attributeH = tablerowNode.Attributes["h"];
            if (attributeH == null)
            {
                return false;
            }

            attributeH.Value = heightInEMUs.ToString();

            return true; 
        }

        /// <summary>
        /// Updates the child node text.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="oldText">The old text.</param>
        /// <param name="newText">The new text.</param>
        /// <returns>Whether it was successful.</returns>
        private static bool UpdateChildNodeText(XmlNode parentNode, string oldText, string newText)
        {
            if (parentNode == null || string.IsNullOrEmpty(oldText))
            {
                return false;
            }

            if (!parentNode.HasChildNodes)
            {
                return false;
            }

            XmlNamespaceManager nsMgr = new XmlNamespaceManager(parentNode.OwnerDocument.NameTable);
            nsMgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            bool updated = false;
            // Only direct children are checked; the first whose whole text matches, ignoring case,
            // gets newText in its first run. The method returns true even if that child has no run
            // to write into.
            foreach (XmlNode xmlNode in parentNode.ChildNodes)
            {
                if (string.Compare(xmlNode.InnerText, oldText, true) == 0)
                {
                    SetTextNodeVaule(xmlNode, newText);
                    updated = true;
                    break;
                }
            }

            return updated;
        }
        
        /// <summary>
        /// Initialize the new PowerPoint slide part which has table data
        /// </summary>
        /// <param name="slidePart">The slide part </param>
        /// <param name="tableAnnotation">The table annotation</param>
        /// <param name="xmlDoc">The xml document</param>
        /// <param name="tblNodeTemplate">The template of Table XmlNode </param>
        /// <param name="trXmlNodeTemplate">The template of TableRow XmlNode </param>
        /// <param name="tcXmlNodeTemplate">>The template of TableCell XmlNode </param>
        /// <param name="boundsHeightInEMUs">The height in EMUs.</param>        
        private static void InitNewSlidePart(SlidePart slidePart, TableAnnotation tableAnnotation, XmlDocument xmlDoc, out XmlNode tblNodeTemplate, out XmlNode trXmlNodeTemplate, out XmlNode tcXmlNodeTemplate, out int boundsHeightInEMUs)
        {
            // Outputs are reset first, so any early return leaves null templates and a zero height
            // for the caller.
            tblNodeTemplate = null;
            trXmlNodeTemplate = null;
            tcXmlNodeTemplate = null;
            boundsHeightInEMUs = 0;

            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("a:t");
            XmlNode textNodeListCellTemplate = null;

            foreach (XmlNode xmlNode in xmlNodeList)
            {
                // The cell marker must be the whole text of one run, compared ignoring case; only
                // the first match is used.
                if (string.Compare(xmlNode.InnerText, Statics.SnapshotPartsListCell, true) == 0)
                {
                    textNodeListCellTemplate = xmlNode;
                    break;
                }
            }

            if (textNodeListCellTemplate == null)
            {
                return;
            }
            
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsMgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            // Climbing four parents goes from a:t through a:r, a:p and a:txBody to a:tc, so the
            // marker must sit in exactly that structure inside a table cell.
            XmlNode xmlNodeTcTemplate = textNodeListCellTemplate.ParentNode.ParentNode.ParentNode.ParentNode; 
            if (xmlNodeTcTemplate == null)
            {
                return;
            }

            // The cell template is cloned while it still holds the marker text and the cell's
            // formatting.
            tcXmlNodeTemplate = xmlNodeTcTemplate.CloneNode(true); 

            // The row is captured before its cells are removed below, because a removed cell's
            // ParentNode is null.
            XmlNode xmlNodeTrTemplate = xmlNodeTcTemplate.ParentNode;
            if (xmlNodeTrTemplate == null)
            {
                return;
            }

            RemoveTCNodeFromTRNode(xmlNodeTrTemplate);

            // Cloned after the cells are removed, so the data row template is an empty row that
            // still has the template's h value.
            trXmlNodeTemplate = xmlNodeTrTemplate.CloneNode(true); 

            if (xmlNodeTrTemplate.Attributes.Count > 0)
            {
                XmlAttribute attributeH = xmlNodeTrTemplate.Attributes["h"];
                if (attributeH != null)
                {
                    // The budget is read here, before UpdateTableRowNode overwrites h with the
                    // header height.
                    boundsHeightInEMUs = int.Parse(attributeH.Value);
                }
            } 

            XmlNode tableNode = xmlNodeTrTemplate.ParentNode;
            if (tableNode == null)
            {
                return;
            }

            // This is the live table node in xmlDoc, so rows appended to it end up in the saved
            // slide.
            tblNodeTemplate = tableNode;

            List <CanvasColumn> visibleCanvasColumns = tableAnnotation.SortedVisibleCanvasColumns();
            if (visibleCanvasColumns == null)
            {
                return;
            }

            if (!UpdateTableGridNode(tableNode, nsMgr, visibleCanvasColumns))
            {
                return;
            }

            // The live template row becomes the header row, sized to the annotation's header
            // height.
            if (!UpdateTableRowNode(xmlNodeTrTemplate, ConvertPixelToEMU((int)tableAnnotation.HeaderHeight)))
            {
                return; 
            }

            XmlNode xmlNodeClong; 

            // Update table cell with Text 
            foreach (CanvasColumn canvasColumn in visibleCanvasColumns)
            {
                // The removed cell can still be cloned; each header cell gets the column's display
                // name, in sorted column order.
                xmlNodeClong = xmlNodeTcTemplate.CloneNode(true);
                SetTextNodeVaule(xmlNodeClong, canvasColumn.DisplayName);
                xmlNodeTrTemplate.AppendChild(xmlNodeClong);
            }
        }

        /// <summary>
        /// Removes every child named tc, under any prefix, and keeps the row's other children.
        /// Cells are collected first and removed afterwards, because removing them while walking
        /// ChildNodes would change the list being walked.
        /// </summary>
        private static void RemoveTCNodeFromTRNode(XmlNode trNode)
        {
            if (trNode == null)
            {
                return; 
            }

            List<XmlNode> removeNodeList = new List<XmlNode>();
            foreach (XmlNode xmlNode in trNode.ChildNodes)
            {
                if (xmlNode.LocalName == "tc")
                {
                    removeNodeList.Add(xmlNode);
                }
            }

            foreach (XmlNode xmlNode in removeNodeList)
            {
                trNode.RemoveChild(xmlNode);
            }
        }
        
        /// <summary>
        /// Convert pixel to EMU
        /// </summary>
        /// <param name="pixel">The pixel value</param>
        /// <returns>The converted value</returns>
        private static int ConvertPixelToEMU(int pixel)
        {
            // Multiplying before dividing keeps integer precision, and the result is truncated;
            // for instance, with 914400 EMUs per inch and 96 pixels per inch, 10 pixels give
            // 9144000 / 96 = 95250. Results are correct only while pixel times EMUsPerInch fits in
            // an int.
            return pixel * Statics.EMUsPerInch / Statics.PPI;
        }
    }
}
