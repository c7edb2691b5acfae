namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Properties
{
    /// <summary>
    /// The browser's strings and images, read from Resource.resx.
    /// </summary>
    internal class Resource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.PlugIns.Browser.Properties.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap ActivateSavedSelection
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ActivateSavedSelection", null); }
        }

        internal static string AnnotationTransactionName
        {
            get { return ResourceManager.GetString("AnnotationTransactionName", null); }
        }

        internal static string ArrowGroupDisplayName
        {
            get { return ResourceManager.GetString("ArrowGroupDisplayName", null); }
        }

        internal static string CalloutGroupDisplayName
        {
            get { return ResourceManager.GetString("CalloutGroupDisplayName", null); }
        }

        internal static string ChangeNodesCheckStateCommandUserName
        {
            get { return ResourceManager.GetString("ChangeNodesCheckStateCommandUserName", null); }
        }

        internal static string CommandFindInBrowserText
        {
            get { return ResourceManager.GetString("CommandFindInBrowserText", null); }
        }

        internal static string DefaultAnnotationGroupName
        {
            get { return ResourceManager.GetString("DefaultAnnotationGroupName", null); }
        }

        internal static string DefaultBrowserBreadcrumbName
        {
            get { return ResourceManager.GetString("DefaultBrowserBreadcrumbName", null); }
        }

        internal static System.Drawing.Icon Delete
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Delete", null); }
        }

        internal static string DeleteNodeCommandUserName
        {
            get { return ResourceManager.GetString("DeleteNodeCommandUserName", null); }
        }

        internal static string DimensionTransactionName
        {
            get { return ResourceManager.GetString("DimensionTransactionName", null); }
        }

        internal static System.Drawing.Bitmap Empty
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Empty", null); }
        }

        internal static System.Drawing.Bitmap FileNeedUpdate
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("FileNeedUpdate", null); }
        }

        internal static System.Drawing.Bitmap FileNotPresent
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("FileNotPresent", null); }
        }

        internal static System.Drawing.Bitmap FileUptoDate
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("FileUptoDate", null); }
        }

        internal static System.Drawing.Icon FindInBrowser
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("FindInBrowser", null); }
        }

        internal static System.Drawing.Bitmap Icon_Dimension
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Dimension", null); }
        }

        internal static System.Drawing.Bitmap IconAnnotation
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconAnnotation", null); }
        }

        internal static System.Drawing.Bitmap IconArrow
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconArrow", null); }
        }

        internal static System.Drawing.Bitmap IconAssembly
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconAssembly", null); }
        }

        internal static System.Drawing.Bitmap IconAssemblyAdded
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconAssemblyAdded", null); }
        }

        internal static System.Drawing.Bitmap IconAssemblyChanged
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconAssemblyChanged", null); }
        }

        internal static System.Drawing.Bitmap IconAssemblyRemoved
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconAssemblyRemoved", null); }
        }

        internal static System.Drawing.Bitmap IconAttachedImage
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconAttachedImage", null); }
        }

        internal static System.Drawing.Bitmap IconCallout
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconCallout", null); }
        }

        internal static System.Drawing.Bitmap IconCircularArrow
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconCircularArrow", null); }
        }

        internal static System.Drawing.Bitmap IconDetailView
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconDetailView", null); }
        }

        internal static System.Drawing.Bitmap IconImage
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconImage", null); }
        }

        internal static System.Drawing.Bitmap IconModel
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconModel", null); }
        }

        internal static System.Drawing.Bitmap IconPart
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconPart", null); }
        }

        internal static System.Drawing.Bitmap IconPartAdded
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconPartAdded", null); }
        }

        internal static System.Drawing.Bitmap IconPartChanged
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconPartChanged", null); }
        }

        internal static System.Drawing.Bitmap IconPartRemoved
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconPartRemoved", null); }
        }

        internal static System.Drawing.Bitmap IconScene
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconScene", null); }
        }

        internal static System.Drawing.Icon IconSectionGroupIntersection
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("IconSectionGroupIntersection", null); }
        }

        internal static System.Drawing.Icon IconSectionGroupUnion
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("IconSectionGroupUnion", null); }
        }

        internal static System.Drawing.Bitmap IconSectionPlane
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconSectionPlane", null); }
        }

        internal static System.Drawing.Icon IconSectionPlaneFlipOff
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("IconSectionPlaneFlipOff", null); }
        }

        internal static System.Drawing.Icon IconSectionPlaneFlipOn
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("IconSectionPlaneFlipOn", null); }
        }

        internal static System.Drawing.Bitmap IconSectionPlaneGroup
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconSectionPlaneGroup", null); }
        }

        internal static System.Drawing.Bitmap IconText
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IconText", null); }
        }

        internal static string ImageGroupDisplayName
        {
            get { return ResourceManager.GetString("ImageGroupDisplayName", null); }
        }

        internal static System.Drawing.Icon IncludeAll
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("IncludeAll", null); }
        }

        internal static System.Drawing.Icon IncludeNone
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("IncludeNone", null); }
        }

        internal static string LabelGroupDisplayName
        {
            get { return ResourceManager.GetString("LabelGroupDisplayName", null); }
        }

        internal static System.Drawing.Bitmap LineStyles
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("LineStyles", null); }
        }

        internal static System.Drawing.Bitmap LineThickness
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("LineThickness", null); }
        }

        internal static string LostBindingDisplayName
        {
            get { return ResourceManager.GetString("LostBindingDisplayName", null); }
        }

        internal static System.Drawing.Bitmap OffCanvasTable
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OffCanvasTable", null); }
        }

        internal static System.Drawing.Icon RefineSavedSelection
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("RefineSavedSelection", null); }
        }

        internal static string RibbonControlDeleteNode
        {
            get { return ResourceManager.GetString("RibbonControlDeleteNode", null); }
        }

        internal static string RibbonControlDeleteSavedSelection
        {
            get { return ResourceManager.GetString("RibbonControlDeleteSavedSelection", null); }
        }

        internal static string RibbonControlDeleteSavedSelectionItem
        {
            get { return ResourceManager.GetString("RibbonControlDeleteSavedSelectionItem", null); }
        }

        internal static string RibbonControlRefineSavedSelection
        {
            get { return ResourceManager.GetString("RibbonControlRefineSavedSelection", null); }
        }

        internal static string SavedSelectionAddItem
        {
            get { return ResourceManager.GetString("SavedSelectionAddItem", null); }
        }

        internal static string SavedSelectionGroupDisplayName
        {
            get { return ResourceManager.GetString("SavedSelectionGroupDisplayName", null); }
        }

        internal static string SavedSelectionRemoveItem
        {
            get { return ResourceManager.GetString("SavedSelectionRemoveItem", null); }
        }

        internal static string SectionGroupIncludedInstances
        {
            get { return ResourceManager.GetString("SectionGroupIncludedInstances", null); }
        }

        internal static string SectionGroupIncludedInstancesAll
        {
            get { return ResourceManager.GetString("SectionGroupIncludedInstancesAll", null); }
        }

        internal static string SectionGroupIncludedInstancesChangeAffected
        {
            get { return ResourceManager.GetString("SectionGroupIncludedInstancesChangeAffected", null); }
        }

        internal static string SectionGroupIncludedInstancesNone
        {
            get { return ResourceManager.GetString("SectionGroupIncludedInstancesNone", null); }
        }

        internal static string SectionGroupIncludedInstancesRemoveAll
        {
            get { return ResourceManager.GetString("SectionGroupIncludedInstancesRemoveAll", null); }
        }

        internal static string SectionGroupTransactionName
        {
            get { return ResourceManager.GetString("SectionGroupTransactionName", null); }
        }

        internal static string SectionPlaneGroupDisplayName
        {
            get { return ResourceManager.GetString("SectionPlaneGroupDisplayName", null); }
        }

        internal static string SectionPlaneTransactionName
        {
            get { return ResourceManager.GetString("SectionPlaneTransactionName", null); }
        }

        internal static System.Drawing.Bitmap Selected_Middle
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Selected_Middle", null); }
        }

        internal static System.Drawing.Bitmap Selected_Middle_Active
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Selected_Middle_Active", null); }
        }

        internal static System.Drawing.Bitmap Selected_Middle_Highlighted
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Selected_Middle_Highlighted", null); }
        }

        internal static System.Drawing.Bitmap Table
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Table", null); }
        }

        internal static string TableAnnotationGroupDisplayName
        {
            get { return ResourceManager.GetString("TableAnnotationGroupDisplayName", null); }
        }

        internal static System.Drawing.Bitmap TableGroup
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("TableGroup", null); }
        }

        internal static System.Drawing.Icon UnBinding
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("UnBinding", null); }
        }

        internal static System.Drawing.Bitmap Unselected_Middle
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Unselected_Middle", null); }
        }

        internal static System.Drawing.Bitmap Unselected_Middle_Active
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Unselected_Middle_Active", null); }
        }

        internal static System.Drawing.Bitmap Unselected_Middle_Highlighted
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Unselected_Middle_Highlighted", null); }
        }
    }
}
