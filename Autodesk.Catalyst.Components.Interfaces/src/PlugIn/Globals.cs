using System;
using System.Collections.Generic;
using static Autodesk.Catalyst.Components.Core.Utility.Configuration;
using Autodesk.Catalyst.Components.Core.Localization;

namespace Autodesk.Catalyst.Components.Interfaces.PlugIn
{
    /// <summary>
    /// Static holder of names, paths, identifiers and version numbers that other components look
    /// up. Renaming a member breaks callers, and changing a value breaks whatever was stored under
    /// it.
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// Computed on each read, so a change of UI culture between reads gives a different folder.
        /// </summary>
        public static string PathOfAnnotationStyleImages
        {
            get
            {
                // The path is built by plain concatenation with a backslash after each part, so it
                // is Windows-style and always ends in a separator. A file name can be appended
                // directly.
                string root = ApplicationLocation.FullName;
                // Images are looked up per culture, so the folder for the current UI culture name
                // must exist under the application location. No fallback to a neutral culture is
                // made here.
                string culture = LocalizationUtils.CurrentUICulture.Name;
                // Example: a root of C:\App with culture en-US gives
                // C:\App\en-US\Configuration\StdAnnotationStyles\Images\.
                return root + "\\" + culture + "\\Configuration\\StdAnnotationStyles\\Images\\";
            }
        }

        #region Standard Annotation Style Xml Names
        /// <summary>
        /// These element names are matched against the standard annotation style XML. Changing a
        /// value means existing style files no longer match.
        /// </summary>
        public static readonly string StdAStyle_xmlNameCallout = "Callout";
        public static readonly string StdAStyle_xmlNameBalloon = "Balloon";
        public static readonly string StdAStyle_xmlNameLabel = "Label";
        public static readonly string StdAStyle_xmlNameArrow = "Arrow";
        public static readonly string StdAStyle_xmlNameDetailView = "DetailView";
        /// <summary>
        /// The XML name differs from the member name: the part list style is stored as
        /// TableAnnotation.
        /// </summary>
        public static readonly string StdAStyle_xmlNamePartList = "TableAnnotation";
        /// <summary>
        /// The dimension style is stored under AnnotativeDimension rather than Dimension.
        /// </summary>
        public static readonly string StdAStyle_xmlNameDimension = "AnnotativeDimension";
        public static readonly string StdAStyle_xmlNameImageLabel = "ImageLabel";
        public static readonly string StdAStyle_xmlNameImageCallout = "ImageCallout";
        public static readonly string StdAStyle_xmlNameDWG2DBlock = "DWG2DBlock";
        /// <summary>
        /// The trail style is stored under TrailAnnotation rather than Trail.
        /// </summary>
        public static readonly string StdAStyle_xmlNameTrail = "TrailAnnotation";

