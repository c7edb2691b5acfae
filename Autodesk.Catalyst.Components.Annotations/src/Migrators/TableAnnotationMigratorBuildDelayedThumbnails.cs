using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using static Autodesk.Catalyst.Components.Annotations.Traits.TableAnnotationTraits;

namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    /// <summary>
    /// Class to build delayed thumbnails for table annotation based on part.
    /// </summary>
    public class TableAnnotationMigratorBuildDelayedThumbnails : Migrator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableAnnotationMigratorBuildDelayedThumbnails"/> class
        /// </summary>
        public TableAnnotationMigratorBuildDelayedThumbnails()
        {
        }

        /// <summary>
        /// This function migrates from one version to the next
        /// </summary>
        public override void Migrate(IStorageObject storageObject)
        {
            TableAnnotation tableAnnotation = storageObject as TableAnnotation;

            if (tableAnnotation == null)
            {
                return;
            }

            // Tables are only collected here. Their thumbnails are built later, in
            // BuildPreviewImages.
            if (IsNeedBuildPreviewImages(tableAnnotation))
            {
                mVisualPartsList.Add(tableAnnotation);
            }
        }

        /// <summary>
        /// This function checks if traitLayer contains VisualPartsList key.
        /// </summary>
        /// <param name="layer">Trait layer to search</param>
        /// <param name="ta">Table annotation needs to build thumbnail</param>
        /// <returns>True if contains VisualPartsList key</returns>
        private bool ContainsVisualPartsListKeyInTraitLayer(TraitLayer layer, TableAnnotation ta)
        {
            foreach (ITrait trait in layer)
            {
                // Only layout traits owned by this exact table, with the visual parts list flag
                // set, count.
                if ((trait.Type == TableAnnotationLayoutTraitType.Instance) && (trait.Owner == ta))
                {
                    TableAnnotationLayoutTrait layoutTrait = trait as TableAnnotationLayoutTrait;
                    if ((layoutTrait != null) && layoutTrait.Value.VisualPartsList)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This function checks if sequence contains VisualPartsList key.
        /// </summary>
        /// <param name="sequence">Sequence to search</param>
        /// <param name="ta">Table annotation needs to build thumbnail</param>
        /// <returns>True if contains VisualPartsList key</returns>
        private bool ContainsVisualPartsListKeyInSequence(Sequence sequence, TableAnnotation ta)
        {
            foreach (SequenceEntry sqe in sequence)
            {
                if (sqe is SnapshotSequenceEntry)
                {
                    if (ContainsVisualPartsListKeyInTraitLayer((sqe as SnapshotSequenceEntry).Snapshot, ta))
                    {
                        return true;
                    }
                }
                else if (sqe is StoryboardSequenceEntry)
                {
                    // Storyboard entries are searched recursively, so nested storyboards are
                    // covered.
                    if (ContainsVisualPartsListKeyInSequence((sqe as StoryboardSequenceEntry).Storyboard.Sequence, ta))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This function checks if the thumbnail needs build.
        /// </summary>
        /// <param name="ta">Table annotation needs to build thumbnail</param>
        /// <returns>True if needing build thumbnail</returns>
        private bool IsNeedBuildPreviewImages(TableAnnotation ta)
        {
            // Every sheet of the document is searched, and the search stops at the first match.
            foreach (Sheet st in (ta.Document as Document).Sheets)
            {
                Sequence sequnce = st.StoryboardSequenceEntry.Storyboard.Sequence;
                if (ContainsVisualPartsListKeyInSequence(sequnce, ta))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This function builds thumbnail images according to the visual parts list.
        /// </summary>
        internal void BuildPreviewImages()
        {
            foreach (TableAnnotation ta in mVisualPartsList)
            {
                int col = ta.TableView.ThumbnailColumn.ColumnID;
                foreach (Model.Objects.ViewRow vr in ta.TableView.Rows)
                {
                    CanvasCell cell = ta.GetCell(vr.RowID, col);
                    if (cell != null)
                    {
                        CanvasCellPreviewDetailViewRepresentor canvasCellPDVReprensntor =
                            cell.Representor as CanvasCellPreviewDetailViewRepresentor;
                        // Only missing preview images are built. Images that already exist are
                        // kept.
                        if ((canvasCellPDVReprensntor != null) && (canvasCellPDVReprensntor.PreviewImage == null))
                        {
                            canvasCellPDVReprensntor.UpdatePreviewImage(true, false, false);
                        }
                    }
                }
            }

            // Once it's assigned, we shouldn't process this thumbnail again.
            mVisualPartsList.Clear();
        }

        /// <summary>
        /// The instance of the class
        /// </summary>
        public static TableAnnotationMigratorBuildDelayedThumbnails Instance =
            new TableAnnotationMigratorBuildDelayedThumbnails();

        /// <summary>
        /// A list to store the table annotations that require thumbnail updates
        /// </summary>
        List<TableAnnotation> mVisualPartsList = new List<TableAnnotation>();
    }
}
