using System;
using System.Linq;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using System.Drawing;
using Autodesk.Catalyst.Components.Core;
namespace Autodesk.Catalyst.Components.Interfaces.Controls.Support
{
    /// <summary>
    /// Generic interface defines service for supporting control operations.
    /// Each kind of control will have its own support interface
    /// that will inherit from ISupportForControl.  The parent
    /// application may then implement just as much as it needs
    /// for its type of controls.  EG: A ribbon gallery control
    /// may want to five its support representative its own
    /// version of ISupportForRibbonGallery that will provide
    /// the support for it implement only the services needed
    /// by the system.
    /// </summary>
    public interface ISupportForControl
    {
        /// <summary>
        /// Each getter and setter takes the control it acts on, so one support object can serve
        /// many controls of its kind.
        /// </summary>
        bool GetEnabled(IControl control);
        void SetEnabled(IControl control, bool bEnabled);

        bool GetVisible(IControl control);
        void SetVisible(IControl control, bool bVisibled);

        string GetText(IControl control);
        void SetText(IControl control, string text);

        void SetIcon(IControl control, Icon icon);
    }

    /// <summary>
    /// Entry point the host implements; GetSupport returns the per-control support, while the
    /// properties expose the shared singletons.
    /// </summary>
    public interface ISupport
    {
        /// <summary>
        /// Callers cast the result to the specific ISupportFor... interface that matches the kind
        /// of control passed in.
        /// </summary>
        ISupportForControl GetSupport(IControl control);

        ISupportForStatusBar SupportForStatusBar { get; }
        ISupportForProgressBar SupportForProgressBar { get; }
        ISupportForToolboxPanels SupportForToolboxPanels { get; }
        ISupportForRibbon SupportForRibbon { get; }
        ISupportForRibbonPage SupportForRibbonPage { get; }
        ISupportForToolTip SupportForToolTip { get; }
    }

    /// <summary>
    /// Bit flags, so values can be combined; All is the OR of the five commands, 0x1F, and None is
    /// zero.
    /// </summary>
    [Flags]
    public enum QuickAccessStandardCommands : uint
    {
        /// <summary>
        /// Each command holds its own bit, and a new command needs the next free power of two,
        /// which then also has to be added to All.
        /// </summary>
        New = 0x00000001,
        Open = 0x00000002,
        Save = 0x00000004,
        Undo = 0x00000008,
        Redo = 0x00000010,
        All = New | Open | Save | Undo | Redo,
        None = 0x00000000
    }

    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for ApplicationMenuItem control.
    /// </summary>
    public interface ISupportForApplicationMenuItem : ISupportForControl
    {
        void UpdateToolTips(IControl control);
    }

    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for ApplicationMenu control.
    /// </summary>
    public interface ISupportForApplicaitionMenu : ISupportForControl
    {
        /// <summary>
        /// The open state is read and written per menu instance, not through the generic visibility
        /// calls.
        /// </summary>
        bool GetIsOpen(IApplicationMenu applicationMenu);
        void SetIsOpen(IApplicationMenu applicationMenu, bool bOpen);

        /// <summary>
        /// The fixed menu buttons are addressed by enum value rather than by control, so the host
        /// can wire them before any control object exists.
        /// </summary>
        void SetCommandForApplicationMenuButtons(ApplicationMenuButtons button,
                                                 IRibbonControlButtonHandler handler);
        void SetVisibilityForApplicationMenuButtons(ApplicationMenuButtons button,
                                                     bool visible);
        void SetTextForApplicationMenuButtons(ApplicationMenuButtons button,
                                                string text);