        /// <summary>
        /// Attribute or element names for the individual style settings. They are kept separate
        /// from the style type names above, and each value must stay unique within a style entry.
        /// </summary>
        public static readonly string StdAStyle_xmlNameId = "Id";
        public static readonly string StdAStyle_xmlNameDisplayName = "DisplayName";
        public static readonly string StdAStyle_xmlNameFillColor = "FillColor";
        public static readonly string StdAStyle_xmlNameOutlineColor = "OutlineColor";
        public static readonly string StdAStyle_xmlNameOutlineWidth = "OutlineWidth";
        public static readonly string StdAStyle_xmlNameShape = "Shape";
        public static readonly string StdAStyle_xmlNameFontName = "FontName";
        public static readonly string StdAStyle_xmlNameFontSize = "FontSize";
        public static readonly string StdAStyle_xmlNameFontColor = "FontColor";
        public static readonly string StdAStyle_xmlNameFontBold = "FontBold";
        public static readonly string StdAStyle_xmlNameFontItalic = "FontItalic";
        public static readonly string StdAStyle_xmlNameFontUnderline = "FontUnderline";
        public static readonly string StdAStyle_xmlNameArrowhead = "Arrowhead";
        public static readonly string StdAStyle_xmlNameLeader = "Leader";
        /// <summary>
        /// Spelled Autosize, while the description member below spells it AutoSize. Only the string
        /// value matters for XML matching.
        /// </summary>
        public static readonly string StdAStyle_xmlNameAutosize = "Autosize";
        public static readonly string StdAStyle_xmlNameSize = "Size";
        public static readonly string StdAStyle_xmlNameScale = "Scale";
        public static readonly string StdAStyle_xmlNameDoubleHeaded = "DoubleHeaded";
        public static readonly string StdAStyle_xmlNameUnitType = "UnitType";
        public static readonly string StdAStyle_xmlNameUnit = "Unit";
        public static readonly string StdAStyle_xmlNamePrecision = "Precision";
        public static readonly string StdAStyle_xmlNameTextAlignment = "TextAlignment";
        public static readonly string StdAStyle_xmlNameDash = "Dash";
        public static readonly string StdAStyle_xmlNameImageName = "ImageName";
        public static readonly string StdAStyle_xmlNameKeepOnTop = "KeepOnTop";
        public static readonly string StdAStyle_xmlNamePinToScreen = "PinToScreen";
        public static readonly string StdAStyle_xmlNameHaloGap = "HaloGap";
        /// <summary>
        /// Marks which style of a kind is the default. Whether more than one can carry it is
        /// decided by the readers, not here.
        /// </summary>
        public static readonly string StdAStyle_xmlNameIsDefault = "IsDefault";
        public static readonly string StdAStyle_xmlNameLockFocal = "LockFocal";
        public static readonly string StdAStyle_xmlNameAssociate = "Associate";
        #endregion

        #region Standard Annotation Style Description Strings
        /// <summary>
        /// Localized display texts read from resources once, when the class is first used. A later
        /// change of UI culture does not refresh them, unlike PathOfAnnotationStyleImages.
        /// </summary>
        public static readonly string AStyleDescription_Shape               = Properties.Resource.AnnotationStyleShape;
        public static readonly string AStyleDescription_FillColor           = Properties.Resource.AnnotationStyleFillColor;
        public static readonly string AStyleDescription_Outline             = Properties.Resource.AnnotationStyleOutline;
        public static readonly string AStyleDescription_Font                = Properties.Resource.AnnotationStyleFont;
        public static readonly string AStyleDescription_Dash                = Properties.Resource.AnnotationStyleDash;
        public static readonly string AStyleDescription_Leader              = Properties.Resource.AnnotationStyleLeader;
        public static readonly string AStyleDescription_Arrowhead           = Properties.Resource.AnnotationStyleArrowhead;
        public static readonly string AStyleDescription_HaloGap             = Properties.Resource.AnnotationStyleHaloGap;
        public static readonly string AStyleDescription_AutoSize            = Properties.Resource.AnnotationStyleAutoSize;
        public static readonly string AStyleDescription_KeepOnTop           = Properties.Resource.AnnotationStyleKeepOnTop;
        public static readonly string AStyleDescription_PinToScreen         = Properties.Resource.AnnotationStylePinToScreen;
        public static readonly string AStyleDescription_Size                = Properties.Resource.AnnotationStyleSize;
        public static readonly string AStyleDescription_Scale               = Properties.Resource.AnnotationStyleScale;
        public static readonly string AStyleDescription_TextAlignment       = Properties.Resource.AnnotationStyleTextAlignment;
        public static readonly string AStyleDescription_DoubleHeaded        = Properties.Resource.AnnotationStyleDoubleHeaded;
        public static readonly string AStyleDescription_Bold                = Properties.Resource.AnnotationStyleFontBold;
        public static readonly string AStyleDescription_Underline           = Properties.Resource.AnnotationStyleFontUnderline;
        public static readonly string AStyleDescription_Italic              = Properties.Resource.AnnotationStyleFontItalic;
        public static readonly string AStyleDescription_DimUnit             = Properties.Resource.AnnotationStyleDimensionUnit;
        public static readonly string AStyleDescription_DimPrecision        = Properties.Resource.AnnotationStyleDimPrecision;
        /// <summary>
        /// No XML name above corresponds to lock aspect ratio, so this text has no matching setting
        /// in this file.
        /// </summary>
        public static readonly string AStyleDescription_LockAspectRatio     = Properties.Resource.AnnotationStyleLockAspectRatio;
        public static readonly string AStyleDescription_LockFocal           = Properties.Resource.AnnotationStyleLockFocal;
        public static readonly string AStyleDescription_Associate           = Properties.Resource.AnnotationStyleAssociate;
        /// <summary>
        /// Read from resources like the others. What it marks is decided by the code that uses it.
        /// </summary>
        public static readonly string AStyleDescription_End                 = Properties.Resource.AnnotationStyleEnd;

