/*
 * Holds how one table annotation is shown in a layout: a handle to the table, a visibility flag,
 * an RTF description of the cells, maps of column and row visibility indices, a visual-parts flag
 * and alignment values. Instances are created from a storage activation context, from a table
 * (taking its storage provider), or by copying another layout. Save writes seven named values to
 * the current stream. Load reads them back according to the stored object version, filling
 * defaults for values that older versions lack. Equals compares these values field by field, with
 * the two index maps compared entry by entry.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Objects {
    public class TableAnnotationLayout : StorageObject {
        /**
        * Table that this layout belongs to.
        */
        private StorageObjectHandle<TableAnnotation> mTableAnnotation;

        /// <summary>
        /// Used when the storage system activates an instance; fields keep their default values
        /// here, and Load is what fills them from a stream.
        /// </summary>
        public TableAnnotationLayout(IRegisteredTypeActivationContext context) : base(context) {
            // Intentionally left blank
        }

        /// <summary>
        /// Shares the table's storage provider and stores the table as a handle through the
        /// assignment to the handle field.
        /// </summary>
        public TableAnnotationLayout(TableAnnotation tableAnnotation) : base(tableAnnotation._StorageProvider) {
            this.mTableAnnotation = tableAnnotation;
        }

        /// <summary>
        /// Copy constructor. The other layout's table must resolve to an object, because its
        /// storage provider is read before any field is copied.
        /// </summary>
        public TableAnnotationLayout(TableAnnotationLayout other) : base(other.TableAnnotation._StorageProvider) {
            this.TableAnnotation = other.TableAnnotation;
            this.Visible = other.Visible;
            // A null string stays null; otherwise a separate string with the same characters is
            // stored.
            this.RTFString = other.RTFString != null ? new string(other.RTFString.ToCharArray()) : null;
            // The maps are copied into new dictionaries, so later changes to either layout's map
            // don't reach the other; a null map stays null.
            this.ColumnsVisibilityIndex = other.ColumnsVisibilityIndex != null ? new Dictionary<int, int>(other.ColumnsVisibilityIndex) : null;
            this.RowsVisibilityIndex = other.RowsVisibilityIndex != null ? new Dictionary<int, int>(other.RowsVisibilityIndex) : null;
            this.VisualPartsList = other.VisualPartsList;
            this.TextAlignment = other.TextAlignment;
        }

        /**
        * The table being displayed in this location.
        */
        public TableAnnotation TableAnnotation {
            get {
                // Resolves the stored handle to its target on each read.
                return this.mTableAnnotation.Target;
            }
            set {
                // Converts the table into a handle, the form that Save writes.
                this.mTableAnnotation = value;
            }
        }

        /**
        * Indicates whether the table is visible in this layout.
        */
        public bool Visible { get; set; }

        /**
        * Complete table contents describing how cells are visible, adjacent, belong to any cell group etc.
        */
        public string RTFString { get; set; }

        /**
        * Columns visibility.
        */
        public Dictionary<int, int> ColumnsVisibilityIndex { get; set; }

        /**
        * Row visibility index
        */
        public Dictionary<int, int> RowsVisibilityIndex { get; set; }

        public bool VisualPartsList { get; set; }

        public int TextAlignment { get; set; }

        public int VerticalTextAlignment { get; set; }

        /// <summary>
        /// Writes the version 2 set of values under fixed keys. Load reads these same keys, so
        /// renaming one here breaks reading streams already written.
        /// </summary>
        public override void Save(IStorageContext context) {
            context.CurrentStream.SaveHandle("TableAnnotation", this.mTableAnnotation);
            context.CurrentStream.SaveBoolean("Visible", this.Visible);
            context.CurrentStream.SaveString("RTFString", this.RTFString);
            context.CurrentStream.SaveDictionary("ColumnsVisibilityIndex", this.ColumnsVisibilityIndex);
            context.CurrentStream.SaveDictionary("RowsVisibilityIndex", this.RowsVisibilityIndex);
            context.CurrentStream.SaveBoolean("VisualPartsList", this.VisualPartsList);
            context.CurrentStream.SaveInt32("TextAlignment", this.TextAlignment);
        }

        public override void Load(IStorageContext context) {
            // Each case reads only the values present in that version of the stored object. A
            // version other than 0, 1 or 2 matches no case and leaves every field unchanged.
            var oldVersion = context.CurrentObject.StorageObjectVersion;
            switch (oldVersion) {
                case 0UL:
                    context.CurrentStream.LoadHandle("TableAnnotation", out this.mTableAnnotation);
                    // Locals declared in this case belong to the whole switch block, so the later
                    // cases reuse them; each is assigned through out before it is read.
                    bool visible;
                    context.CurrentStream.LoadBoolean("Visible", out visible);
                    this.Visible = visible;
                    string str;
                    context.CurrentStream.LoadString("RTFString", out str);
                    this.RTFString = str;
                    Dictionary<int, int> columnsIndex;
                    context.CurrentStream.LoadDictionary("ColumnsVisibilityIndex", out columnsIndex);
                    this.ColumnsVisibilityIndex = columnsIndex;
                    Dictionary<int, int> rowsIndex;
                    context.CurrentStream.LoadDictionary("RowsVisibilityIndex", out rowsIndex);
                    this.RowsVisibilityIndex = rowsIndex;
                    // Version 0 streams hold neither VisualPartsList nor TextAlignment, so these
                    // get false and 4.
                    this.VisualPartsList = false;
                    this.TextAlignment = 4;
                    break;
                case 1UL:
                    context.CurrentStream.LoadHandle("TableAnnotation", out this.mTableAnnotation);
                    context.CurrentStream.LoadBoolean("Visible", out visible);
                    this.Visible = visible;
                    context.CurrentStream.LoadString("RTFString", out str);
                    this.RTFString = str;
                    context.CurrentStream.LoadDictionary("ColumnsVisibilityIndex", out columnsIndex);
                    this.ColumnsVisibilityIndex = columnsIndex;
                    context.CurrentStream.LoadDictionary("RowsVisibilityIndex", out rowsIndex);
                    this.RowsVisibilityIndex = rowsIndex;
                    bool visual;
                    // Version 1 adds VisualPartsList, while TextAlignment still falls back to 4.
                    context.CurrentStream.LoadBoolean("VisualPartsList", out visual);
                    this.VisualPartsList = visual;
                    this.TextAlignment = 4;
                    break;
                case 2UL:
                    context.CurrentStream.LoadHandle("TableAnnotation", out this.mTableAnnotation);
                    context.CurrentStream.LoadBoolean("Visible", out visible);
                    this.Visible = visible;
                    context.CurrentStream.LoadString("RTFString", out str);
                    this.RTFString = str;
                    context.CurrentStream.LoadDictionary("ColumnsVisibilityIndex", out columnsIndex);
                    this.ColumnsVisibilityIndex = columnsIndex;
                    context.CurrentStream.LoadDictionary("RowsVisibilityIndex", out rowsIndex);
                    this.RowsVisibilityIndex = rowsIndex;
                    context.CurrentStream.LoadBoolean("VisualPartsList", out visual);
                    this.VisualPartsList = visual;
                    int textAlign;
                    // Only version 2 streams hold TextAlignment.
                    context.CurrentStream.LoadInt32("TextAlignment", out textAlign);
                    this.TextAlignment = textAlign;
                    break;
            }
        }

        public override int GetHashCode() {
            // The hash comes from the base object, not from the values that Equals compares.
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            // If base equality holds, the result is true at once; otherwise the two layouts are
            // compared by value.
            if (base.Equals(obj)) {
                return true;
            }
            var other = obj as TableAnnotationLayout;
            if (other != null) {
                // Tables are compared with !=, and the RTF strings by content through the string
                // operator; any mismatch here ends the check.
                if ((TableAnnotation != other.TableAnnotation) || (Visible != other.Visible) || (RTFString != other.RTFString)
                    || (TextAlignment != other.TextAlignment) || VisualPartsList != other.VisualPartsList) {
                    return false;
                }
                // Two null maps count as equal, but a null map and an empty one don't.
                var areEquals = ColumnsVisibilityIndex == null && other.ColumnsVisibilityIndex == null;
                // With equal counts, finding every key of this map in the other with the same
                // value means both maps hold the same entries. For example, {0:1, 2:3} against
                // {0:1, 2:4} stops at key 2 and is unequal.
                if (ColumnsVisibilityIndex != null && other.ColumnsVisibilityIndex != null && ColumnsVisibilityIndex.Count == other.ColumnsVisibilityIndex.Count) {
                    var areDifferent = false;
                    foreach (var item in ColumnsVisibilityIndex) {
                        var otherValue = 0;
                        if (other.ColumnsVisibilityIndex.TryGetValue(item.Key, out otherValue) && item.Value.Equals(otherValue)) {
                            continue;
                        }
                        areDifferent = true;
                        break;
                    }
                    if (!areDifferent) {
                        areEquals = true;
                    }
                }
                if (!areEquals) {
                    return false;
                }
                // Rows are checked with the same rule as columns.
                areEquals = RowsVisibilityIndex == null && other.RowsVisibilityIndex == null;
                if (RowsVisibilityIndex != null && other.RowsVisibilityIndex != null && RowsVisibilityIndex.Count == other.RowsVisibilityIndex.Count) {
                    var areDifferent = false;
                    foreach (var item in RowsVisibilityIndex) {
                        var otherValue = 0;
                        if (other.RowsVisibilityIndex.TryGetValue(item.Key, out otherValue) && item.Value.Equals(otherValue)) {
                            continue;
                        }
                        areDifferent = true;
                        break;
                    }
                    if (!areDifferent) {
                        areEquals = true;
                    }
                }
                if (!areEquals) {
                    return false;
                }
                return true;
            }
            // Null, or an object that isn't a TableAnnotationLayout, is never equal.
            return false;
        }
    }
}
