using System;
using System.Text.RegularExpressions;

using pdftron.PDF;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Localization;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;

namespace Autodesk.Catalyst.Novastar.PlugIns.PDF.Objects
{
    /// <summary>
    /// Tag requesting a snapshot image, sized either explicitly as width x height or from the
    /// active sheet's publish area.
    /// </summary>
    public class ImageTag : CustomTag
    {
        private int mImageWidth;
        private int mImageHeight;
        private int mDPI;
        private bool mUsePublishArea;

        public unsafe ImageTag(Page* page, string tagText, Rect* rect, Annot* annot)
            : base(page, tagText, rect, annot)
        {
        }

        public int Width
        {
            get { return this.mImageWidth; }
            set { this.mImageWidth = value; }
        }

        public int Height
        {
            get { return this.mImageHeight; }
            set { this.mImageHeight = value; }
        }

        public int DPI
        {
            get { return this.mDPI; }
            set { this.mDPI = value; }
        }

        public bool UsePublishArea
        {
            get { return this.mUsePublishArea; }
            set { this.mUsePublishArea = value; }
        }

        /// <summary>
        /// Text that does not match the snapshot pattern leaves Width, Height, DPI and
        /// UsePublishArea at their previous values.
        /// </summary>
        public override void ParseTagText(System.Globalization.CultureInfo currentLanguage)
        {
            //Set page and width and height
            Regex regex = new Regex(Statics.SnapshotImagePattern);

            //first the regular expression is matched against the tag string
            if (regex.IsMatch(this.TagText))
            {
                //if the regular expression matches find each occurance of the regular expression against the string
                Match ncMatch = regex.Match(this.TagText);

                //see if any of the matches are the publish area ([]) string
                bool isPublishArea = false;
                Regex regexPublishArea = new Regex(Statics.PublishAreaPattern);
                // Group 0 is the whole match and never matches the anchored publish area pattern,
                // so only the named PublishArea group can set the flag.
                for (int index = 0; index < ncMatch.Groups.Count; index++)
                {
                    Group group = ncMatch.Groups[index];
                    if (regexPublishArea.IsMatch(group.Value))
                    {
                        isPublishArea = true;
                        break;
                    }
                }

                //were any matches for the publish area string?
                if (isPublishArea)
                {
                    //get the approprate matches for the current sheet, populate the data and be done with it
                    PublishArea publishArea = (Application.ApplicationInstance.ActiveDocument.ActiveSheet as Components.Documents.Objects.IllustrationSheet).PublishArea;
                    {
                        this.Width = publishArea.Size.Width;
                        this.Height = publishArea.Size.Height;
                        this.DPI = publishArea.PPI;

                        this.UsePublishArea = true;
                    }
                }
                else
                {
                    //set the width and height from the regura expression matches
                    {
                        // The pattern limits sizes to 1..6000, so TryParse succeeds whenever the
                        // group matched; an unmatched group gives 0. DPI is left unchanged on this
                        // path.
                        int.TryParse(ncMatch.Groups["width"].Value, out this.mImageWidth);
                        int.TryParse(ncMatch.Groups["height"].Value, out this.mImageHeight);
                    }

                    //setup the other data
                    {
                        this.UsePublishArea = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shares the same page, rect and annot pointers with the source rather than duplicating
        /// the PDF objects.
        /// </summary>
        public unsafe ImageTag Copy()
        {
            ImageTag newTag = new ImageTag(this.PDFPage, this.TagText, this.PDFRect, this.PDFAnnot);
            newTag.mDPI = this.mDPI;
            newTag.mImageWidth = this.mImageWidth;
            newTag.mImageHeight = this.mImageHeight;
            newTag.mUsePublishArea = this.mUsePublishArea;
            return newTag;
        }

        #region IDisposable Members
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }
            else
            {
                base.Dispose(false);
                return;
            }
        }
        #endregion
    }

    /// <summary>
    /// Tag requesting an image of the animation at a normalised time between 0 and 1.
    /// </summary>
    public class TransitionImageTag : ImageTag
    {
        private double mTime;

        public unsafe TransitionImageTag(Page* page, string tagText, Rect* rect, Annot* annot)
            : base(page, tagText, rect, annot)
        {
        }

        public double Time
        {
            get { return this.mTime; }
            set { this.mTime = value; }
        }

        public override void ParseTagText(System.Globalization.CultureInfo currentLanguage)
        {
            Regex regex = new Regex(Statics.TransitionImagePattern);

            //first the regular expression is matched against the tag string
            if (regex.IsMatch(this.TagText))
            {
                //if the regular expression matches find each occurance of the regular expression against the string
                Match ncMatch = regex.Match(this.TagText);

                //see if any of the matches are the publish area ([]) string
                bool isPublishArea = false;
                Regex regexPublishArea = new Regex(Statics.PublishAreaPattern);
                for (int index = 0; index < ncMatch.Groups.Count; index++)
                {
                    Group group = ncMatch.Groups[index];
                    if (regexPublishArea.IsMatch(group.Value))
                    {
                        isPublishArea = true;
                        break;
                    }
                }

                double timeValue = 0.0;
                // Parses using the given culture, or the current localisation culture when
                // none is passed, so "0,5" and "0.5" both read as 0.5 under matching
                // cultures.
                System.Globalization.NumberFormatInfo numberFormatInfo = (currentLanguage != null) ? currentLanguage.NumberFormat : LocalizationUtils.CurrentCulture.NumberFormat;
                // An empty time group, allowed by "t=", fails to parse and leaves time at
                // 0.
                double.TryParse(ncMatch.Groups["time"].Value, System.Globalization.NumberStyles.Number, numberFormatInfo, out timeValue);

                // Time outside 0..1 keeps the previous Time and reports the tag as
                // invalid, but parsing still finishes and size is still applied.
                if ((timeValue >= 0.0) && (timeValue <= 1.0))
                {
                    this.mTime = timeValue;
                }
                else
                {
                    OutcomeManager.Instance.AddOutcome(new TemplateTagInvalidOutcome(this.TagText));
                }

                //were any matches for the publish area string?
                if (isPublishArea)
                {
                    //get the approprate matches for the current sheet, populate the data and be done with it
                    PublishArea publishArea = (Application.ApplicationInstance.ActiveDocument.ActiveSheet as Components.Documents.Objects.IllustrationSheet).PublishArea;
                    {
                        this.Width = publishArea.Size.Width;
                        this.Height = publishArea.Size.Height;
                        this.DPI = publishArea.PPI;

                        this.UsePublishArea = true;
                    }
                }
                else
                {
                    //set the width and height from the regura expression matches
                    {
                        // Parses through a temporary so the Width and Height setters are used; a
                        // failed parse gives 0.
                        int tempValue = 0;
                        int.TryParse(ncMatch.Groups["width"].Value, out tempValue);
                        this.Width = tempValue;
                        tempValue = 0;
                        int.TryParse(ncMatch.Groups["height"].Value, out tempValue);
                        this.Height = tempValue;
                    }

                    //setup the other data
                    {
                        this.UsePublishArea = false;
                    }
                }
            }
        }

        #region IDisposable Members
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }
            else
            {
                base.Dispose(false);
                return;
            }
        }
        #endregion
    }
}