        /// <summary>
        /// Localized name read from the CustomFileName resource, fixed at first use of the class.
        /// </summary>
        public static readonly string AStyleCustomName                      = Properties.Resource.CustomFileName;
        #endregion

        /// <summary>
        /// Takes the simple name of the assembly containing this class, not the caller's, so every
        /// user of Globals sees the same value.
        /// </summary>
        public static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Registered type factories.
        /// </summary>
        public class RegisteredTypeFactories
        {
            /// <summary>
            /// Default registered type factory.
            /// </summary>
            public static System.Guid Default = new System.Guid("{5C852BE1-AEC2-4ae6-B079-B90CB6962C78}");
        }

        /// <summary>
        /// Globally unique registered types.
        /// </summary>
        public class RegisteredTypes
        {
            /// <summary>
            /// The non-static storage object base class.
            /// </summary>
            public const string StorageObject = "E6720949-D116-484a-A089-04987C0F080E";

            /// <summary>
            /// The non-static storage object identified base class.
            /// </summary>
            public const string StorageObjectIdentified = "4820F2AC-C7FC-4d97-BFF6-3B0E4ABA80DD";

            /// <summary>
            /// The storage object handle class.
            /// </summary>
            public const string StorageObjectHandle = "918EDE10-A0C3-4196-8E44-901A39B1E52D";

            /// <summary>
            /// A trait type.
            /// </summary>
            public const string TraitType = "FDCA31B9-B276-49B1-A89A-2B4EA85E69D6";

            /// <summary>
            /// A layer of trait type to value mappings.
            /// </summary>
            public const string TraitLayer = "A8BCFB74-97C7-4965-8934-13DC3969BAF8";

            /// <summary>
            /// A kay for trait layer support.
            /// </summary>
            public const string TraitKeyForLayer = "0A578428-43DF-410A-8584-29E1D62F570E";

            /// <summary>
            /// A stack of trait layers.
            /// </summary>
            public const string TraitLayerStack = "1AB1B2D6-2D75-43F2-8CA6-C06372276AA5";

            /// <summary>
            /// A dictionary of traits and their values.
            /// </summary>
            public const string TraitDictionary = "E2E1018F-9A13-4CFF-9091-1C38941DDF8B";

            /// <summary>
            /// Provider information (kit name, kit version, etc.).
            /// </summary>
            public const string ProviderInformation = "D20B8B09-D6FC-49a3-9DB9-002165336900";

            /// <summary>
            /// Resources.
            /// </summary>
            public const string Resources = "F9945A1C-AE5A-4eb6-9F8F-1587F03B4093";

            /// <summary>
            /// A resource.
            /// </summary>
            public const string Resource = "94306535-8F01-4090-B7A9-D6ABB265FF0C";

            /// <summary>
            /// A resource image.
            /// </summary>
            public const string ResourceImage = "A6FBA44D-7A79-4534-A239-4984463A164A";

            /// <summary>
            /// A shared resource image.
            /// </summary>
            public const string SharedImage = "D2AA4D16-B197-4DC7-8C75-990BEAB1D4C9";

            /// <summary>
            /// Materials.
            /// </summary>
            public const string Materials = "4C171C65-A588-40a7-A33F-AD278A05610F";

            /// <summary>
            /// A material.
            /// </summary>
            public const string Material = "748F27B7-F0E2-45ab-A628-AF504393CE26";

            /// <summary>
            /// Genetic materials.
            /// </summary>
            public const string ProteinMaterials = "6E8B0AF6-A668-4e86-B470-257C6D33D9A3";

            /// <summary>
            /// A genetic material.
            /// </summary>
            public const string ProteinMaterial = "CFD9522E-554E-46c3-8357-C37E16646281";
            /// <summary>
            /// [-Catalyst-] A StorageObjectZombie.
            /// </summary>
            public const string StorageObjectZombie = "793ABEED-4374-4743-A75C-EEF4F022FFDE";

