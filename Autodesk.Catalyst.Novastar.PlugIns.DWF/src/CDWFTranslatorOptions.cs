using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;

/// <summary>
/// Open options of the DWF translator: what the options dialog lets the user choose besides the
/// model itself.
/// </summary>
public class CDWFTranslatorOpenOptions : TranslatorOpenOptions
{
    /// <summary>
    /// As the options dialog starts: views and animations are read.
    /// </summary>
    public CDWFTranslatorOpenOptions()
    {
        IsImportViews = true;
        IsImportAnimations = true;
    }

    public bool IsImportViews { get; set; }
    public bool IsImportAnimations { get; set; }
    public bool ImportStructuredBOMView { get; set; }
}

/// <summary>
/// Export options of the DWF translator: the viewer permissions written with the package and the
/// snapshots and storyboards to export; with an "all" flag set, every one of the document is
/// exported instead of the list.
/// </summary>
public class CDWFTranslatorExportOptions : TranslatorExportOptions
{
    private List<Snapshot> mSnapshots = new List<Snapshot>();
    private List<Storyboard> mAnimations = new List<Storyboard>();

    public CDWFTranslatorExportOptions()
    {
        EnableMeasure = true;
        EnablePrinting = true;
        EnableMarkUps = true;
        EnableEditAndDeleteMarkUps = true;
        ExportAllSnapShots = true;
        ExportAllAnimations = true;
        ExportAnnotations = true;
    }

    public bool EnablePassword { get; set; }
    public bool EnableMeasure { get; set; }
    public bool EnablePrinting { get; set; }
    public bool EnableMarkUps { get; set; }
    public bool EnableEditAndDeleteMarkUps { get; set; }
    public bool ExportAllSnapShots { get; set; }
    public bool ExportAllAnimations { get; set; }
    public bool ExportAnnotations { get; set; }

    public List<Snapshot> Snapshots
    {
        get { return mSnapshots; }
        set { mSnapshots = value; }
    }

    public List<Storyboard> Animations
    {
        get { return mAnimations; }
        set { mAnimations = value; }
    }
}
