/*
 * Wraps an open PresentationDocument that serves as a publish template. ReadTemplateSlides sorts
 * its slides into snapshot, storyboard, transition and table templates by the text of their
 * shapes, and keeps at most one of each kind. Callers then clone templates with CopySlide, which
 * records every clone, and fill the clones' placeholders through UpdateText, UpdateImage and
 * UpdateTable, each of which hands off to PresentationUtility. Save must run after all copying: it
 * adds a slide id entry for each recorded clone to the presentation part's XML, removes the
 * template slides' entries and parts, and writes the XML back. Close disposes the document, and
 * GetBitmap scales the package thumbnail, if there is one.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Utility;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using A = DocumentFormat.OpenXml.Drawing;
using D = DocumentFormat.OpenXml.Drawing.Diagrams;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Objects
{
    public class PowerPointPresentation
    {
        /// <summary>
        /// Document relationship type
        /// </summary>
        private const string mDocumentRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";

        /// <summary>
        /// Slide relationship type.
        /// </summary>
        private const string mSlideRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/slide";

        /// <summary>
        /// Presentationml namespace.
        /// </summary>
        private const string mPresentationmlNamespace = "http://schemas.openxmlformats.org/presentationml/2006/main";

        /// <summary>
        /// Drawingml namespace.
        /// </summary>
        private const string mDrawingmlNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";

        //>_______________________________________________________________________
        /// <summary>
        /// The PowerPoint presentation document.
        /// </summary>
        private PresentationDocument mPresentationDocument;

        /// <summary>
        /// The template slide part.
        /// </summary>
        private SlidePart mStoryboardTemplateSlidePart;

        /// <summary>
        /// The snapshot slide template.
        /// </summary>
        private SnapshotSlideTemplate mSnapshotSlideTemplate;

        /// <summary>
        /// The transition slide template.
        /// </summary>
        private TransitionSlideTemplate mTransitionSlideTemplate;

        /// <summary>
        /// The template slide for the snapshot parts list is optional so it is in the set for 
        /// transition but not the snapshot template class.  This template scales correctly so
        /// we will not deal with image size/position.  The .NET PowerPoint API does not normalize
        /// a ShapeTree collection as written so I could not use it for this.
        /// </summary>
        private SlidePart mTableSlideTemplate;

        /// <summary>
        /// Keeps track of slides that must be added when all all done manipulating the slide parts.
        /// </summary>
        private List<SlidePart> mAddedSlideParts;

        /// <summary>
        /// The document stays open for the life of this object and is disposed only by Close. The
        /// list of clones starts empty and grows only through CopySlide.
        /// </summary>
        public PowerPointPresentation(PresentationDocument presentationDoc)
        {
            mPresentationDocument = presentationDoc;
            mAddedSlideParts = new List<SlidePart>();
        } // End of Constructor

        //>_______________________________________________________________________
        public SnapshotSlideTemplate SnapshotSlideTemplate
        {
            get { return mSnapshotSlideTemplate; }
        } // End of Property SnapshotSlideTemplate

        //>_______________________________________________________________________
        public TransitionSlideTemplate TransitionSlideTemplate
        {
            get { return mTransitionSlideTemplate; }
        } // End of Property TransitionSlideTemplate

        //>_______________________________________________________________________
        public SlidePart StoryboardTemplateSlide
        {
            get { return mStoryboardTemplateSlidePart; }
        } // End of Property StoryboardTemplateSlidePart

        //>_______________________________________________________________________
        public SlidePart TableSlideTemplate
        {
            get { return mTableSlideTemplate; }
        } // End of Property TableSlide

        //>_______________________________________________________________________
        public void Save()
        {
            // The new ids continue from the highest existing slide id. For example, if the
            // existing ids are 256 and 257, the loop leaves 257, the increment gives 258, and two
            // clones get 258 and 259. With no parseable ids the first clone gets 2.
            uint maxSlideId = 1;

            // Discover the slides in the presentation.
            XmlDocument xDoc = new XmlDocument();
            // The presentation part's XML is edited here as a plain XmlDocument and is only
            // written back to the part at the end of this method.
            xDoc.Load(mPresentationDocument.PresentationPart.GetStream());

            XmlNamespaceManager nsManager = new XmlNamespaceManager(xDoc.NameTable);
            // The prefix "p" is bound to whatever namespace the root element uses, so the sldIdLst
            // query below follows the document's own namespace.
            nsManager.AddNamespace("p", xDoc.DocumentElement.NamespaceURI);

            // GetElementsByTagName matches the qualified name, so only entries written with the
            // "p:" prefix are found.
            XmlNodeList slideList = xDoc.GetElementsByTagName("p:sldId");
            // New entries are appended to this list. If the presentation has no sldIdLst element
            // this is null, and appending the first clone throws.
            XmlNode slidesNode = xDoc.SelectSingleNode("descendant::p:sldIdLst", nsManager);

            // You can't add an element that already exists.
            foreach (XmlNode slideNode in slideList)
            {
                if (slideNode.Attributes != null)
                {
                    foreach (XmlAttribute slideAttribute in slideNode.Attributes)
                    {
                        if (slideAttribute.Name == "id")
                        {
                            uint slideIdValue = 0;
                            // An id that doesn't parse as a uint is skipped and does not affect
                            // the next id.
                            if (uint.TryParse(slideAttribute.Value, out slideIdValue))
                            {
                                if (slideIdValue > maxSlideId)
                                    maxSlideId = slideIdValue;
                            } // End of if (uint.TryParse(slideAttribute.Value, out slideIdValue))
                        } // End of if (slideAttribute.Name == "id")
                    } // End of foreach
                } // End of if
            } // End of foreach

            // Next slide id.
            maxSlideId++;

            // Write out all the newly created slides.
            foreach (SlidePart slidePart in mAddedSlideParts)
            {
                // Entries are appended after the existing ones, so clones appear after the
                // original slides, in the order CopySlide was called.
                XmlElement id = xDoc.CreateElement("p:sldId", xDoc.DocumentElement.NamespaceURI);

                XmlAttribute idAttribute = xDoc.CreateAttribute("id");
                idAttribute.Value = maxSlideId.ToString();

                // The r:id attribute ties the entry to the clone through the relationship id the
                // presentation part holds for that slide part.
                XmlAttribute idAttribute2 = xDoc.CreateAttribute("r:id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                idAttribute2.Value = mPresentationDocument.PresentationPart.GetIdOfPart(slidePart);

                id.Attributes.Append(idAttribute);
                id.Attributes.Append(idAttribute2);
                slidesNode.AppendChild(id);

                maxSlideId++;
            } // End of foreach

            // Now delete all the template slides.  Cannot trust trying to do a removeAt on the output collection.
            {
                // Only templates that ReadTemplateSlides actually found are collected here. The
                // ones left null are skipped.
                List<SlidePart> templatesToBeDeleted = new List<SlidePart>();

                if (mSnapshotSlideTemplate != null)
                    templatesToBeDeleted.Add(mSnapshotSlideTemplate.TemplateSlidePart);

                if (mStoryboardTemplateSlidePart != null)
                    templatesToBeDeleted.Add(mStoryboardTemplateSlidePart);

                if (mTransitionSlideTemplate != null)
                    templatesToBeDeleted.Add(mTransitionSlideTemplate.TemplateSlidePart);

                if (mTableSlideTemplate != null)
                    templatesToBeDeleted.Add(mTableSlideTemplate);

                foreach (SlidePart slidePart in templatesToBeDeleted)
                {
                    // The relationship id has to be read before DeletePart below, because deleting
                    // the part removes that relationship.
                    string templateId = mPresentationDocument.PresentationPart.GetIdOfPart(slidePart);

                    // The document has changed, so query the slide list again.
                    nsManager.AddNamespace("p", xDoc.DocumentElement.NamespaceURI);

                    // Removing a child changes the XML, so the list and its parent are looked up
                    // again for each template.
                    slideList = xDoc.GetElementsByTagName("p:sldId");
                    slidesNode = xDoc.SelectSingleNode("descendant::p:sldIdLst", nsManager);

                    XmlNode templateToDelete = null;
                    foreach (XmlNode slideNode in slideList)
                    {
                        if (slideNode.Attributes != null && slideNode.Attributes.Count > 0)
                        {
                            foreach (XmlAttribute slideAttribute in slideNode.Attributes)
                            {
                                // The attribute name and value are compared ignoring case. If
                                // several entries refer to the same template, the last match is
                                // the one removed.
                                if (String.Compare(slideAttribute.Name, "r:id", true) == 0 && String.Compare(slideAttribute.Value, templateId, true) == 0)
                                {
                                    templateToDelete = slideNode;
                                }
                            } // End of foreach

                        } // End of if
                    } // End of foreach

                    // A template whose entry can't be found keeps its slide part as well, so the
                    // list and the parts stay consistent. The XML is then saved with
                    // FileMode.Create, which replaces the part's old content.
                    if (templateToDelete != null)
                    {
                        slidesNode.RemoveChild(templateToDelete);
                        mPresentationDocument.PresentationPart.DeletePart(slidePart);
                    }

                } // End of foreach

                // Make it so!
                xDoc.Save(mPresentationDocument.PresentationPart.GetStream(FileMode.Create, System.IO.FileAccess.Write));
            }
        } // End of Function Save

        //>_______________________________________________________________________
        public void Close()
        {
            // After this the document can't be used, so Save must come before it.
            mPresentationDocument.Dispose();
        } // End of Function Close

        //>_______________________________________________________________________
        public System.Drawing.Bitmap GetBitmap(Size size)
        {
            // If the package has no thumbnail part, no bitmap is made and null is returned.
            ThumbnailPart thumbnailPart = mPresentationDocument.ThumbnailPart;
            if (thumbnailPart != null)
            {
                Stream inputStream = thumbnailPart.GetStream();
                System.Drawing.Image sourceImage = System.Drawing.Image.FromStream(inputStream);
                // The result always has the requested size, and the thumbnail is stretched to it
                // whatever its own aspect ratio.
                Bitmap newImage = new Bitmap(size.Width, size.Height);

                Graphics graphic = Graphics.FromImage(newImage);

                // Settings
                graphic.CompositingQuality = CompositingQuality.HighQuality;
                graphic.SmoothingMode = SmoothingMode.AntiAlias;
                graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;

                // Draws the image
                Rectangle imageRectangle = new Rectangle(2, 2, newImage.Width - 2, newImage.Height - 2);
                graphic.DrawImage(sourceImage, imageRectangle);

                // Clean up
                sourceImage.Dispose();
                inputStream.Dispose();
                graphic.Dispose();

                return newImage;
            }

            return null;
        } // End of Function GetBitmap

        //>_______________________________________________________________________
        public bool ReadTemplateSlides(CultureInfo currentLanguage)
        {
            // Outcomes are cleared first so that only the errors reported while reading these
            // templates' tags can fail the result below.
            OutcomeManager.Instance.ClearOutcomes();

            bool returnCode = true;

            // Only these three templates are reset here before the scan.
            mSnapshotSlideTemplate = null;
            mStoryboardTemplateSlidePart = null;
            mTransitionSlideTemplate = null;

            // Find the one with the "Snapshot" string in it.
            foreach (SlidePart slidePart in mPresentationDocument.PresentationPart.SlideParts)
            {
                // The order of checks matters: a slide that matches the snapshot test never
                // reaches the later tests, so a snapshot slide may show the storyboard's text too.
                if (ValidSnapshotSlideTemplate(slidePart))
                {
                    // A second slide of the same kind fails the read and stops the scan. Slides
                    // after it are not classified at all.
                    if (mSnapshotSlideTemplate == null)
                        mSnapshotSlideTemplate = new SnapshotSlideTemplate(slidePart);
                    else {
                        returnCode = false;
                        break;
                    }

                    continue;
                }

                if (ValidStoryboardSlideTemplate(slidePart))
                {
                    if (mStoryboardTemplateSlidePart == null)
                        mStoryboardTemplateSlidePart = slidePart;
                    else {
                        returnCode = false;
                        break;
                    }

                    continue;
                }

                if (ValidTransitionSlideTemplate(slidePart))
                {
                    if (mTransitionSlideTemplate == null)
                    {
                        mTransitionSlideTemplate = new TransitionSlideTemplate(slidePart);
                        // The transition template reads its tag options here with the caller's
                        // culture, while the snapshot template reads its own options in its
                        // constructor.
                        mTransitionSlideTemplate.ReadImageTagOptions(currentLanguage);
                    }
                    else
                    {
                        returnCode = false;
                        break;
                    }

                    continue;
                }

                if (ValidTableSlideTemplate(slidePart))
                {
                    if (mTableSlideTemplate == null)
                        mTableSlideTemplate = slidePart;
                    else {
                        returnCode = false;
                        break;
                    }
                    continue;
                }
            } // End of foreach

            // The snapshot template is the only required one. Missing storyboard, transition or
            // table templates do not fail the read.
            if (mSnapshotSlideTemplate == null)
                returnCode = false;

            // An invalid image tag reported as an outcome, for example by SnapshotSlideTemplate,
            // fails the read even when every template was found.
            if (OutcomeManager.Instance.HasErrorOutcomes())
                returnCode = false;

            return returnCode;
        } // End of ReadTemplateslides

        //>_______________________________________________________________________
        public SlidePart CopySlide(SlidePart templateSlide)
        {
            if (templateSlide == null)
                return null;

            // The clone is recorded so that Save gives it a slide id. A null template returns null
            // and records nothing.
            SlidePart clonedSlide = PresentationUtility.CreateSlidePartFromTemplate(mPresentationDocument, templateSlide);
            mAddedSlideParts.Add(clonedSlide);
            return clonedSlide;
        } // End of Function CopySlide

        //>_______________________________________________________________________
        public void UpdateText(SlidePart slide, string tagName, string text)
        {
            // A null slide or an empty tag name makes this a no-op, while null text is passed on
            // unchanged.
            if (slide == null || string.IsNullOrEmpty(tagName) == true)
                return;

            PresentationUtility.ReplacePlaceholderWithText(slide, tagName, text);
        } // End of Function UpdateText

        //>_______________________________________________________________________
        public void UpdateImage(SlidePart slide, ImageTag imageTag, System.Drawing.Image image)
        {
            // Only the tag's text is used to find the placeholder. Its width, height and DPI are
            // not passed on.
            if (slide == null || imageTag == null || image == null )
                return;

            PresentationUtility.ReplacePlaceholderWithImage(slide, imageTag.Text, image);
        } // End of Function UpdateImage

        //>_______________________________________________________________________
        public void UpdateTable(SlidePart slideTemplate, string tagName, TableAnnotation tableannotation)
        {
            if (slideTemplate == null || string.IsNullOrEmpty(tagName) == true || tableannotation == null)
                return;

            // This presentation object is passed along with the slide, the tag name and the table
            // annotation.
            PresentationUtility.ReplacePlaceholderWithTable(slideTemplate, tagName, tableannotation, this);
        } // End of Function UpdateTable

        //>_______________________________________________________________________
        private bool ValidSnapshotSlideTemplate(SlidePart slidePart)
        {
            // A slide is a snapshot template if any shape's trimmed text equals SnapshotName or
            // SnapshotDescription exactly, or matches SnapshotImagePattern. Compare is
            // case-sensitive.
            if (slidePart == null)
                return false;

            Regex regex = new Regex(Statics.SnapshotImagePattern);

            XmlDocument xDoc = new XmlDocument();
            // Every check reloads the slide's XML from its part, and nothing is cached between the
            // four tests.
            xDoc.Load(slidePart.GetStream());

            // InnerText joins all the text runs in a shape, so a tag split across runs is still
            // tested as a single string.
            XmlNodeList list = xDoc.GetElementsByTagName("p:sp");
            foreach (XmlNode node in list)
            {
                string innerText = node.InnerText.Trim();
                if (System.String.Compare(innerText, Statics.SnapshotName) == 0 ||
                    System.String.Compare(innerText, Statics.SnapshotDescription) == 0 ||
                    regex.IsMatch(innerText) == true)
                {
                    return true;
                }
            } // End of foreach
            return false;
        } // End of Function ValidSnapshotSlideTemplate

        //>_______________________________________________________________________
        private bool ValidTableSlideTemplate(SlidePart slidePart)
        {
            if (slidePart == null)
                return false;

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(slidePart.GetStream());

            XmlNodeList list = xDoc.GetElementsByTagName("p:sp");
            foreach (XmlNode node in list)
            {
                string innerText = node.InnerText.Trim();
                // The table test needs a shape whose whole trimmed text equals SnapshotPartsList,
                // compared case-sensitively.
                if (System.String.Compare(innerText, Statics.SnapshotPartsList) == 0)
                {
                    return true;
                }
            } // End of foreach
            return false;
        } // End of Function ValidTableSlideTemplate

        //>_______________________________________________________________________
        private bool ValidStoryboardSlideTemplate(SlidePart slidePart)
        {
            if (slidePart == null)
                return false;

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(slidePart.GetStream());

            XmlNodeList list = xDoc.GetElementsByTagName("p:sp");
            foreach (XmlNode node in list)
            {
                string innerText = node.InnerText.Trim();
                if (System.String.Compare(innerText, Statics.StoryboardName) == 0 || System.String.Compare(innerText, Statics.StoryboardDescription) == 0)
                {
                    return true;
                }
            } // End of foreach
            return false;
        } // End of Function ValidStoryboardSlideTemplate

        //>_______________________________________________________________________
        private bool ValidTransitionSlideTemplate(SlidePart slidePart)
        {
            // The transition test matches a shape whose trimmed text equals TransitionDescription
            // or matches TransitionImagePattern.
            Regex regex = new Regex(Statics.TransitionImagePattern);

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(slidePart.GetStream());

            XmlNodeList list = xDoc.GetElementsByTagName("p:sp");
            foreach (XmlNode node in list)
            {
                string innerText = node.InnerText.Trim();
                if (System.String.Compare(innerText, Statics.TransitionDescription) == 0 ||
                    regex.IsMatch(innerText) == true)
                {
                    return true;
                }
            } // End of foreach
            return false;
        } // End of Function ValidTransitionSlideTemplate
    }
}