            /// <summary>
            /// [-Catalyst-] A trait transition object.
            /// </summary>
            public const string TraitTransition = "91424DD0-4EBD-11DD-AE16-0800200C9A66";

            /// <summary>
            /// [-Catalyst-] A collection of TraitActions.
            /// </summary>
            public const string TraitActions = "91424DD1-4EBD-11DD-AE16-0800200C9A66";

            /// <summary>
            /// [-Catalyst-] A TraitAction.
            /// </summary>
            public const string TraitAction = "91424DD2-4EBD-11DD-AE16-0800200C9A66";

            /// <summary>
            /// [-Catalyst-] A TraitActionSpin.
            /// </summary>
            public const string TraitActionSpin = "91424DD3-4EBD-11DD-AE16-0800200C9A66";

            /// <summary>
            /// [-Catalyst-] A TraitActionHighlight.
            /// </summary>
            public const string TraitActionHighlight = "91424DD4-4EBD-11DD-AE16-0800200C9A66";
            /// <summary>
            /// Custom Interpolated Trait Layer
            /// </summary>
            public const string InterpolatedTraitLayer = "11993E39-9235-4473-BBFF-39e0F5FEB6FD";
            /// <summary>
            /// The bool trait.
            /// </summary>
            public const string BoolTrait = "F578F4D5-74F9-4156-958E-73C51842E492";
            /// <summary>
            /// The material trait.
            /// </summary>
            public const string MaterialTrait = "58E8EABA-BBE7-4f13-8DE9-E2CF2255FD02";
            /// <summary>
            /// The protein material trait.
            /// </summary>
            public const string ProteinMaterialTrait = "93792865-9AA0-4c76-A0FB-FC705364AF6D";
            /// <summary>
            /// The opacity trait.
            /// </summary>
            public const string OpacityTrait = "9272936E-9C9C-4469-B238-145AECAAAC8D";
            /// <summary>
            /// The point3d trait.
            /// </summary>
            public const string Point3dTrait = "8C65164D-2EA8-45ff-9FAD-51FE9ADC0505";
            /// <summary>
            /// The point3d list trait.
            /// </summary>
            public const string Point3dListTrait = "4595E0C2-03A6-4d91-9E6F-3E52B398DCF4";
            /// <summary>
            /// The Matrix3dList trait.
            /// </summary>
            public const string Matrix3dListTrait = "5B088E6A-0E21-4da8-ACB1-6840E0DF490F";
            /// <summary>
            /// The vector3d trait.
            /// </summary>
            public const string Vector3dTrait = "83602B16-B97D-461a-B005-B220ADD5F87E";
            /// <summary>
            /// The Double trait.
            /// </summary>
            public const string DoubleTrait = "D1F56DD5-B950-4a8e-8993-B0B4BC28EC24";
            /// <summary>
            /// The Float trait.
            /// </summary>
            public const string FloatTrait = "55D2B102-4416-4b1a-99AC-87FDBADA51EC";
            /// <summary>
            /// The UShort trait.
            /// </summary>
            public const string UShortTrait = "EB6B9B39-F9A6-403e-9026-58BF1FE5825D";
            /// <summary>
            /// The matrix3d trait.
            /// </summary>
            public const string Matrix3dTrait = "AA6C3A6F-5E0C-4b05-AB15-73E605F5D0B1";
            /// <summary>
            /// The pathed object set trait.
            /// </summary>
            public const string PathedObjectSetTrait = "7D486561-8FC1-47d6-B017-8429C1B403D8";
            /// <summary>
            /// The trait.
            /// </summary>
            public const string Trait = "82856615-82AD-44fd-8030-E588A2A8FA81";
            /// <summary>
            /// The pathed object collection trait.
            /// </summary>
            public const string PathedObjectCollectionTrait = "D9B24E29-DD30-4070-8042-1F046AC43ABC";
            /// <summary>
            /// The transient trait layer - NOT STORED IN THE CMP FILE!!!
            /// </summary>
            public const string TransientTraitLayer = "8E512FB0-C908-49b3-9EB5-090FEC3C3D13";
            /// <summary>
            /// The trait system.
            /// </summary>
            public const string TraitSystem = "C2817254-FA44-40d7-A750-2F8EED2E683B";
            /// <summary>
            /// Line color trait.
            /// </summary>
            public const string LineColorTrait = "4F0E859E-2A5f-416B-9A9D-41776334BBA0";
            /// <summary>
            /// Fill color trait.
            /// </summary>
            public const string FillColorTrait = "52347395-9BE9-4F6B-82D2-DFB944CD84A6";
            /// <summary>
            /// Line weight trait.
            /// </summary>
            public const string LineWeightTrait = "65EFC386-45EC-4DD6-AA61-0237D78178A4";
            /// <summary>
            /// Color trait.
            /// </summary>
            public const string ColorTrait = "9CA6BB78-A5BC-4070-90C5-64D3DCEFECF8";
            /// <summary>
            /// Guid trait.
            /// </summary>
            public const string GuidTrait = "A7E617DF-D8CF-4FAF-A2EA-28b3344E0EE9";
            /// <summary>
            /// RTFString trait.
            /// </summary>
            public const string RTFStringTrait = "07E213F7-1A62-48E2-ABEA-77BF66D4EF7D";
            /// <summary>
            /// Generic string Trait
            /// </summary>
            public const string StringTrait = "A0B2BACC-C0EA-457A-828A-D7F0D72F417E";
            /// <summary>
            /// The size trait.
            /// </summary>
            public const string SizeTrait = "C6BBE606-3660-41DA-A650-B030FD7C63E8";
            /// <summary>
            /// The sizef trait.
            /// </summary>
            public const string SizeFTrait = "2EB57C4C-19B6-4B8C-A8FC-ACAFB99CBC38";
            /// <summary>
            /// The bounding box trait.
            /// </summary>
            public const string BoundingBoxTrait = "37A875AD-DBE9-41DA-A43D-489BE419F24F";
            /// <summary>
            /// The evaluation network.
            /// </summary>
            public const string EvaluationNetwork = "AEF87CE4-C404-4016-B8E8-1259DA5993FA";
            /// <summary>
            /// The evaluator.
            /// </summary>
            public const string Evaluator = "2BB7AE52-A678-4FC6-A907-E18C50D848EE";
            /// <summary>
            /// The point3d evaluator.
            /// </summary>
            public const string Point3dEvaluator = "8D8D115D-5990-447B-809A-889D7061D048";
            /// <summary>
            /// The Byte trait.
            /// </summary>
            public const string ByteTrait = "DECD222D-14EB-4784-97A6-26F6D49A7743";
            /// <summary>
            /// The point2d trait.
            /// </summary>
            public const string Point2dTrait = "5F190363-695A-4289-8AB3-0682634D7508";
            /// <summary>
            /// The int trait.
            /// </summary>
            public const string IntTrait = "051C05AB-ED7E-4E56-AD93-99E4AA110221";