        /// <summary>
        /// The recent list, the open-document list and the pin state each refresh separately, so a
        /// change to one list does not rebuild the others.
        /// </summary>
        void RefreshRecentDocuments(IApplicationMenu applicationMenu);
        void InitializeOpenDocuments(IApplicationMenu applicationMenu);
        void RefreshOpenDocuments(IApplicationMenu applicationMenu);
        void RefreshPinnedState(IApplicationMenu applicationMenu);
    }

    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for RibbonControlButton control.
    /// </summary>
    public interface ISupportForRibbonControlButton : ISupportForControl
    {
        bool GetPressed(IRibbonControlButton control);
        void SetPressed(IRibbonControlButton control, bool bPressed);
        void UpdateToolTips(IControl control);
    }

    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for RibbonControlCheckBox control.
    /// </summary>
    public interface ISupportForRibbonControlCheckBox : ISupportForControl
    {
        /// <summary>
        /// The check state is a nullable bool, so null stands for a third, indeterminate state next
        /// to true and false.
        /// </summary>
        bool? GetCheckState(IRibbonControlCheckBox control);
        void SetCheckState(IRibbonControlCheckBox control, bool? checkState);
        void UpdateToolTips(IControl control);
    }

    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for RibbonControlComboBox control.
    /// </summary>
    public interface ISupportForRibbonControlComboBox : ISupportForControl
    {
        IRibbonControlComboBoxItem GetSelectedItem(IRibbonControlComboBox comboBox);
        void SetSelectedItem(IRibbonControlComboBox comboBox, IRibbonControlComboBoxItem item);
        void UpdateToolTips(IControl control);
    }

    /// <summary>
    /// Specific iterface defines interface for calling into support
    /// implelmentation for RibbonControlGallery control.
    /// </summary>
    public interface ISupportForRibbonControlGallery : ISupportForControl
    {
        IRibbonControlGalleryItem GetSelectedItem(IRibbonControlGallery gallery);
        void SetSelectedItem(IRibbonControlGallery gallery, IRibbonControlGalleryItem item);
        void Update(IRibbonControlGallery logicalGallery);
    }

    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for RibbonControlLabel control.
    /// </summary>
    public interface ISupportForRibbonControlLabel : ISupportForControl
    {
        string GetLabelText(IRibbonControlLabel label);
        void SetLabelText(IRibbonControlLabel label, string text);
    }


    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for RibbonControlListButton control.
    /// </summary>
    public interface ISupportForRibbonControlListButton : ISupportForControl
    {
        /// <summary>
        /// The setter takes an index but is named for a value, while the getter returns the current
        /// index.
        /// </summary>
        void SetCurrentValue(IRibbonControlListButton list, int index);
        int GetCurrentIndex(IRibbonControlListButton list);
        void UpdateToolTips(IControl control);
    }


    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for RibbonControlMenuItem control.
    /// </summary>
    public interface ISupportForRibbonControlMenuItem : ISupportForControl
    {
        bool GetIsChecked(IRibbonControlMenuItem control);
        void SetIsChecked(IRibbonControlMenuItem control, bool isChecked);
    }


    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementaiton for RibbonControlRadioButtonGroup control.
    /// </summary>
    public interface ISupportForRibbonControlRadioButtonGroup : ISupportForControl
    {
        IRibbonControlButton GetSelectedItem(IRibbonControlRadioButtonGroup radioButtonGroup);
        void SetSelectedItem(IRibbonControlRadioButtonGroup radioButtonGroup, IRibbonControlButton item);
    }


    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementaiton for RibbonControlSlider control.
    /// </summary>
    public interface ISupportForRibbonControlSlider : ISupportForControl
    {
        void UpdateToolTips(IControl control);
        double GetValue(IRibbonControlSlider slider);
        void SetValue(IRibbonControlSlider slider, double value);
    }


    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for RibbonControlSpinner control.
    /// </summary>
    public interface ISupportForRibbonControlSpinner : ISupportForControl
    {
        /// <summary>
        /// Value and change are passed as object, so the spinner's numeric type is left to the
        /// host, and callers must pass the type the host expects.
        /// </summary>
        object GetValue(IRibbonControlSpinner spinner);
        void SetValue(IRibbonControlSpinner spinner, object value);
        bool GetIsEditable(IRibbonControlSpinner spinner);
        void SetIsEditable(IRibbonControlSpinner spinner, bool editable);
        object GetChange(IRibbonControlSpinner spinner);
        void SetChange(IRibbonControlSpinner spinner, object change);
        void SetImage(IRibbonControlSpinner spinner, Bitmap image);
        void UpdateToolTips(IControl control);
    }

    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for RibbonControlTextBox control.
    /// </summary>
    public interface ISupportForRibbonControlTextBox : ISupportForControl
    {
        string GetText(IRibbonControlTextBox textBox);
        void SetText(IRibbonControlTextBox textBox, string text);
    }


    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for RibbonPage control.
    /// </summary>
    public interface ISupportForRibbonPage : ISupportForControl
    {
    }

