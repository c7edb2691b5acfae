/*
 * Reads the image placeholder options from a snapshot template slide. The constructor keeps the
 * slide part and scans every shape at once. A shape whose trimmed text starts with
 * SnapshotImageTagPrefix and matches SnapshotImagePattern becomes the ImageTag. It is sized from
 * the active illustration sheet's publish area, or from the pattern's width and height with
 * Statics.PPI. A prefixed tag that fails the pattern, or asks for the publish area without an
 * IllustrationSheet, is reported through OutcomeManager and not thrown. The last valid tag wins,
 * and with none ImageTag stays null.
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
using System.Text.RegularExpressions;
using System.Xml;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Objects
{
    public class SnapshotSlideTemplate
    {
        private SlidePart mTemplateSlidePart;

        private ImageTag mImageTag;

        //>_______________________________________________________________________
        public SnapshotSlideTemplate(SlidePart templateSlidePart)
        {
            mTemplateSlidePart = templateSlidePart;
            // Reading here means any TemplateTagInvalidOutcome is already recorded when
            // ReadTemplateSlides checks for error outcomes.
            ReadImageTagOptions();
        } // End of Constructor

        //>_______________________________________________________________________
        public SlidePart TemplateSlidePart
        {
            get { return mTemplateSlidePart; }
        } // End of Property TemplateSlidePart

        //>_______________________________________________________________________
        public ImageTag ImageTag
        {
            // Null when the slide has no valid image tag.
            get { return mImageTag; }
        } // End of Property ImageTag

        //>_______________________________________________________________________
        private void ReadImageTagOptions()
        {
            Regex regex = new Regex(Statics.SnapshotImagePattern);

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(mTemplateSlidePart.GetStream());
            
            XmlNodeList list = xDoc.GetElementsByTagName("p:sp");
            foreach (XmlNode node in list)
            {
                string innerText = node.InnerText.Trim();
                if (innerText.StartsWith(Statics.SnapshotImageTagPrefix) == true)
                {
                    // It's an image tag.
                    if (regex.IsMatch(innerText) == true)
                    {
                        Match m = regex.Match(innerText);

                        bool usePublishArea = false;

                        // Figure out if we have the default publish area pattern
                        Regex regex2 = new Regex(Statics.PublishAreaPattern);
                        // Every group, including group 0 (the whole match), is tested against
                        // PublishAreaPattern. A match in any of them selects publish-area sizing.
                        for (int i = 0; i < m.Groups.Count; i++)
                        {
                            var group = m.Groups[i];
                            if (regex2.IsMatch(group.Value) == true)
                            {
                                // Use the publish area throughout the annotations.
                                usePublishArea = true;
                            }
                        } // End of for

                        if (usePublishArea == true)
                        {
                            // Depends on an active document whose active sheet is an
                            // IllustrationSheet; any other sheet type is reported as an
                            // invalid tag.
                            IllustrationSheet illustrationSheet = Application.ApplicationInstance.ActiveDocument.ActiveSheet as IllustrationSheet;
                            if (illustrationSheet == null)
                            {
                                OutcomeManager.Instance.AddOutcome(new TemplateTagInvalidOutcome(innerText));
                            }
                            else
                            {
                                PublishArea publishArea = illustrationSheet.PublishArea;
                                // Size and PPI both come from the sheet's publish area, so the
                                // tag's own numbers are ignored.
                                mImageTag = new ImageTag(innerText, publishArea.Size.Width, publishArea.Size.Height, publishArea.PPI, true);
                            }
                        }
                        else
                        {
                            // A named group that captured nothing gives an empty Value, and
                            // TryParse then leaves 0. For example, a tag without a height yields
                            // height 0.
                            string width = m.Groups["width"].Value;
                            int width_int = 0;
                            int.TryParse(width, out width_int);

                            string height = m.Groups["height"].Value;
                            int height_int = 0;
                            int.TryParse(height, out height_int);

                            // Not explicitly set but we need what we need.
                            mImageTag = new ImageTag(innerText, width_int, height_int, Statics.PPI, false);
                        }
                    }
                    else
                    {
                        // Uh, this is wrong.  Let the user know they are doing it wrong.
                        TemplateTagInvalidOutcome outcome = new TemplateTagInvalidOutcome(innerText);
                        // The scan goes on after reporting, so later shapes can still supply a
                        // valid tag.
                        OutcomeManager.Instance.AddOutcome(outcome);
                    }
                }
            } // End of foreach
        } // End of Function ReadImageTagOptions
    }
}