            /// <summary>
            /// Recursive trait support allows you to retrieve a layer from within a layer.
            /// </summary>
            public const string TraitLayerTrait = "{455BE9DB-34F5-424D-A519-DA08EB17D9F4}";

            /// <summary>
            /// Bitmap Trait.
            /// </summary>
            public const string BitmapTrait = "{7D69007A-2557-439C-89F3-740BE748D432}";

            /// <summary>
            /// Style handle collection.
            /// </summary>
            public const string StyleHandleCollection = "{DA4E2F7B-E409-4D29-BECA-665A85848D58}";

            /// <summary>
            /// Style.
            /// </summary>
            public const string Style = "{E7711811-D99F-4311-ACB4-4FA61893F40E}";

            /// <summary>
            /// Style handle.
            /// </summary>
            public const string StyleHandle = "{CA77F06F-EFF7-41CD-A9A1-DD5855B11077}";

            /// <summary>
            /// Style handle interface.
            /// </summary>
            public const string IStyleHandle = "{D133A215-B794-4426-BA47-7EB34A2794F9}";

            /// <summary>
            /// Style Handle Collection Dictionary
            /// </summary>
            public const string StyleHandleCollectionDictionary = "{E87B8BB6-C1A5-4365-9EB4-584A09AF9994}";
        }

