/*
 * Describes one piece of view text: it copies values from a TextDefinition, builds a display Text
 * node from them on first request, and persists those values together with the node under a nested
 * "ViewEntityData" base section. Load understands four stored versions: version 0 keeps the height
 * as a double and lacks direction and overline, version 1 adds direction, and versions 2 and 3 add
 * overline and share one layout. The two alignment values are never saved or loaded, so a loaded
 * instance keeps the field defaults for them.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Views
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using System;
    using System.Drawing;
    using TextAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.TextAlignment;
    using VerticalTextAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.VerticalTextAlignment;

    public class ViewTextData : ViewEntityData
    {
        /// <summary>
        /// Top only survives on instances made through the activation-context constructor; the
        /// TextDefinition constructor overwrites it, with Baseline unless the definition was
        /// changed.
        /// </summary>
        private Autodesk.Catalyst.Components.Display.Geometry.Text.VerticalTextAlignment mVerticalTextAlignment = VerticalTextAlignment.Top;
        private TextAlignment mTextAlignment;
        private string mMessage;
        private bool mOverline;
        private Vector3d mDirection;
        private Point3d mPosition;
        private string mFontName;
        private float mTextHeight;
        private bool mUnderline;
        private bool mBold;
        private bool mItalic;
        /// <summary>
        /// TextDefinition has no counterpart and the node never receives it; the value only
        /// round-trips through Save and Load.
        /// </summary>
        private bool mStrikeThrough;
        private int mCharSet;
        private int mFontSize;
        /// <summary>
        /// Either built lazily by NodeText from the other fields or restored by Load.
        /// </summary>
        private Autodesk.Catalyst.Components.Display.Geometry.Text mNodeText;

        public ViewTextData(ViewLayerData layer, CustomStyle customStyles, Color color, TextDefinition textDefinition)
            : base(null, layer, customStyles, color)
        {
            // Copies every TextDefinition member; StrikeThrough has no source there and stays
            // false.
            this.Message = textDefinition.TextString;
            this.FontName = textDefinition.FontName;
            this.Position = textDefinition.Position;
            this.TextHeight = textDefinition.TextHeight;
            this.Bold = textDefinition.IsBold;
            this.Underline = textDefinition.IsUnderline;
            this.Italic = textDefinition.IsItalic;
            this.FontSize = textDefinition.FontSize;
            this.CharSet = textDefinition.CharSet;
            this.Direction = textDefinition.Direction;
            this.Overline = textDefinition.Overline;
            this.TextAlignment = textDefinition.TextAlignment;

            this.VerticalTextAlignment = textDefinition.VerticalTextAlignment;
        }

        public ViewTextData(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public VerticalTextAlignment VerticalTextAlignment
        {
            get { return this.mVerticalTextAlignment; }
            set { this.mVerticalTextAlignment = value; }
        }

        public TextAlignment TextAlignment
        {
            get { return this.mTextAlignment; }
            set { this.mTextAlignment = value; }
        }

        public string Message
        {
            get { return this.mMessage; }
            set { this.mMessage = value; }
        }

        public bool Overline
        {
            get { return this.mOverline; }
            set { this.mOverline = value; }
        }

        public Vector3d Direction
        {
            get { return this.mDirection; }
            set { this.mDirection = value; }
        }

        public Point3d Position
        {
            get { return this.mPosition; }
            set { this.mPosition = value; }
        }

        public string FontName
        {
            get
            {
                return this.mFontName;
            }

            set
            {
                this.mFontName = value;
            }
        }

        public float TextHeight
        {
            get
            {
                return this.mTextHeight;
            }

            set
            {
                this.mTextHeight = value;
            }
        }

        public bool Underline
        {
            get
            {
                return this.mUnderline;
            }

            set
            {
                this.mUnderline = value;
            }
        }

        public bool Bold
        {
            get
            {
                return this.mBold;
            }

            set
            {
                this.mBold = value;
            }
        }

        public bool Italic
        {
            get
            {
                return this.mItalic;
            }

            set
            {
                this.mItalic = value;
            }
        }

        public bool StrikeThrough
        {
            get
            {
                return this.mStrikeThrough;
            }

            set
            {
                this.mStrikeThrough = value;
            }
        }

        public int CharSet
        {
            get
            {
                return this.mCharSet;
            }

            set
            {
                this.mCharSet = value;
            }
        }

        public int FontSize
        {
            get
            {
                return this.mFontSize;
            }

            set
            {
                this.mFontSize = value;
            }
        }

        public Autodesk.Catalyst.Components.Display.Geometry.Text NodeText
        {
            get
            {
                // The node is created once from the field values of that moment; later changes to
                // Message, FontName or the other properties do not reach it unless NodeText is set
                // to null first. A node restored by Load is returned as it is.
                if (this.mNodeText == null)
                {
                    // TrimEnd with a null array strips trailing white space, so "Note  " becomes
                    // "Note". Both mMessage and mFontName must be non-null at this point, or
                    // building the node throws NullReferenceException.
                    this.mNodeText = new Autodesk.Catalyst.Components.Display.Geometry.Text(this._StorageProvider, this.mMessage.TrimEnd((char[])null));
                    this.mNodeText.Color = this.mColor;
                    this.mNodeText.Bold = this.mBold;
                    this.mNodeText.Italic = this.mItalic;
                    // Sizes below 2 are raised to 2: 0 or 1 gives 2, while 12 stays 12.
                    this.mNodeText.FontSize = this.mFontSize < 2 ? 2 : this.FontSize;
                    this.mNodeText.Position = this.mPosition; // just setting the position of the text
                    this.mNodeText.Underline = this.mUnderline;
                    // Font names ending in ".shx" in any letter case, e.g. "txt.SHX", fall back to
                    // Arial; other names pass through unchanged.
                    this.mNodeText.Typeface = this.mFontName.ToLower().EndsWith(".shx") ? "Arial" : this.mFontName;
                    this.mNodeText.Alignment = this.TextAlignment;
                    this.mNodeText.VerticalAlignment = this.VerticalTextAlignment;
                    this.mNodeText.TextHeight = this.mTextHeight;
                    // Direction, CharSet and StrikeThrough are not applied to the node, and its
                    // content alignment is fixed at Top whatever VerticalTextAlignment holds.
                    this.mNodeText.SizeUnit = SizeUnitEnum.width;
                    this.mNodeText.Overline = this.mOverline;
                    this.mNodeText.TextContentVerticalAlignment = VerticalTextAlignment.Top;
                }

                return this.mNodeText;
            }

            set
            {
                this.mNodeText = value;
            }
        }

        /// <summary>
        /// Fields are written in the order every Load branch reads them, with Direction and
        /// Overline last; the height is written as a float, matching versions 1 onward.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            // Push base
            context.CurrentStream.PushBase("ViewEntityData");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveString("TextString", this.mMessage);
            context.CurrentStream.SavePoint3d("mPosition", this.mPosition);
            context.CurrentStream.SaveString("mFontName", this.mFontName);
            context.CurrentStream.SaveFloat("mTextHeight", this.mTextHeight);
            context.CurrentStream.SaveBoolean("mUnderline", this.mUnderline);
            context.CurrentStream.SaveBoolean("mBold", this.mBold);
            context.CurrentStream.SaveBoolean("mItalic", this.mItalic);
            context.CurrentStream.SaveBoolean("mStrikeThrough", this.mStrikeThrough);
            context.CurrentStream.SaveInt32("mCharSet", this.mCharSet);
            context.CurrentStream.SaveInt32("mFontSize", this.mFontSize);
            // Saves the field rather than the NodeText property, so no node is built just for
            // saving; storage holds a node only if one was already created or loaded.
            context.CurrentStream.SaveStorageObject("mNodeText", this.mNodeText);
            context.CurrentStream.SaveVector3d("Direction", this.mDirection);
            context.CurrentStream.SaveBoolean("Overline", this.mOverline);
        }

        public override void Load(IStorageContext context)
        {
            // A version outside 0 to 3 reads nothing, not even the base data.
            switch (context.CurrentObject.StorageObjectVersion)
            {
                case 0:
                    {
                        // Pop base
                        context.CurrentStream.PushBase("ViewEntityData");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        // Load Data
                        context.CurrentStream.LoadString("TextString", out this.mMessage);
                        context.CurrentStream.LoadPoint3d("mPosition", out this.mPosition);
                        context.CurrentStream.LoadString("mFontName", out this.mFontName);
                        // Version 0 stored the height as a double; it is narrowed to float, which
                        // can lose precision.
                        double textHeight;
                        context.CurrentStream.LoadDouble("mTextHeight", out textHeight);
                        this.mTextHeight = (float)textHeight;
                        context.CurrentStream.LoadBoolean("mUnderline", out this.mUnderline);
                        context.CurrentStream.LoadBoolean("mBold", out this.mBold);
                        context.CurrentStream.LoadBoolean("mItalic", out this.mItalic);
                        context.CurrentStream.LoadBoolean("mStrikeThrough", out this.mStrikeThrough);
                        context.CurrentStream.LoadInt32("mCharSet", out this.mCharSet);
                        context.CurrentStream.LoadInt32("mFontSize", out this.mFontSize);
                        StorageObject obj;
                        context.CurrentStream.LoadStorageObject("mNodeText", out obj);
                        // Version 0 has no stored direction, so the X axis (1, 0, 0) is assumed.
                        this.mDirection = new Vector3d(1.0, 0.0, 0.0);
                        this.mNodeText = obj as Autodesk.Catalyst.Components.Display.Geometry.Text;
                        this.mOverline = false;
                    }

                    break;
                case 1:
                    {
                        // Pop base
                        context.CurrentStream.PushBase("ViewEntityData");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        // Load Data
                        context.CurrentStream.LoadString("TextString", out this.mMessage);
                        context.CurrentStream.LoadPoint3d("mPosition", out this.mPosition);
                        context.CurrentStream.LoadString("mFontName", out this.mFontName);
                        context.CurrentStream.LoadFloat("mTextHeight", out this.mTextHeight);
                        context.CurrentStream.LoadBoolean("mUnderline", out this.mUnderline);
                        context.CurrentStream.LoadBoolean("mBold", out this.mBold);
                        context.CurrentStream.LoadBoolean("mItalic", out this.mItalic);
                        context.CurrentStream.LoadBoolean("mStrikeThrough", out this.mStrikeThrough);
                        context.CurrentStream.LoadInt32("mCharSet", out this.mCharSet);
                        context.CurrentStream.LoadInt32("mFontSize", out this.mFontSize);
                        StorageObject obj;
                        context.CurrentStream.LoadStorageObject("mNodeText", out obj);
                        this.mNodeText = obj as Autodesk.Catalyst.Components.Display.Geometry.Text;

                        // Version 1
                        context.CurrentStream.LoadVector3d("Direction", out this.mDirection);
                        // Version 1 stores no overline flag, so it is cleared.
                        this.mOverline = false;
                    }

                    break;
                // Versions 2 and 3 are read with the same layout.
                case 2:
                case 3:
                    {
                        // Pop base
                        context.CurrentStream.PushBase("ViewEntityData");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        // Load Data
                        context.CurrentStream.LoadString("TextString", out this.mMessage);
                        context.CurrentStream.LoadPoint3d("mPosition", out this.mPosition);
                        context.CurrentStream.LoadString("mFontName", out this.mFontName);
                        context.CurrentStream.LoadFloat("mTextHeight", out this.mTextHeight);
                        context.CurrentStream.LoadBoolean("mUnderline", out this.mUnderline);
                        context.CurrentStream.LoadBoolean("mBold", out this.mBold);
                        context.CurrentStream.LoadBoolean("mItalic", out this.mItalic);
                        context.CurrentStream.LoadBoolean("mStrikeThrough", out this.mStrikeThrough);
                        context.CurrentStream.LoadInt32("mCharSet", out this.mCharSet);
                        context.CurrentStream.LoadInt32("mFontSize", out this.mFontSize);
                        StorageObject obj;
                        context.CurrentStream.LoadStorageObject("mNodeText", out obj);
                        this.mNodeText = obj as Autodesk.Catalyst.Components.Display.Geometry.Text;

                        // Version 1
                        context.CurrentStream.LoadVector3d("Direction", out this.mDirection);
                        context.CurrentStream.LoadBoolean("Overline", out this.mOverline);
                    }

                    break;
            }
        }
    }
}
