using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Core.Localization;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.PlugIn;

using DocumentFormat.OpenXml.Packaging;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Objects
{
    #region - - - TransitionSlideTemplate - - -

    /// <summary>
    /// Wraps one template slide and collects the valid transition image placeholders found on it.
    /// </summary>
    public class TransitionSlideTemplate
    {
        private SlidePart mTemplateSlidePart;
        private List<TransitionImageTag> mImageTags = new List<TransitionImageTag>();

        public TransitionSlideTemplate(SlidePart templateSlidePart)
        {
            mTemplateSlidePart = templateSlidePart;
        }

        public SlidePart TemplateSlidePart { get { return mTemplateSlidePart; } }
        public List<TransitionImageTag> ImageTags { get { return mImageTags; } }

        /// <summary>
        /// Reads every shape on the slide whose text starts with the transition image prefix. Valid
        /// tags are added to ImageTags; each malformed one raises a TemplateTagInvalidOutcome.
        /// Calling this twice adds the tags again, because the list is never cleared.
        /// </summary>
        public void ReadImageTagOptions(System.Globalization.CultureInfo currentLanguage)
        {
            // Regex for a valid Transition Image Tag
            Regex regexTransitionImageTag = new Regex(Statics.TransitionImagePattern);

            XmlDocument xmlDoc = new XmlDocument();
            // The stream is parsed as raw XML, so shapes are matched by the qualified name "p:sp".
            // A different prefix for the presentation namespace would find no shapes.
            xmlDoc.Load(mTemplateSlidePart.GetStream());

            // get all child objects in the current slide
            XmlNodeList slideObjects = xmlDoc.GetElementsByTagName("p:sp");
            foreach (XmlNode slideObject in slideObjects)
            {
                bool isWellFormed = true;

                // InnerText joins the text of every run in the shape, so a tag split across
                // formatting runs is still read as one string.
                string childText = slideObject.InnerText.Trim();

                if (childText.StartsWith(Statics.TransitionTagImagePrefix))
                {
                    if (regexTransitionImageTag.IsMatch(childText))
                    {
                        // the image options are located with the groups
                        System.Text.RegularExpressions.Match m = regexTransitionImageTag.Match(childText);
                        string tag = m.Groups[0].Value;

                        bool publishArea = false;
                        Regex regexPublishArea = new Regex(Statics.PublishAreaPattern);
                        // check each group to find the Publish Area term and where it is located
                        for (int groupCount = 0; groupCount < m.Groups.Count; groupCount++)
                        {
                            System.Text.RegularExpressions.Group group = m.Groups[groupCount];
                            // Any captured group whose whole value is "Publish Area" turns on the
                            // publish-area mode. Group 0 is the full tag and never matches this
                            // anchored pattern.
                            if (regexPublishArea.IsMatch(group.Value))
                            {
                                publishArea = true;
                            }
                        }

                        // if we are supposed to use the publish area, we get the width, height, and PPI off of the current publish area
                        if (publishArea)
                        {
                            // Size and PPI come from the active sheet's publish area at read time.
                            // A sheet that is not an IllustrationSheet has none, so the tag is
                            // reported as an invalid tag.
                            IllustrationSheet illustrationSheet = Application.ApplicationInstance.ActiveDocument.ActiveSheet as IllustrationSheet;
                            if (illustrationSheet == null)
                            {
                                isWellFormed = false;
                            }
                            PublishArea publishAreaObject = illustrationSheet != null ? illustrationSheet.PublishArea : null;

                            // the regex pattern already took care of the format, so all we have to do is make sure the number is between 0 and 1
                            string timeValue = m.Groups["time"].Value;
                            double publishTime = 0;
                            // The time is parsed in the given culture, or the current UI culture
                            // when none is given, so "0,5" reads as 0.5 only where ',' is the
                            // decimal mark. A failed or empty parse leaves the time at 0.
                            CultureInfo culture = currentLanguage != null ? currentLanguage : LocalizationUtils.CurrentCulture;
                            double.TryParse(timeValue, System.Globalization.NumberStyles.Number,
                                            culture.NumberFormat, out publishTime);
                            // The pattern also admits values like "1.5"? No: it allows only 0.x, 1
                            // or 1.0, so this check mainly guards against parse oddities; values
                            // outside 0..1 are reported as malformed.
                            if (publishTime < 0 || 1 < publishTime)
                            {
                                isWellFormed = false;
                            }

                            // add the new image tag based on the option information we have gotten recently
                            if (isWellFormed)
                            {
                                this.mImageTags.Add(new TransitionImageTag(childText, publishAreaObject.Size.Width,
                                                                           publishAreaObject.Size.Height, publishTime, publishAreaObject.PPI,
                                                                           true));
                            }

                        }
                        else
                        {

                            string groupWidth = m.Groups["width"].Value;
                            int width = 0;
                            // The regex limits these to 1..6000, so the parse succeeds for both
                            // values here.
                            int.TryParse(groupWidth, out width);

                            string groupHeight = m.Groups["height"].Value;
                            int height = 0;
                            int.TryParse(groupHeight, out height);

                            // the regex pattern already took care of the format, so all we have to do is make sure the number is between 0 and 1
                            string timeValue = m.Groups["time"].Value;
                            double publishTime = 0;
                            CultureInfo culture = currentLanguage != null ? currentLanguage : LocalizationUtils.CurrentCulture;
                            double.TryParse(timeValue, System.Globalization.NumberStyles.Number, culture.NumberFormat, out publishTime);
                            if (publishTime < 0 || 1 < publishTime)
                            {
                                isWellFormed = false;
                            }
                            if (isWellFormed)
                            {
                                // Fixed-size tags use the default 72 PPI instead of the publish
                                // area's PPI.
                                this.mImageTags.Add(new TransitionImageTag(childText, width, height, publishTime, Statics.PPI, false));
                            }
                        
                        }

                    }
                    else
                    {
                        isWellFormed = false;
                    }

                    // if the arguments prove to be syntactically incorrect, send an outcome notification
                    if (!isWellFormed)
                    {
                        // The outcome carries the full shape text so the user can find the bad
                        // placeholder in the template.
                        OutcomeManager.Instance.AddOutcome(new TemplateTagInvalidOutcome(childText));
                    } 

                }
            }

        }
    }

    #endregion - - - TransitionSlideTemplate - - -
}