    /// <summary>
    /// The supports of the other kinds of controls need nothing beyond their base interface.
    /// </summary>
    public interface ISupportForRibbonPageSubGroup : ISupportForControl
    {
    }

    public interface ISupportForRibbonPageCategory : ISupportForControl
    {
    }

    public interface ISupportForRibbonControlDropDownButton : ISupportForRibbonControlButton
    {
    }

    public interface ISupportForRibbonControlCheckListButton : ISupportForRibbonControlListButton
    {
    }

    public interface ISupportForRibbonControlButtonGroup : ISupportForControl
    {
    }

    public interface ISupportForApplicationMenuDocumentItem : ISupportForControl
    {
    }

    /// <summary>
    /// A toolbox pane is shown by its panel, so its support has no control operations.
    /// </summary>
    public interface ISupportForToolboxPane
    {
    }

    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for Ribbon control.
    /// </summary>
    public interface ISupportForRibbon : ISupportForControl
    {
        /// <summary>
        /// Pages are inserted at an index and removed by reference; ContainsPage lets callers check
        /// before they add or remove.
        /// </summary>
        void AddPage(int index, IRibbonPage ribbonPage);
        void RemovePage(IRibbonPage ribbonPage);
        bool ContainsPage(IRibbonPage ribbonPage);
        void SelectPage(IRibbonPage ribbonPage);

        void AddPageCategory(int index, IRibbonPageCategory ribbonPageCategory);
        void RemovePageCategory(IRibbonPageCategory ribbonPageCategory);
        bool ContainsPageCategory(IRibbonPageCategory ribbonPageCategory);

        /// <summary>
        /// Read-only here; use SelectPage to change the selection.
        /// </summary>
        IRibbonPage SelectedPage { get; }

        /// <summary>
        /// Sizes are doubles, not integer pixels; ActiveTabMaxWidth is the only tab size callers
        /// may set.
        /// </summary>
        double Width { get; }
        double Height { get; }
        double ActiveTabWidth { get; }
        double ActiveTabHeight { get; }
        double ActiveTabMaxWidth { get; set; }
        bool IsTruncated { get; set; }
        bool IsTransparent { get; set; }

        /// <summary>
        /// SaveState and LoadState take no arguments, so the host decides where ribbon state is
        /// kept.
        /// </summary>
        void SaveState();
        void LoadState();

        byte AutoHideMode{ get; set; }

    }
    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for StatusBar control.
    /// </summary>
    public interface ISupportForStatusBar : ISupportForControl
    {
        bool Visible { get; set; }
        string Text { get; set; }

        /// <summary>
        /// AddItem and RemoveItem return bool so callers can tell whether the item was actually
        /// placed or found at that position.
        /// </summary>
        bool AddItem(StatusBarPosition pos, IRibbonControl control);
        bool RemoveItem(StatusBarPosition pos, IRibbonControl control);
    }
    public enum StatusBarPosition
	{
		Left,
		Middle,
		Right	
	}


    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for ProgressBar control.
    /// </summary>
    public interface ISupportForProgressBar : ISupportForControl
    {
        /// <summary>
        /// Count is the total number of steps and Current the position reached; StepIt advances by
        /// the given step and Reset starts over.
        /// </summary>
        bool Visible { get; set; }
        int Count { get; set; }
        int Current { get; set; }
        bool Cancelable { get; set; }
        void StepIt(int step);
        void Reset();
    }

    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for ToolboxPanel control.
    /// </summary>
    public interface ISupportForToolboxPanel : ISupportForControl
    {
        string GetCaption(IToolboxPanel toolboxPanel);
        void SetCaption(IToolboxPanel toolboxPanel, string strCaption);
    }
    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for ToolboxPanels control.
    /// </summary>
    public interface ISupportForToolboxPanels : ISupportForControl
    {
        bool Visible { get; set; }
        void UpdateContents();
    }

