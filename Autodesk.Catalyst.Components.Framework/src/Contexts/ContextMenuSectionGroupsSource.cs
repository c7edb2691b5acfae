namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    using Autodesk.Catalyst.Components.Core.Utility;

    /// <summary>
    /// The source of a context menu opened on several section groups.
    /// </summary>
    public class ContextMenuSectionGroupsSource : ContextMenuSource
    {
        private PathedObjectSet mSectionGroups;

        public ContextMenuSectionGroupsSource(PathedObjectSet sectionGroups)
        {
            mSectionGroups = sectionGroups;
        }

        public PathedObjectSet SectionGroups
        {
            get { return mSectionGroups; }
        }
    }

    /// <summary>
    /// The source of a context menu opened on several section planes.
    /// </summary>
    public class ContextMenuSectionPlanesSource : ContextMenuSource
    {
        private PathedObjectSet mSectionPlanes;

        public ContextMenuSectionPlanesSource(PathedObjectSet sectionPlanes)
        {
            mSectionPlanes = sectionPlanes;
        }

        public PathedObjectSet SectionPlanes
        {
            get { return mSectionPlanes; }
        }
    }
}