        /// <summary>
        /// Registered type versions.
        /// </summary>
        public class RegisteredTypeVersions
        {
            /// <summary>
            /// Bitmap versions.
            /// </summary>
            public enum BitmapTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Bool versions.
            /// </summary>
            public enum BoolTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Bounding box versions.
            /// </summary>
            public enum BoundingBoxTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Byte versions.
            /// </summary>
            public enum ByteTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Color versions.
            /// </summary>
            public enum ColorTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Double versions.
            /// </summary>
            public enum DoubleTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Evaluation network versions.
            /// </summary>
            public enum EvaluationNetwork
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Evaluator versions.
            /// </summary>
            public enum Evaluator
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Fill color versions.
            /// </summary>
            public enum FillColorTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Float versions.
            /// </summary>
            public enum FloatTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Generic trait versions.
            /// </summary>
            public enum GenericTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Guid versions.
            /// </summary>
            public enum GuidTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// IStyleHandle versions.
            /// </summary>
            public enum IStyleHandle
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Int versions.
            /// </summary>
            public enum IntTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Interpolated trait layer versions.
            /// </summary>
            public enum InterpolatedTraitLayer
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Line color versions.
            /// </summary>
            public enum LineColorTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Line weight versions.
            /// </summary>
            public enum LineWeightTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Material versions.
            /// </summary>
            public enum Material
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Texture matrix versions.
                /// </summary>
                TextureMatrix,

                /// <summary>
                /// Reference counting versions.
                /// </summary>
                RefCounting,

                /// <summary>
                /// Texture address versions.
                /// </summary>
                TextureAddress,

                /// <summary>
                /// [-catalyst-]
                /// Decal versions.
                /// </summary>
                Decal,

                /// <summary>
                /// [-catalyst-]
                /// Current version.
                /// </summary>
                Current = Decal,
            }

