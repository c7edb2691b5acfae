using System;
using System.Linq;

using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Talrerex.Components.Migrations.PlugIn
{
    /// <summary>
    /// Registers the document upgrade routines with the host's migration service when activated. It
    /// contributes no user interface, commands, type factories or settings, so those members are
    /// empty or return null.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        // ---------------
        // ----------------- Attributes -----------------
        // ---------------

        /// <summary>
        /// The current application object.
        /// </summary>
        private static Application mApplication;

        // ---------------
        // --------------------- Constructors and Destructor -------------------
        // ---------------

        public PlugIn()
        {

        }

        // ---------------
        // --------------------------  Properties --------------------------
        // ---------------

        string IPlugIn.UniqueIdentifier
        {
            // The identifier is the executing assembly's simple name, so renaming the assembly
            // changes the identity the host sees for this plug-in.
            get { return Globals.UniqueIdentifier; }
        }

        /// <summary>
        /// AutoLoad is needed so the migrators are registered without any user action. If the
        /// plug-in were loaded only on demand, older documents could be opened before any upgrade
        /// routine existed.
        /// </summary>
        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.AutoLoad; }
        }

        /// <summary>
        /// Everything here runs once per activation, and every migrator is added in one pass. The
        /// list order is the order the routines are registered in, and later entries may assume
        /// earlier ones have already run. Insert new routines with that in mind rather than sorting
        /// or regrouping the list.
        /// </summary>
        void IPlugIn.OnActivate(IApplication application)
        {
            // The "as" cast yields null if the host passes an IApplication that is not the
            // framework Application type. The next line then dereferences it without checking, so
            // activation depends on the host supplying that concrete type.
            mApplication = application as Application;

            // Initialize version update adapters
            MigrationService migrationService = mApplication.ServiceManager.GetService(MigrationService.MigrationServiceType) as MigrationService;

            // If the host offers no migration service, activation still succeeds but nothing is
            // registered, and older documents are left unconverted.
            if (migrationService != null)
            {
                // Each migrator is exposed through a static Instance, so the same object is shared
                // with anything else that references it. Adding an instance twice would register
                // it twice unless Migrators guards against duplicates, which is not shown here.
                Migrators migrators = migrationService.Migrators;

                // remove flags in sketch body due to namespace changes
                migrators.Add(Autodesk.Catalyst.Components.Body.Migrators.EdgeFlagMigrator.Instance);

                // Replace string Shade and Edge graphics representations attached
                // to SCChannels with object references to graphics resource
                // created 09 November 2011
                migrators.Add(Autodesk.Catalyst.Novastar.Components.Documents.Migrators.RenderingStyleMigrator.Instance);
                // Remove string document asset id attached to SCChannels in mechanical documents
                // that were actually resource ids but didn't need to be as assets as bulid when
                // CR 893 was implemented that make the graphics resources indended as document
                // assets by inserting the document's asset ids into the resource attachments
                // @HACK This was tweaked from just being removed to being moved to
                // @HACK DocumentAsset.Id for existing documents with versions older than 6.3.0.70
                // @HACK created 14-15 December 2011 for CR 1328 as a stop gap until
                // @HACK creation of a better solution
                migrators.Add(Autodesk.Catalyst.Novastar.Components.Documents.Migrators.DocumentAssetMigrator.Instance);

                // Convert callout layout percentage properties to AutoCad equivalent of eNames
                // created 16 December 2011 for CR 1023
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.CalloutMigrator.Instance);
                // Remove LineType.HalfWidth from callout top and bottom lines
                // created 16 December 2011 for CR 1576
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.CalloutMigratorRemoveHalfWidthLine.Instance);
                // adjust callout properties to sane defaults from before CR 789 was implemented when
                // the values where enforced as non-manual on callout text migration
                // created 21 April 2013 for CR 2743
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.CalloutMigratorManualTextEnhancement.Instance);
                // Migrates pre-6.3.0.70 leader components to make their LeaderTypes properties a list rather
                // than a single item, fixing the missing display of compoiste leaders floated off as a single
                // item in the new dimension DLL.
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.LeaderTypeMigrator.Instance);
                // Remove LineType.HalfWidth from label top and bottom lines
                // created 26 December 2011 for CR 1576
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.LabelMigratorRemoveHalfWidthLine.Instance);

                // Remove custom detail view traits that are impossible due to OM enumeration changes
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.DetailViewMigratorRemoveTraits.Instance);

                // Remove obsolete detail view details AutoCAD properties
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.DetailViewMigratorRemoveDetailViewImp.Instance);

                // Remove male - female vestigal auxiliary view emulation data
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.DetailViewMigratorRemoveAuxiliaryView.Instance);

                // create and attach acceleration structures to any pre-existing area selections
                // in pre-existing bodies created 01 February 2012 for 2146
                migrators.Add(Autodesk.Catalyst.Components.Body.Migrators.AreaSelectionAcceleratedMigrator.Instance);
                // create and attach acceleration structures to any pre-existing area selections
                // in pre-existing models created 01 February 2012 for 2146
                migrators.Add(Autodesk.Catalyst.Components.Model.Migrators.AreaSelectionAcceleratedMigrator.Instance);
                // Create component instances from pre-existing documents
                // created 21 March 2012 for CR 1661
                migrators.Add(Autodesk.Catalyst.Novastar.Components.Documents.Migrators.ComponentInstanceMigrator.Instance);

                // Convert Body object IDs from string separators ('.') to integer separators ('|').
                // created 29 May 2012 for CR 2147
                migrators.Add(Autodesk.Catalyst.Components.Body.Migrators.BodyObjectIdMigrator.Instance);

                // Convert ComponentDefinition object IDs from string separators ('.') to integer separators ('|').
                // created 04 June 2012 for CR 2147
                migrators.Add(Autodesk.Catalyst.Components.Model.Migrators.ComponentDefinitionObjectIdMigrator.Instance);

                // Add the child to parent transform from pre-existing models component instances
                // created 26 June 2012 for CR 2075
                migrators.Add(Autodesk.Catalyst.Components.Model.Migrators.ComponentInstanceOccurrenceChildToParentTransformMigrator.Instance);

                // Remove wild annotations that have been embedded into multiple mechanical documents
                // created 10 July 2012 for CR 2360
                migrators.Add(Autodesk.Catalyst.Components.Model.Migrators.RemoveWildAnnotationMigrator.Instance);

                // reasonable defaults for visibility of new coalesced edge visibility properties at 0.25 pixels
                // created 17 July 2012 for CR 2429
                migrators.Add(Autodesk.Catalyst.Components.Body.Migrators.CoalescedEdgeVisibilityMigrator.Instance);

                // Clear the DoubleValue of cell contents at any index where content type is Text or ValueWithUnits.
                // created 17 August 2012 for CR 2130
                migrators.Add(Autodesk.Catalyst.Components.Model.Migrators.TableMasterMigrator.Instance);

                // Update section plane properties for version 8.1 cleanup.
                // created 23 August 2012 for CR 2505
                migrators.Add(Autodesk.Catalyst.Components.Model.Migrators.SectionPlaneMigrator.Instance);

                // Some pre-existing callout and label arrows are circular and stored in a different
                // place they shoud be, so move them to the right place and mark them so that they
                // are not semantically bound.
                // created 10 October 2012 for CR 2719
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.CircularArrowMigrator.Instance);

                // Add thumbnail column to table view columns manually.
                // created 13 November 2012 for CR 2740
                migrators.Add(Autodesk.Catalyst.Components.Model.Migrators.TableViewMigratorAddThumbnailColumn.Instance);

                // Sets the DepthPriority attribute and RowIntersectAttributes
                // for any pre-existing Table Annotations.
                // created 06 December 2012 for CR 2681
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.TableAnnotationMigratorResolveDepthPriorityAttribute.Instance);

                // Anchor point migrator was built after implementation of CR 1625 to repair anchor points that were not set
                // by the semanatic binder that this mechanism is intended to repair upon the document being loaded into the application.
                // Added as an error repair for CR 2561  Linear Dimension incorrectly set to a diameter unit
                // created 08 January 2013 for CR 2561
                migrators.Add(Autodesk.Catalyst.Novastar.Components.Dimensions.Migrators.AnchorPointMigrator.Instance);

                // scans pre-existing bodies for meshes with coalesced edges and clears mesh arrays as needed to dirty the
                // mesh for regeneration so that the new CoalescedLineListsData data is produced into the mesh.
                // created 10 January 2013 to fix these mesh arrays being created properly on CR 2626
                migrators.Add(Autodesk.Catalyst.Components.Body.Migrators.CoalescedLineListsDynamicMigrator.Instance);

                // Mark all callback block instances for delayed thumbnails.
                // created 23 January 2013 for CR 2690
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.TableAnnotationMigratorBuildDelayedThumbnails.Instance);

                // adjust annotations with text blocks to place internal alignments in the correct place in the
                // composite text contents given that these values were mistakenly present in the item specific property
                // text alignment during the universal annotation object model first draft text rendering implementation
                // created 25 January 2013 to distinguish different kinds of text alignments on CR 2737
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.TextBlockInternalAlignmentMigrator.Instance);

                // remove wild annotative dimensions that snuck in from Inventor caused by CR 2765 in beta phase
                // created 30 January 2013 to address random dimension annotative state creation on CR 2663
                migrators.Add(Autodesk.Catalyst.Novastar.Components.Dimensions.Migrators.RemoveWildAnnotativeDimensionMigrator.Instance);

                // fixes bodies and such with meshes to dirty up the meshes to regenereate the coalesed line lists dynamic data
                // found that there where some edge cases not covered by prvious sweeps.
                // created 30 January 2013 for CR 2767
                migrators.Add(Autodesk.Catalyst.Components.Body.Migrators.CoalescedLineListsDynamicRemover.Instance);
                // migrator to explicitly stamp bodies without meshes as visible, given the change to the goofy lazy
                // rendering mesh management that made invisible bodies that have never been shown before appPear to
                // be invisible in the newer code.
                // created 05 February 2012 for CR 2768
                migrators.Add(Autodesk.Catalyst.Components.Body.Migrators.BodyVisibilityMigrator.Instance);

                // migrator to create dirty marks for meshes of component definitions with the potential to reuse
                // the old embedded mesh data, as this path was pulled in the rendering data manager use path to elide
                // the lazy generatee and update outpath in this common case
                // created 20 February 2012 for CR 2768
                migrators.Add(Autodesk.Catalyst.Components.Model.Migrators.ComponentInstanceVisibilityMigrator.Instance);

                // Recalculates the exterior, interior, and proportional placement properties of angular dimensions
                // stored in documents with componenet model version compatible with pre-versions of dimension
                // OTK DLL 8.4.0.237 that calculated the angular dimension defaults incorrectly
                // created 06 August 2013 for CR 2814
                migrators.Add(Autodesk.Catalyst.Novastar.Components.Dimensions.Migrators.CalculateInitAngularDimensionMigrator.Instance);

                // Remove wild annotations that have been embedded into table composites
                // created 16 January 2012 for CR 2960
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.RemoveWildCanvasRowMigrator.Instance);
                // This is the cell-level counterpart of the row migrator above and shares its
                // comment; the two are kept adjacent so wild rows are removed before wild cells
                // are considered.
                migrators.Add(Autodesk.Catalyst.Components.Annotations.Migrators.RemoveWildCanvasCellMigrator.Instance);

                // Remove redundant extra references before entries cloned prematurely by setting properties on the newly created ropw containing them
                // created 12 February 2013 for CR 2957
                migrators.Add(Autodesk.Catalyst.Components.Model.Migrators.DataRowRemoveReferenceKeysFullPathMigrator.Instance);

                // move graphics resources in documents from assets to resources   
                // created 28 February 2013 for CR 1792   
                migrators.Add(Autodesk.Catalyst.Novastar.Components.Documents.Migrators.ImageAssetMigrator.Instance);

            }
        }

        /// <summary>
        /// Only the static application reference is cleared. The migrators added during activation
        /// are not removed from the service, so deactivating and reactivating adds them again.
        /// </summary>
        void IPlugIn.OnDeactivate()
        {
            mApplication = null;
        }

        /// <summary>
        /// No user interface is created, so there is nothing to tear down in OnDestroyUI.
        /// </summary>
        void IPlugIn.OnCreateUI()
        {

        }

        void IPlugIn.OnDestroyUI()
        {

        }

        /// <summary>
        /// The plug-in defines no commands; its only effect is the migrator registration in
        /// OnActivate.
        /// </summary>
        void IPlugIn.OnCreateCommands()
        {

        }

        void IPlugIn.OnDestroyCommands()
        {

        }

        /// <summary>
        /// Migrations have no editable properties, so no property UI is contributed.
        /// </summary>
        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {

        }

        /// <summary>
        /// Returning null means no type factories are registered. The host must accept null here,
        /// because this plug-in defines no persisted types of its own.
        /// </summary>
        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get { return null; }
        }

        /// <summary>
        /// Returning null means there are no settings, so the host must treat a null settings
        /// object as absent.
        /// </summary>
        IFrameworkSettings IPlugIn.Settings
        {
            get { return null; }
        }
    }
}
