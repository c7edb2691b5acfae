/*
 * Lets the user size the active illustration sheet's publish area either in pixels or in inches at
 * a chosen PPI, keeping both sets of boxes in step and driving an optional live preview.
 * Initialize reads the sheet's PublishArea, fills three preset lists that each end with a custom
 * string entry, picks the matching presets and writes the boxes. The TextChanged handlers then
 * convert between units (pixels = inches × 72, print inches = pixels ÷ PPI). Each box's ForeColor
 * doubles as its valid or invalid flag, which the handlers compare to decide whether OK is
 * enabled. The preset combo events are attached only in Load, and a preview assigned before the
 * form loads is started in Load, updated on edits and live-preview events, and ended when the form
 * closes. After OK, the caller reads the pixel size, PPI and chosen unit from the read-only
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Novastar.UI;
using System.Text.RegularExpressions;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Components.Framework.Objects;
using CommonDialog = Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog;
using Autodesk.Catalyst.Components.Core.Localization;

namespace Autodesk.Catalyst.Novastar.UI.Publish.UI
{
    public partial class PublishAreaDialog : CommonDialog
    {
        #region data memebers
      
        /// <summary>
        /// Colour of a box holding a valid value, captured from resolutionPreset before any box is
        /// marked; validity checks throughout compare box ForeColor against this, so the colours
        /// act as the dialog's validation state.
        /// </summary>
        private Color mDefaultForeColor;
        private Color mErrorForeColor; // color to indicate there is error
        /// <summary>
        /// Pixel size handed back to the caller, filled only in btnOk_Click from the pixel boxes,
        /// so in inch mode it holds inches × 72 rather than inches × PPI.
        /// </summary>
        private Size mPublishAreaSize;
        /// <summary>
        /// PPI taken from the resolution box on OK; 0 until then.
        /// </summary>
        private int mDPI;
        /// <summary>
        /// Inches or Pixels depending on which radio was checked when OK was clicked.
        /// </summary>
        private PublishArea.SizeOptions mDefinedSizeOption;
        /// <summary>
        /// While true, the width TextChanged handlers skip their preview update; the preset
        /// handlers raise it around the width write so a preset produces one preview with both new
        /// values.
        /// </summary>
        private bool mDelayUpdatePreview = false;
        /// <summary>
        /// Optional preview assigned by the caller; while null, every preview call is skipped.
        /// </summary>
        private EditPublishAreaPreview mPublishAreaPreview;

        #endregion

        #region memebers
        
        /// <summary>
        /// Designer setup must come first because Initialize writes into the controls it creates;
        /// the TextChanged and CheckedChanged handlers are already wired then, so Initialize's
        /// writes run them, while the preset combo handlers are not attached until Load.
        /// </summary>
        public PublishAreaDialog()
        {
          
            InitializeComponent();

            Initialize();
        }

        /// <summary>
        /// Loads the active sheet's PublishArea into the dialog. The PPI list is filled before the
        /// final radio choice so pixel mode can select the 72 entry, and the boxes are written last
        /// so the text handlers see the final mode.
        /// </summary>
        private void Initialize()
        {

            
            mDefaultForeColor = resolutionPreset.ForeColor;
            mErrorForeColor = Color.Red;

            // Runs pixelRadio_CheckedChanged while the PPI list is still empty; the real mode is
            // chosen again once the stored PPI is known.
            pixelRadio.Checked = true;

            foreach (PredefinedResolution resolution in PredefinedResolutions.Instance.ToArray())
            {
                pixelPresets.Items.Add(resolution);
            }

            // The localized custom string is the last item; handlers recognise it because it fails
            // the as-cast to PredefinedResolution.
            pixelPresets.Items.Add(Resources.pixelPresetCustom);


            IllustrationSheet sheet = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument.ActiveSheet as IllustrationSheet;
            PublishArea publish = sheet.PublishArea;


            // Exact integer match on both sides; for example a 1000 × 600 area selects a preset
            // only if one has exactly those values, otherwise the custom entry is chosen.
            int pixelIndex = GetResolutionIndex(publish.Size.Width, publish.Size.Height);

            if (pixelIndex != -1)
            {
                pixelPresets.SelectedIndex = pixelIndex;
            }
            else
            {
                pixelPresets.SelectedItem = Resources.pixelPresetCustom;
                
            }

            // The pixel boxes are editable only for a custom size; a preset fixes them.
            pixelWidth.Enabled = pixelIndex == -1;
            pixelHeight.Enabled = pixelIndex == -1;

            // Same layout as the pixel list: every predefined print size followed by one custom
            // string.
            foreach (PredefinedPrintSize predefinedPrintSize in PredefinedPrintSizes.Instance.ToArray())
            {
                printPresets.Items.Add(predefinedPrintSize);
            }

            printPresets.Items.Add(Resources.printPresetCustom);

            // Print size in inches is pixels divided by 72, whatever the PPI, as the print boxes
            // below show it. For example, 612 px gives 8.5.
            double printWidth = publish.Size.Width / 72.0;
            double printHeight = publish.Size.Height / 72.0;

            // GetPrintIndex compares to two decimals, so a width of 8.4999 still matches an 8.5
            // preset.
            int printIndex = GetPrintIndex(printWidth, printHeight);

            if (printIndex != -1)
            {
                printPresets.SelectedIndex = printIndex;
            }
            else
            {
                printPresets.SelectedItem = Resources.printPresetCustom;
            }

            // initial the ppi index
            resolutionPreset.Items.AddRange(PredefinedPPIs.Instance.ToArray());
            // The custom PPI string sits after all PredefinedPPI entries and is told apart by the
            // failed cast.
            resolutionPreset.Items.Add(Resources.resolutionPresetCustom);

            int resolutionIndex = GetPPIIndex(publish.PPI);

            if (resolutionIndex != -1)
            {
                // Setting the index runs resolutionPreset_SelectedIndexChanged, which writes that
                // preset's PPI into the resolution box and locks it.
                resolutionPreset.SelectedIndex = resolutionIndex;
            }
            else
            {
                resolutionPreset.SelectedItem = Resources.resolutionPresetCustom;

            }

            // Written in every case so a custom PPI also shows; for a preset this repeats what the
            // selection handler wrote and runs resolution_TextChanged.
            resolution.Text = publish.PPI.ToString();

            // A stored PPI of exactly 72 opens the dialog in pixel mode; any other value opens it
            // in inch mode, whose handler unchecks pixelRadio and locks the pixel side.
            if ( publish.PPI == 72 )
            {
                pixelRadio.Checked = true;
            }
            else
            {
                printRadio.Checked = true;
            }


            // Print boxes are written before the pixel boxes; in inch mode the width write
            // converts nothing while the height box is empty, the height write converts both, and
            // the pixel writes below then put back the stored pixel values exactly. Example: 612 ×
            // 792 px shows as 8.5 × 11.
            this.printWidth.Text = Math.Round(publish.Size.Width / 72.0, 2).ToString();
            this.printHeight.Text = Math.Round(publish.Size.Height / 72.0, 2).ToString();

            pixelWidth.Text = publish.Size.Width.ToString();
            pixelHeight.Text = publish.Size.Height.ToString();

            buttonHelp.Image = HelpTopicImage;

        }

        /// <summary>
        /// Meaningful only after OK; holds an empty Size until btnOk_Click runs.
        /// </summary>
        public Size PublishAreaSize
        {
            get
            {
                return mPublishAreaSize;
            }
        }

        /// <summary>
        /// PPI chosen on OK; 0 until btnOk_Click runs.
        /// </summary>
        public int DPI
        {
            get
            {
                return mDPI;
            }
        }

        public PublishArea.SizeOptions DefinedSizeOption
        {
            get
            {
                return mDefinedSizeOption;
            }
        }

        /// <summary>
        /// Must be assigned before the form loads for the preview to start; Load calls Start on it
        /// and FormClosed calls End.
        /// </summary>
        public EditPublishAreaPreview PublishAreaPreview
        {
            get
            {
                return mPublishAreaPreview;
            }
            set
            {
                mPublishAreaPreview = value;
            }
        }

        /// <summary>
        /// Re-selects the pixel preset matching the pixel boxes, or the custom entry. An empty
        /// preset list leaves the flag false and selects custom; unparseable box text throws to the
        /// caller, and both print handlers that call this do so inside a try block.
        /// </summary>
        private void ChangePixelPresetSelection()
        {
            bool bSelectedPixel = false;
            foreach (var item in PredefinedResolutions.Instance)
            {
                // Parsed as doubles for this test but as Int32 for the index lookup below; the
                // pixel boxes normally hold whole numbers written through Math.Round.
                if (Double.Parse(pixelWidth.Text) == item.Width && Double.Parse(pixelHeight.Text) == item.Height)
                {
                    bSelectedPixel = true;
                    break;
                }
                else
                {
                    bSelectedPixel = false;
                    continue;
                }
            }

            if (bSelectedPixel)
            {
                // change the presets
                int resolutionIndex = GetResolutionIndex(Int32.Parse(pixelWidth.Text), Int32.Parse(pixelHeight.Text));
                // Changing the index raises the combo's SelectionChanged, which, once Load has
                // attached its handler, rewrites the pixel boxes with the same preset values.
                pixelPresets.SelectedIndex = (resolutionIndex);
            }
            else
            {
                pixelPresets.SelectedItem = Resources.pixelPresetCustom;
            }

        }

        /// <summary>
        /// Same scheme for the print boxes: the loop compares the parsed text with the preset
        /// values exactly, and the index lookup then compares both rounded to two decimals.
        /// </summary>
        private void ChangePrintPresetSelection()
        {
            bool bSelectedPrint = false;
            foreach (var item in PredefinedPrintSizes.Instance)
            {
                if (Double.Parse(printWidth.Text) == item.Width && Double.Parse(printHeight.Text) == item.Height)
                {
                    bSelectedPrint = true;
                    break;
                }
                else
                {
                    bSelectedPrint = false;
                    continue;
                }
            }

            if (bSelectedPrint)
            {
                // change the presets
                int printIndex = GetPrintIndex(Double.Parse(printWidth.Text), Double.Parse(printHeight.Text));
                printPresets.SelectedIndex = (printIndex);
            }
            else
            {
                printPresets.SelectedItem = Resources.printPresetCustom;
            }

        }

        #endregion


        #region UI interactions

        /// <summary>
        /// Runs on both check and uncheck. The two radios sit in different group boxes, so Windows
        /// Forms does not make them exclusive; this handler and printRadio_CheckedChanged set each
        /// other's radio, so checking one runs the other's else branch before this one finishes.
        /// </summary>
        private void pixelRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (pixelRadio.Checked)
            {
                printRadio.Checked = false;
                printPresets.IsEnabled = false;
                printWidth.Enabled = false;
                printHeight.Enabled = false;
                resolution.Enabled = false;
                resolutionPreset.Enabled = false;

                labelWidthUnit.Enabled = false;
                labelHeightUnit.Enabled = false;

                // Pixel mode works at 72 PPI: selecting that entry writes 72 into the resolution
                // box, and resolution_TextChanged then recomputes the print boxes as pixels ÷ 72.
                resolutionPreset.SelectedIndex = GetPPIIndex(72);
            }
            else
            {
                printRadio.Checked = true;
                printPresets.IsEnabled = true;

                // Print boxes stay locked while a print preset is selected; only the custom string
                // fails this cast and unlocks them.
                PredefinedPrintSize selectedPredefinedPrintSize = printPresets.Items[printPresets.SelectedIndex] as PredefinedPrintSize;


                if (selectedPredefinedPrintSize != null)
                {
                    printWidth.Enabled = false;
                    printHeight.Enabled = false;

                    labelWidthUnit.Enabled = false;
                    labelHeightUnit.Enabled = false;
                }
                else
                {
                    printWidth.Enabled = true;
                    printHeight.Enabled = true;

                    labelWidthUnit.Enabled = true;
                    labelHeightUnit.Enabled = true;
                }


                resolutionPreset.Enabled = true;

                // The resolution box is editable only while the custom PPI entry is selected.
                PredefinedPPI selectedPPI = resolutionPreset.Items[resolutionPreset.SelectedIndex] as PredefinedPPI;

                if (selectedPPI != null)
                {
                    resolution.Enabled = false;
                }
                else
                {
                    resolution.Enabled = true;
                }

                printWidth.Text = printWidth.Text;
                printHeight.Text = printHeight.Text;

            }

            // Rechecks that the print size at the current PPI gives a pixel size within the pixel
            // patterns and sets OK accordingly.
            ValidateSize();
        }

        /// <summary>
        /// Inch-mode counterpart of pixelRadio_CheckedChanged; its else branch runs when pixelRadio
        /// gets checked and restores pixel mode at 72 PPI.
        /// </summary>
        private void printRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (printRadio.Checked)
            {
                pixelRadio.Checked = false;
                pixelPresets.IsEnabled = false;
                pixelWidth.Enabled = false;
                pixelHeight.Enabled = false;

                resolutionPreset.Enabled = true;

                PredefinedPPI selectedPPI = resolutionPreset.Items[resolutionPreset.SelectedIndex] as PredefinedPPI;

                if (selectedPPI != null)
                {
                    resolution.Enabled = false;
                }
                else
                {
                    resolution.Enabled = true;
                }

                if (this.printWidth.Text.Length > 0&&this.printHeight.Text.Length>0&&this.resolution.Text.Length>0)
                {
                    try
                    {
                        // Pixels are inches × 72 whatever the PPI, e.g. 8.5 in → 612; these writes
                        // run the pixel TextChanged handlers, which colour the pixel boxes tested
                        // just below. A parse failure disables OK and returns before ValidateSize.
                        pixelWidth.Text = Math.Round(Single.Parse(printWidth.Text) * 72f).ToString();
                        pixelHeight.Text = Math.Round(Single.Parse(printHeight.Text) * 72f).ToString();
                    }
                    catch
                    {
                        btnOk.Enabled = false;
                        return;
                    }

                    if(this.pixelWidth.ForeColor==mDefaultForeColor&&this.pixelHeight.ForeColor==mDefaultForeColor)
                    {
                        btnOk.Enabled = true;
                    }
                    else
                    {
                        btnOk.Enabled = false;
                    }

                }


                printWidth.Text = printWidth.Text;
                printHeight.Text = printHeight.Text;
            }
            else
            {
                pixelRadio.Checked = true;
                pixelPresets.IsEnabled = true;

                // Pixel boxes unlock only when the custom entry is selected.
                PredefinedResolution selectedPredefinedResolution = pixelPresets.Items[pixelPresets.SelectedIndex] as PredefinedResolution;


                if (selectedPredefinedResolution != null)
                {
                    pixelWidth.Enabled = false;
                    pixelHeight.Enabled = false;
                }
                else
                {
                    pixelWidth.Enabled = true;
                    pixelHeight.Enabled = true;
                }

                resolution.Enabled = false;
                resolutionPreset.Enabled = false;

                resolutionPreset.SelectedIndex = GetPPIIndex(72);

                pixelWidth.Text = pixelWidth.Text;
                pixelHeight.Text = pixelHeight.Text;

            }

            ValidateSize();
        }

        #region Preset Callbacks

        /// <summary>
        /// Previews the item named by the LivePreview event before it is chosen. The index is
        /// range-checked first, and the custom entry is not a PredefinedResolution, so it leaves
        /// the preview unchanged.
        /// </summary>
        private void pixelPresets_LivePreview(object sender, LivePreviewEventArgs e)
        {


            if (e.Index < 0 || e.Index >= pixelPresets.Items.Count)
            {
                return;
            }

            PredefinedResolution pixelResolution = pixelPresets.Items[e.Index] as PredefinedResolution;
            if (pixelResolution != null)
            {
                UpdatePreview(pixelResolution.Width, pixelResolution.Height);
            }



        }



        /// <summary>
        /// Copies a chosen preset into the pixel boxes and locks them; choosing the custom entry
        /// unlocks them only in pixel mode and keeps the last values.
        /// </summary>
        private void pixelPresets_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            PredefinedResolution selectedPredefinedR = pixelPresets.Items[pixelPresets.SelectedIndex] as PredefinedResolution;

            if (selectedPredefinedR != null)
            {
                // Width is written with previews suppressed so only the height write updates the
                // preview, with both values new. Example: going from 800 × 600 to a 1024 × 768
                // preset previews 1024 × 768 directly, never 1024 × 600.
                mDelayUpdatePreview = true;
                pixelWidth.Text = selectedPredefinedR.Width.ToString();
                mDelayUpdatePreview = false;
                pixelHeight.Text = selectedPredefinedR.Height.ToString();

                pixelWidth.Enabled = false;
                pixelHeight.Enabled = false;
            }
            else
            {
                if (pixelRadio.Checked)
                {
                    pixelWidth.Enabled = true;
                    pixelHeight.Enabled = true;
                }
            }


        }

        /// <summary>
        /// Converts the print preset to preview pixels at 72 per inch, e.g. 8.5 × 11 in → 612 ×
        /// 792, the same factor the print boxes use for the pixel boxes.
        /// </summary>
        private void printPresets_LivePreview(object sender, LivePreviewEventArgs e)
        {

            if (e.Index < 0 || e.Index >= printPresets.Items.Count)
            {
                return;
            }

            PredefinedPrintSize printSize = printPresets.Items[e.Index] as PredefinedPrintSize;
            if (printSize != null)
            {
                UpdatePreview((Single)printSize.Width * 72f, (Single)printSize.Height * 72f);
            }


        }


        /// <summary>
        /// Same pattern as the pixel preset: the preset's inches, rounded to two decimals, go into
        /// the print boxes with the preview held back during the width write, and the unit labels
        /// follow the boxes' enabled state.
        /// </summary>
        private void printPresets_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            PredefinedPrintSize selectedPredefinedP = printPresets.Items[printPresets.SelectedIndex] as PredefinedPrintSize;

            if (selectedPredefinedP != null)
            {
                mDelayUpdatePreview = true;

                printWidth.Text = Math.Round(selectedPredefinedP.Width, 2).ToString();
                mDelayUpdatePreview = false;
                printHeight.Text = Math.Round(selectedPredefinedP.Height, 2).ToString();

                printWidth.Enabled = false;
                printHeight.Enabled = false;

                labelWidthUnit.Enabled = false;
                labelHeightUnit.Enabled = false;
            }
            else
            {
                if (printRadio.Checked)
                {
                    printWidth.Enabled = true;
                    printHeight.Enabled = true;

                    labelWidthUnit.Enabled = true;
                    labelHeightUnit.Enabled = true;
                }
            }


        }
        #endregion

        /// <summary>
        /// A PPI preset writes its value into the resolution box, which runs
        /// resolution_TextChanged, and locks the box; the custom entry unlocks it and keeps the
        /// number already there.
        /// </summary>
        private void resolutionPreset_SelectedIndexChanged(object sender, EventArgs e)
        {
            PredefinedPPI selectedPPI = resolutionPreset.Items[resolutionPreset.SelectedIndex] as PredefinedPPI;

            if (selectedPPI != null)
            {
                resolution.Text = selectedPPI.PPI.ToString();
                resolution.Enabled = false;
            }
            else
            {
                resolution.Enabled = true;
            }
        }

        /// <summary>
        /// Revalidates after a PPI change and recomputes the dependent boxes: in pixel mode print =
        /// pixels ÷ PPI, e.g. 1024 px at 72 PPI → 14.22 in; in inch mode pixels stay inches × 72
        /// and ValidateSize checks inches × PPI against the pixel patterns.
        /// </summary>
        private void resolution_TextChanged(object sender, EventArgs e)
        {
            if (mRegexForPPI.IsMatch(resolution.Text))
            {
                // Validity of the four size boxes before the recompute; if they were all valid and
                // the new PPI makes one invalid, the resolution box is the one marked red below.
                Boolean allvalueisvalid = (pixelWidth.ForeColor == mDefaultForeColor && pixelHeight.ForeColor == mDefaultForeColor
                    && printHeight.ForeColor == mDefaultForeColor && printWidth.ForeColor == mDefaultForeColor);

                try
                {
                    if (pixelRadio.Checked && this.pixelWidth.Text.Length > 0 && this.pixelHeight.Text.Length > 0 && this.resolution.Text.Length > 0)
                    {

                        printWidth.Text = Math.Round(Double.Parse(pixelWidth.Text) / Double.Parse(resolution.Text), 2).ToString();
                        printHeight.Text = Math.Round(Double.Parse(pixelHeight.Text) / Double.Parse(resolution.Text), 2).ToString();
                    }

                    if (printRadio.Checked && this.printWidth.Text.Length > 0 && this.printHeight.Text.Length > 0
                        && this.resolution.Text.Length > 0)
                    {
                        pixelWidth.Text = Math.Round(Single.Parse(printWidth.Text) * 72f).ToString();
                        pixelHeight.Text = Math.Round(Single.Parse(printHeight.Text) * 72f).ToString();

                        ValidateSize();
                       
                    }
                }
                catch
                {
                   
                    // A parse failure during the recompute is charged to the resolution box.
                    resolution.ForeColor = mErrorForeColor;
                   
                    btnOk.Enabled = false;
                        return;
                }

               


                Boolean isallvalueisvalid = (pixelWidth.ForeColor == mDefaultForeColor && pixelHeight.ForeColor == mDefaultForeColor
                   && printHeight.ForeColor == mDefaultForeColor && printWidth.ForeColor == mDefaultForeColor);

                if (isallvalueisvalid )
                {
                        btnOk.Enabled = true;
                        resolution.ForeColor = mDefaultForeColor;
                }
                else
                {
                    // When the size boxes were already invalid before this change, the PPI is not
                    // blamed and keeps its colour; OK stays off either way.
                    if(allvalueisvalid)
                    {
                        resolution.ForeColor = mErrorForeColor;
                        
                        
                    }
                    btnOk.Enabled = false;
                    
                    
                }

 
            }
            else
            {
                // Text failing the PPI pattern, including empty text and 0, marks the box and
                // disables OK.
                btnOk.Enabled = false;
                resolution.ForeColor = mErrorForeColor;
            }
        }

        #endregion
        /// <summary>
        /// Instance field initializers run before the constructor body, so these patterns exist
        /// when the designer and Initialize trigger the handlers. Pixel patterns: whole numbers of
        /// 16 or more with optional leading zeros and no sign, separator or spaces, so empty text
        /// fails; rounded products are also tested against them as text.
        /// </summary>
        Regex mRegexForPixelsWidth = new Regex(@"^(0*1[6-9]|0*[2-9]\d|0*[1-9]\d{2}|0*[1-5]\d{3}|0*3840)$");
        Regex mRegexForPixelsHeight = new Regex(@"^(0*1[6-9]|0*[2-9]\d|0*[1-9]\d{2}|0*[1-5]\d{3}|0*2400)$");
        /// <summary>
        /// Inches: digits, optionally followed by the current culture's decimal separator and one
        /// or two digits, e.g. 8.5 or 8.25 with a period separator, while 8.125, .5 or a signed
        /// value fail. The separator is escaped because a period is a regex metacharacter.
        /// </summary>
        Regex mRegexForInches = new Regex(@"^[0-9]+(" + Regex.Escape(LocalizationUtils.CurrentCulture.NumberFormat.NumberDecimalSeparator) + @"[0-9]{1,2})?$");

        /// <summary>
        /// PPI: a positive whole number with optional leading zeros; 0 and empty fail, so a
        /// division by PPI text matching this never divides by zero.
        /// </summary>
        Regex mRegexForPPI = new Regex(@"^(0*[1-9]|0*[1-9]\d|0*[1-9]\d{2}|0*1\d{3}|0*1200)$");

        /// <summary>
        /// Validates the pixel width and, in pixel mode with a valid PPI, derives print width as
        /// pixels ÷ PPI rounded to two decimals, e.g. 1000 ÷ 72 → 13.89, then refreshes the print
        /// preset choice and the preview. Print height is recomputed too when the height box is
        /// valid.
        /// </summary>
        private void pixelWidth_TextChanged(object sender, EventArgs e)
        {
            if (mRegexForPixelsWidth.IsMatch(pixelWidth.Text))
            {
                if (pixelRadio.Checked && pixelWidth.Text.Length > 0 && pixelHeight.Text.Length > 0 && resolution.Text.Length > 0 && mRegexForPPI.IsMatch(resolution.Text))
                {
                    printWidth.Text = Math.Round(Double.Parse(pixelWidth.Text) / Double.Parse(resolution.Text), 2).ToString();
                    if (mRegexForPixelsHeight.IsMatch(pixelHeight.Text))
                    {
                        printHeight.Text = Math.Round(Double.Parse(pixelHeight.Text) / Double.Parse(resolution.Text), 2).ToString();
                    }                    
                    ChangePrintPresetSelection();
                    // Skipped while a preset is being applied and while the height is invalid, so
                    // the preview is not sent a bad size.
                    if(!mDelayUpdatePreview)
                        if(mRegexForPixelsHeight.IsMatch(pixelHeight.Text))
                    UpdatePreview();
                }
                // The width's own colour is set after the print boxes are written, since those
                // writes run the print handlers first.
                pixelWidth.ForeColor = mDefaultForeColor;

                if (pixelWidth.ForeColor == mDefaultForeColor && pixelHeight.ForeColor == mDefaultForeColor
                    && printHeight.ForeColor == mDefaultForeColor && printWidth.ForeColor == mDefaultForeColor
                    && resolution.ForeColor == mDefaultForeColor)
                {
                    // OK turns on only when all five boxes show the valid colour; this branch
                    // never turns it off.
                    btnOk.Enabled = true;
                }

                bool isResolutionChange = (pixelWidth.ForeColor == mDefaultForeColor && pixelHeight.ForeColor == mDefaultForeColor
                    && printHeight.ForeColor == mDefaultForeColor && printWidth.ForeColor == mDefaultForeColor);

                // Clears an error that resolution_TextChanged placed on the PPI once the size
                // boxes are valid again and the PPI text itself matches its pattern.
                if (isResolutionChange && resolution.ForeColor == mErrorForeColor && mRegexForPPI.IsMatch(resolution.Text))
                {
                    resolution.ForeColor = mDefaultForeColor;
                    btnOk.Enabled = true;
                }
            }
            else
            {
                btnOk.Enabled = false;
                pixelWidth.ForeColor = mErrorForeColor;
            }
        }

        /// <summary>
        /// Height counterpart of pixelWidth_TextChanged; the print width is recomputed only when
        /// the pixel width box is valid.
        /// </summary>
        private void pixelHeight_TextChanged(object sender, EventArgs e)
        {
            if (mRegexForPixelsHeight.IsMatch(pixelHeight.Text))
            {
                if (pixelRadio.Checked && pixelWidth.Text.Length > 0 && pixelHeight.Text.Length > 0 && resolution.Text.Length > 0 && mRegexForPPI.IsMatch(resolution.Text))
                {
                    if (mRegexForPixelsWidth.IsMatch(pixelWidth.Text))
                    {
                      printWidth.Text = Math.Round(Double.Parse(pixelWidth.Text) / Double.Parse(resolution.Text), 2).ToString();
                    }
                    printHeight.Text = Math.Round(Double.Parse(pixelHeight.Text) / Double.Parse(resolution.Text), 2).ToString();
                    ChangePrintPresetSelection();

                    if (!mDelayUpdatePreview)
                        if(mRegexForPixelsWidth.IsMatch(pixelWidth.Text))
                    UpdatePreview();
                }
                pixelHeight.ForeColor = mDefaultForeColor;

                if (pixelWidth.ForeColor == mDefaultForeColor && pixelHeight.ForeColor == mDefaultForeColor
                    && printHeight.ForeColor == mDefaultForeColor && printWidth.ForeColor == mDefaultForeColor
                    && resolution.ForeColor == mDefaultForeColor)
                {
                    btnOk.Enabled = true;
                }

                bool isResolutionChange = (pixelWidth.ForeColor == mDefaultForeColor && pixelHeight.ForeColor == mDefaultForeColor
                    && printHeight.ForeColor == mDefaultForeColor && printWidth.ForeColor == mDefaultForeColor);

                if (isResolutionChange && resolution.ForeColor == mErrorForeColor && mRegexForPPI.IsMatch(resolution.Text))
                {
                    resolution.ForeColor = mDefaultForeColor;
                    btnOk.Enabled = true;
                    
                }
            }
            else
            {
                btnOk.Enabled = false;
                pixelHeight.ForeColor = mErrorForeColor;
            }
        }

        /// <summary>
        /// In inch mode, converts print width to pixels (inches × 72), reselects the pixel preset,
        /// updates the preview, then checks inches × PPI, rounded, against the pixel width pattern.
        /// Example: 8.5 in at 300 PPI gives 2550 and passes; 0.05 in at 300 PPI gives 15, below 16,
        /// so the box turns red. In pixel mode only the pattern check runs.
        /// </summary>
        private void printWidth_TextChanged(object sender, EventArgs e)
        {
            if (mRegexForInches.IsMatch(printWidth.Text))
            {
                if (printRadio.Checked && printWidth.Text.Length > 0 && printHeight.Text.Length > 0
                    && resolution.Text.Length > 0 && mRegexForPPI.IsMatch(resolution.Text))
                {
                    try
                    {
                    
                    pixelWidth.Text = Math.Round(Single.Parse(printWidth.Text) * 72.0).ToString();

                        // pixelWidth_TextChanged ran synchronously on the write above and coloured
                        // the pixel box; a red pixel box marks this box red, though the PPI check
                        // below sets its final colour.
                        if (pixelWidth.ForeColor != mDefaultForeColor)
                        {
                            btnOk.Enabled = false;
                            printWidth.ForeColor = mErrorForeColor;
                        }
                        else
                        {
                            printWidth.ForeColor = mDefaultForeColor;
                        }

                    if (mRegexForInches.IsMatch(printHeight.Text))
                    {
                        pixelHeight.Text = Math.Round(Single.Parse(printHeight.Text) * 72.0).ToString();
                    }
                    // May parse the pixel boxes as Int32; a failure there lands in the catch
                    // below.
                    ChangePixelPresetSelection();

                    if (!mDelayUpdatePreview)
                        if(mRegexForInches.IsMatch(printHeight.Text))
                    UpdatePreview();

                    double value = Math.Round(  Single.Parse(printWidth.Text) * Single.Parse(resolution.Text));
                    if (mRegexForPixelsWidth.IsMatch(value.ToString()))
                    {
                        printWidth.ForeColor = mDefaultForeColor;
                    }
                    else
                    {
                        printWidth.ForeColor = mErrorForeColor;
                    }
                        
                    }
                    catch
                    {
                        // Any parse failure in this block marks the box red and leaves OK
                        // disabled.
                        printWidth.ForeColor = mErrorForeColor;
                        btnOk.Enabled = false;
                        return;
                    }
           
                    
                }


                if (pixelWidth.ForeColor == mDefaultForeColor && pixelHeight.ForeColor == mDefaultForeColor
                    && printHeight.ForeColor == mDefaultForeColor && printWidth.ForeColor == mDefaultForeColor
                    && resolution.ForeColor == mDefaultForeColor)
                {
                    btnOk.Enabled = true;
                }

                bool isResolutionChange = (pixelWidth.ForeColor == mDefaultForeColor && pixelHeight.ForeColor == mDefaultForeColor
                    && printHeight.ForeColor == mDefaultForeColor && printWidth.ForeColor == mDefaultForeColor);

                if (isResolutionChange && resolution.ForeColor == mErrorForeColor && mRegexForPPI.IsMatch(resolution.Text))
                {
                    resolution.ForeColor = mDefaultForeColor;
                    btnOk.Enabled = true;
                }
            }
            else
            {
                btnOk.Enabled = false;
                printWidth.ForeColor = mErrorForeColor;
            }
        }

        /// <summary>
        /// Height counterpart of printWidth_TextChanged; here the pixel-box check and the PPI check
        /// run after the try block instead of inside it.
        /// </summary>
        private void printHeight_TextChanged(object sender, EventArgs e)
        {
            if (mRegexForInches.IsMatch(printHeight.Text))
            {
                if (printRadio.Checked && printWidth.Text.Length > 0
                    && printHeight.Text.Length > 0 && resolution.Text.Length > 0 && mRegexForPPI.IsMatch(resolution.Text))
                {
                    try
                    {
                        
                    if (mRegexForInches.IsMatch(printWidth.Text))
                    {
                        pixelWidth.Text = Math.Round(Single.Parse(printWidth.Text) * 72f).ToString();
                    }

                    pixelHeight.Text = Math.Round(Single.Parse(printHeight.Text) * 72f).ToString();
                    if (!mDelayUpdatePreview)
                        if(mRegexForInches.IsMatch(printWidth.Text))
                            UpdatePreview();
                    ChangePixelPresetSelection();
                    }
                    catch
                    {
                        printHeight.ForeColor = mErrorForeColor;
                        btnOk.Enabled = false;
                        return;
                    }

                        if (pixelHeight.ForeColor != mDefaultForeColor)
                        {
                            btnOk.Enabled = false;
                            printHeight.ForeColor = mErrorForeColor;
                        }
                        else
                        {
                            printHeight.ForeColor = mDefaultForeColor;
                        }

                    // Example: 11 in × 300 PPI = 3300, rounded first because the pixel pattern
                    // accepts only whole numbers, then matched as text.
                    double value = Math.Round(Single.Parse(printHeight.Text) * Single.Parse(resolution.Text));
                    if (mRegexForPixelsHeight.IsMatch(value.ToString()))
                    {
                        printHeight.ForeColor = mDefaultForeColor;
                    }
                    else
                    {
                        printHeight.ForeColor = mErrorForeColor;
                    }
                    
                }

                if (pixelWidth.ForeColor == mDefaultForeColor && pixelHeight.ForeColor == mDefaultForeColor
                    && printHeight.ForeColor == mDefaultForeColor && printWidth.ForeColor == mDefaultForeColor
                    && resolution.ForeColor == mDefaultForeColor)
                {
                    btnOk.Enabled = true;
                }

                bool isResolutionChange = (pixelWidth.ForeColor == mDefaultForeColor && pixelHeight.ForeColor == mDefaultForeColor
                    && printHeight.ForeColor == mDefaultForeColor && printWidth.ForeColor == mDefaultForeColor);

                if (isResolutionChange && resolution.ForeColor == mErrorForeColor && mRegexForPPI.IsMatch(resolution.Text))
                {
                    resolution.ForeColor = mDefaultForeColor;
                    btnOk.Enabled = true;
                }
            }
            else
            {
                btnOk.Enabled = false;
                printHeight.ForeColor = mErrorForeColor;
            }
        }

        /// <summary>
        /// Runs before the dialog closes with DialogResult.OK, set on the button in the designer,
        /// and stores what the caller reads. The size always comes from the pixel boxes: 8.5 × 11
        /// in at 300 PPI stores 612 × 792 with DPI 300 and SizeOptions.Inches.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            mPublishAreaSize = new Size(Int32.Parse(pixelWidth.Text), Int32.Parse(pixelHeight.Text));
            mDPI = Int32.Parse(resolution.Text);


            if (printRadio.Checked)
            {
                mDefinedSizeOption = PublishArea.SizeOptions.Inches;
            }
            else
            {
                mDefinedSizeOption = PublishArea.SizeOptions.Pixels;
            }
        }

        #region Misc

        /// <summary>
        /// Linear search for the first pixel preset with exactly this width and height; the custom
        /// string fails the cast and is skipped, and -1 means no match.
        /// </summary>
        private int GetResolutionIndex(int width, int height)
        {
            for (int i = 0; i < pixelPresets.Items.Count; i++)
            {
                PredefinedResolution resolution = pixelPresets.Items[i] as PredefinedResolution;
                if (resolution != null && resolution.Width == width
                    && resolution.Height == height)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Like GetResolutionIndex but compares both sides rounded to two decimals, so 8.499
        /// matches an 8.5 preset (both round to 8.5) while 8.49 does not.
        /// </summary>
        private int GetPrintIndex(double width, double height)
        {
            for (int i = 0; i < printPresets.Items.Count; i++)
            {
                PredefinedPrintSize printSize = printPresets.Items[i] as PredefinedPrintSize;
                if (printSize != null && Math.Round(printSize.Width, 2) == Math.Round(width, 2)
                    && Math.Round(printSize.Height, 2) == Math.Round(height, 2))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Index of the first PPI preset equal to ppi, or -1 when none matches, which includes the
        /// case of a still empty list.
        /// </summary>
        private int GetPPIIndex(int ppi)
        {
            for (int i = 0; i < resolutionPreset.Items.Count; i++)
            {
                PredefinedPPI ppt = resolutionPreset.Items[i] as PredefinedPPI;
                if (ppt != null && ppi == ppt.PPI)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Checks that the print size at the current PPI lands within the pixel patterns and sets
        /// OK; unless both print boxes and the PPI are non-empty and pass their patterns, it
        /// changes nothing.
        /// </summary>
        private void ValidateSize()
        {
            if (printWidth.Text.Length > 0
                && printHeight.Text.Length > 0 
                && resolution.Text.Length > 0 
                && mRegexForInches.IsMatch(printHeight.Text) 
                && mRegexForInches.IsMatch(printWidth.Text) 
                && mRegexForPPI.IsMatch(resolution.Text))
            {
                double heightValue = Math.Round(Single.Parse(printHeight.Text) * Single.Parse(resolution.Text));
                if (mRegexForPixelsHeight.IsMatch(heightValue.ToString()))
                {
                    printHeight.ForeColor = mDefaultForeColor;
                }
                else
                {
                    printHeight.ForeColor = mErrorForeColor;
                }

                double widthValue = Math.Round( Single.Parse(printWidth.Text) * Single.Parse(resolution.Text));
                if (mRegexForPixelsWidth.IsMatch(widthValue.ToString()))
                {
                    printWidth.ForeColor = mDefaultForeColor;
                }
                else
                {
                    printWidth.ForeColor = mErrorForeColor;
                }

                // Only the print width and height are considered at this step. The full check below can still enable
                // OK when all five fields are valid.
                if(printWidth.ForeColor != mErrorForeColor && printHeight.ForeColor != mErrorForeColor)
                    btnOk.Enabled = true;
                else
                    btnOk.Enabled = false;

                if (pixelWidth.ForeColor == mDefaultForeColor && pixelHeight.ForeColor == mDefaultForeColor
                    && printHeight.ForeColor == mDefaultForeColor && printWidth.ForeColor == mDefaultForeColor
                    && resolution.ForeColor == mDefaultForeColor)
                {
                    btnOk.Enabled = true;
                }

            }
        }
 
        #endregion

        /// <summary>
        /// Wired to label7's Click in the designer and has an empty body.
        /// </summary>
        private void label7_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Passes the help button click to the base dialog's OnShowHelpContext.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            OnShowHelpContext(sender, e);
        }

     
        /// <summary>
        /// Ends the preview started in Load; nothing happens when no preview was assigned.
        /// </summary>
        private void PublishAreaDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (mPublishAreaPreview != null)
            {
                mPublishAreaPreview.End();
            }
        }

        /// <summary>
        /// The WPF combo events are attached here, after Initialize has set the starting
        /// selections, so those selections do not run the selection or preview handlers. A preview,
        /// if assigned, starts from the publish area's storage provider and the current pixel
        /// boxes; with no publish area it is not started.
        /// </summary>
        private void PublishAreaDialog_Load(object sender, EventArgs e)
        {
            this.pixelPresets.SelectionChanged += pixelPresets_SelectionChanged;
            this.pixelPresets.LivePreview += pixelPresets_LivePreview;
            this.printPresets.SelectionChanged += printPresets_SelectionChanged;
            this.printPresets.LivePreview += printPresets_LivePreview;

            if (mPublishAreaPreview != null)
            {
                IllustrationSheet sheet = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument.ActiveSheet as IllustrationSheet;
                PublishArea publish = sheet.PublishArea;
                if (publish == null)
                {
                    return;
                }
                Single publishWidth = 0;
                Single publishHeight = 0;
                GetPreviewPixelSize(out publishWidth, out publishHeight);
                mPublishAreaPreview.Start(publish._StorageProvider, publishWidth, publishHeight);
            }
        }

        /// <summary>
        /// Single.TryParse yields 0 for unparseable text, so the preview receives 0 instead of an
        /// exception.
        /// </summary>
        private void GetPreviewPixelSize(out Single aWidth, out Single aHeight)
        {
            Single.TryParse(pixelWidth.Text, out aWidth);
            Single.TryParse(pixelHeight.Text, out aHeight);
        }

        /// <summary>
        /// Previews the size held in the pixel boxes, which in inch mode are inches × 72.
        /// </summary>
        private void UpdatePreview()
        {
            Single publishWidth = 0;
            Single publishHeight = 0;
            GetPreviewPixelSize(out publishWidth, out publishHeight);
            UpdatePreview(publishWidth, publishHeight);
        }

        /// <summary>
        /// Every preview update goes through here; a no-op when no preview object was assigned.
        /// </summary>
        private void UpdatePreview(Single aWidth, Single aHeight)
        {
            if (mPublishAreaPreview != null)
            {
                mPublishAreaPreview.Update(aWidth, aHeight);
            }
        }

        /// <summary>
        /// Fixed identifier string this dialog reports through the base class property.
        /// </summary>
        public override String ContextID
        {
            get { return "LINK_ID_PUBLISHAREA"; }
        }
    }
}