            /// <summary>
            /// Material trait versions.
            /// </summary>
            public enum MaterialTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Materials versions.
            /// </summary>
            public enum Materials
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Matrix3dList versions.
            /// </summary>
            public enum Matrix3dListTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Use sequence versions.
                /// </summary>
                UseSequence,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = UseSequence,
            }

            /// <summary>
            /// Matrix3d trait versions.
            /// </summary>
            public enum Matrix3dTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Opacity trait versions.
            /// </summary>
            public enum OpacityTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Pathed object collection versions.
            /// </summary>
            public enum PathedObjectCollectionTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Pathed object set versions.
            /// </summary>
            public enum PathedObjectSetTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Point2dTrait versions.
            /// </summary>
            public enum Point2dTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Point3dEvaluator versions.
            /// </summary>
            public enum Point3dEvaluator
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Point3dList versions.
            /// </summary>
            public enum Point3dListTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Point3d trait versions.
            /// </summary>
            public enum Point3dTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Protein material versions.
            /// </summary>
            public enum ProteinMaterial
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Protein blob versions.
                /// </summary>
                ProteinBlob,

                /// <summary>
                /// [-Catalyst-]
                /// Property override versions.
                /// </summary>
                PropertyOverride,

                /// <summary>
                /// [-Catalyst-]
                /// Current version.
                /// </summary>
                Current = PropertyOverride,
            }

            /// <summary>
            /// Protein material trait versions.
            /// </summary>
            public enum ProteinMaterialTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Protein materials versions.
            /// </summary>
            public enum ProteinMaterials
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Provider information versions.
            /// </summary>
            public enum ProviderInformation
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// RTFString trait versions.
            /// </summary>
            public enum RTFStringTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Resource versions.
            /// </summary>
            public enum Resource
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Resource image versions.
            /// </summary>
            public enum ResourceImage
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Support shared image versions.
                /// </summary>
                SupportSharedImage,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = SupportSharedImage,
            }

            /// <summary>
            /// Resources versions.
            /// </summary>
            public enum Resources
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Shared image versions.
            /// </summary>
            public enum SharedImage
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// SizeF trait versions.
            /// </summary>
            public enum SizeFTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Size trait versions.
            /// </summary>
            public enum SizeTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Storage Object version
            /// </summary>
            public enum StorageObject
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial = 0,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial
            }

            /// <summary>
            /// Storage Object Identified version
            /// </summary>
            public enum StorageObjectIdentified
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial = 0,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial
            }

            /// <summary>
            /// Storage Object Zombie version
            /// </summary>
            public enum StorageObjectZombie
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial = 0,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial
            }

            /// <summary>
            /// String trait versions.
            /// </summary>
            public enum StringTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Style versions.
            /// </summary>
            public enum Style
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Storage object identified version.
                /// </summary>
                StorageObjectIdentified,

                /// <summary>
                /// Remove icon.
                /// </summary>
                RemoveIcon,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = RemoveIcon,
            }

            /// <summary>
            /// Style handle versions.
            /// </summary>
            public enum StyleHandle
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Support abstract style owner version.
                /// </summary>
                SupportAbstractStyleOwner,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = SupportAbstractStyleOwner,
            }

            /// <summary>
            /// Style handle collection versions.
            /// </summary>
            public enum StyleHandleCollection
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Style handle collection dictionary versions.
            /// </summary>
            public enum StyleHandleCollectionDictionary
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Trait versions.
            /// </summary>
            public enum Trait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Track parent versions.
                /// </summary>
                TrackParent,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = TrackParent,
            }

            /// <summary>
            /// TraitAction versions.
            /// </summary>
            public enum TraitAction
            {
                /// <summary>
                /// Original version. Calendar Marker 10023
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// TraitActionHighlight versions.
            /// </summary>
            public enum TraitActionHighlight
            {
                /// <summary>
                /// Original version. Calendar Marker 10023
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// TraitActionSpin versions.
            /// </summary>
            public enum TraitActionSpin
            {
                /// <summary>
                /// Original version. Calendar Marker 10023
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// TraitActions versions.
            /// </summary>
            public enum TraitActions
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Trait dictionary versions.
            /// </summary>
            public enum TraitDictionary
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Trait key for layer versions.
            /// </summary>
            public enum TraitKeyForLayer
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Trait layer versions.
            /// </summary>
            public enum TraitLayer
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Context and supplement versions.
                /// </summary>
                ContextAndSupplements,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = ContextAndSupplements,
            }

            /// <summary>
            /// Trait layer stack versions.
            /// </summary>
            public enum TraitLayerStack
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Trait layer trait versions.
            /// </summary>
            public enum TraitLayerTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Trait system versions.
            /// </summary>
            public enum TraitSystem
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Trait Transition versions.
            /// </summary>
            public enum TraitTransition
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Trait type versions.
            /// </summary>
            public enum TraitType
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Transient trait layer versions.
            /// </summary>
            public enum TransientTraitLayer
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// UShort versions.
            /// </summary>
            public enum UShortTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }

            /// <summary>
            /// Vector3dTrait versions.
            /// </summary>
            public enum Vector3dTrait
            {
                /// <summary>
                /// Original version.
                /// </summary>
                Initial,

                /// <summary>
                /// Current version.
                /// </summary>
                Current = Initial,
            }
        }

        /// <summary>
        /// Standard events that are supported by components.
        /// </summary>
        public class RegisteredEvents
        {
            /// <summary>
            /// Storage object events.
            /// </summary>
            public class StorageObjectEvents
            {
                /// <summary>
                /// The unique id for this event.
                /// </summary>
                public const string UniqueId = "Catalyst-Events-StorageObjects";
            }

            /// <summary>
            /// TraitSystem events.
            /// </summary>
            public class TraitSystemEvents
            {
                /// <summary>
                /// The unique id for this event.
                /// </summary>
                public const string UniqueId = "Catalyst-Events-TraitSystem";
            }

            /// <summary>
            /// EvaluationNetwork events.
            /// </summary>
            public class EvaluationNetworkEvents
            {
                /// <summary>
                /// The unique id for this event.
                /// </summary>
                public const string UniqueId = "Catalyst-Events-EvaluationNetwork";
            }

            /// <summary>
            /// Sick object event.
            /// </summary>
            public class SickObjectEvents
            {
                /// <summary>
                /// The unique id for this event.
                /// </summary>
                public const string UniqueId = "Catalyst-Events-SickObjects";
            }
        }
    }
}
