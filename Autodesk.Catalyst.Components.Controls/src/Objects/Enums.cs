using System;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// How large a control is drawn on its group. Callers use several names for the same three
    /// sizes: the small (row) size, the medium (regular) one and the large one.
    /// </summary>
    public enum RibbonControlSize
    {
        Automatic = 0,
        Small,
        RowMember,
        Medium,
        Middle,
        MediumOnly,
        Regular,
        RegularSize,
        RegularOnly,
        RibbonControlSizeGroupDefinition,
        Large,
        LargeOnly,
        ExtraLarge,
    }

    /// <summary>
    /// The image size of the items of a list button.
    /// </summary>
    public enum RibbonImageSize
    {
        Regular = 0,
        Standard = Regular,
        RegularImage = Regular,
        Small,
        Large,
    }

    /// <summary>
    /// How the drop-down list of a split button shows its items.
    /// </summary>
    public enum RibbonSplitButtonListStyle
    {
        List = 0,
        Full,
        ListOfRegularButtons,
        MediumIconAndText,
        LargeListButton,
        LargeWithText,
        SmallListButton,
        SmallList,
        SmallIcons,
        Check,
        Gallery,
        ColumnMenu,
        Menu,
    }

    /// <summary>
    /// The kind of list button ControlDefinitions.CreateRibbonControlSplitButton makes: the
    /// check-list styles make a RibbonControlCheckListButton, the others a RibbonControlSplitButton.
    /// </summary>
    public enum RibbonListButtonStyle
    {
        Normal = 0,
        Standard = Normal,
        SplitButton,
        Gallery,
        EmptyListAction,
        CheckListButton,
        SplitDropDownList,
    }

    /// <summary>
    /// How a separator is drawn; the title styles draw the separator's text.
    /// </summary>
    public enum RibbonControlSeparatorStyle
    {
        Line = 0,
        Normal = Line,
        Linear = Line,
        Simple = Line,
        BlackLine,
        Vertical,
        Dot,
        Etched,
        Spacer,
        Invisible,
        Menu,
        Title,
        Text,
        Hint,
        DrawTextOnly,
        TitleAndLine,
    }

    /// <summary>
    /// How a gallery shows its items.
    /// </summary>
    public enum GalleryMode
    {
        Gallery = 0,
        Combo,
        Dropdown,
        Menu,
        List,
        Image,
        Large,
        RightAligned,
    }

    /// <summary>
    /// Where a text box shows its image.
    /// </summary>
    public enum RibbonTextBoxImageLocation
    {
        InTextField = 0,
        BesideTextField,
        AboveTextField,
    }

    /// <summary>
    /// How the ribbon hides itself.
    /// </summary>
    public enum RibbonAutoHideMode : byte
    {
        None = 0,
        Hidden,
    }

    /// <summary>
    /// Where a slider draws its ticks.
    /// </summary>
    public enum TickPlacement
    {
        None = 0,
        BottomRight,
    }

    /// <summary>
    /// How a group and its controls may shrink when the ribbon is narrow; the values combine.
    /// </summary>
    [Flags]
    public enum RibbonResizeStyles
    {
        None = 0,
        CollapseToRichTooltip = 0x1,
        CollapseToPopup = 0x2,
    }

    /// <summary>
    /// The items every application menu has.
    /// </summary>
    public enum ApplicationMenuStandardItems
    {
        NewDocument,
        OpenDocument,
        Open,
        Save,
        SaveAs,
    }
}