    /// <summary>
    /// Panes are selected by index in the given panes control.
    /// </summary>
    public interface ISupportForToolboxPanes : ISupportForControl
    {
        void SelectPane(IToolboxPanes panes, int index);
    }
    /// <summary>
    /// Specific interface defines interface for calling into support
    /// implementation for ZoomTrackBar control.
    /// </summary>
    public interface ISupportForZoomTrackBar : ISupportForControl
    {
        /// <summary>
        /// Visible can only be set here, not read back.
        /// </summary>
        bool Visible { set; }
        string Text { get; set; }
        int Value { get; set; }
        /// <summary>
        /// Typed as object, so the host decides which handler type it accepts.
        /// </summary>
        object ZoomEventHandler { set; }
    }

    /// <summary>
    /// Specific interface defines interface for incorporating an MRU
    /// list into an existing control.
    /// </summary>
    public interface ISupportForMRUList
    {
        /// <summary>
        /// MaxMRUCount limits how many entries the list holds; entries are keyed by the full file
        /// path, and the one-argument add leaves out the checked flag.
        /// </summary>
        int MaxMRUCount { get; set; }
        void AddMRUEntry(string fullFilePath, bool bChecked);
        void AddMRUEntry(string fullFilePath);
        void RemoveMRUEntry(string fullFilePath);
        event EventHandler OnItemClicked;
    }

    public interface ISupportMarkingMenu
    {
        int GetMarkingMenuType();
    }

    public interface ISupportForTaskDiaglog : ISupportForControl
    {
        /// <summary>
        /// Returns an int result from the dialog; the overloads differ only in how the owner window
        /// is given, and the last one also reports the verification mark and the chosen radio
        /// button.
        /// </summary>
        int Show( ITaskDialog taskDialog );
        int Show(ITaskDialog taskDialog, IntPtr window);
        int Show(ITaskDialog taskDialog, System.Windows.Forms.IWin32Window owner);
        int Show(ITaskDialog taskDialog, IntPtr window, out Boolean verificationMarkChecked,
                                                        out int radioButtonResult );

	}

    public interface ISupportForQuickAccessToolBar : ISupportForControl
    {
        /// <summary>
        /// Standard commands are addressed by a single QuickAccessStandardCommands value.
        /// </summary>
        void SetStandardCommand(QuickAccessStandardCommands commandId,
                                   IRibbonControlButtonHandler handler);
        void AddStandardItem(IRibbonControl newItem);
        void SetStandardItemTooltip(QuickAccessStandardCommands commandId, IToolTip toolTip);
        IToolTip GetStandardItemTooltip(QuickAccessStandardCommands commandId);
        /// <summary>
        /// Items can be inserted by position or next to a standard command; call UpdateUI after
        /// changes so they show.
        /// </summary>
        void InsertStandardItem(int index, IRibbonControl newItem);
        void InsertStandardItem(QuickAccessStandardCommands commandId, IRibbonControl newItem);
        void RemoveStandardItem(IRibbonControl theItem);
        void RemoveStandardItemAt(int index);
        void UpdateUI();
    }

    public interface ISupportForToolTip
    {
        void SetToolTip(Object target, Object content);
        /// <summary>
        /// The delay is in milliseconds.
        /// </summary>
        void Show(IToolTip toolTip, int millisecondsDelay);
        void Close();

        /// <summary>
        /// Both delays are in milliseconds: the initial delay applies before the first tip, the
        /// progressive one between tips that follow.
        /// </summary>
        void SetToolTipShowDelay(int millisecondsInitialShowDelay, int millisecondsProgressiveDisplayDelay);
    }
}
