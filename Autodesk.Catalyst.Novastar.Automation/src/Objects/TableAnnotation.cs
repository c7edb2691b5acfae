using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Annotations.Objects;
using AnnotationsTableAnnotation = Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation;

namespace Autodesk.Catalyst.Novastar.Automation
{
    /// <summary>
    /// A table annotation (parts list) of the program, kept in its root: its id in the document, the
    /// headings of its visible columns and its visible rows, in the order they show.
    /// </summary>
    [ComVisible(true), Guid("9D3A7F25-61C8-4E0B-B2F4-8C5E1A7D3069"), ProgId("Catalyst.TableAnnotation")]
    public unsafe class TableAnnotation
    {
        private TableAnnotationRoot* mRoot;

        internal TableAnnotation(AnnotationsTableAnnotation tableAnnotation)
        {
            mRoot = (TableAnnotationRoot*)Marshal.AllocHGlobal(sizeof(TableAnnotationRoot));
            ModuleGlobals.InitTableAnnotationRoot(mRoot);
            ModuleGlobals.SetTableAnnotationRoot(mRoot, tableAnnotation);
        }

        ~TableAnnotation()
        {
            ModuleGlobals.FreeTableAnnotationRoot(mRoot);
            Marshal.FreeHGlobal((IntPtr)mRoot);
        }

        /// <summary>
        /// The identifier the table keeps in its document's storage, the same after the file is
        /// saved and opened again.
        /// </summary>
        public string UniqueId
        {
            get { return ModuleGlobals.GetTableAnnotationRoot(mRoot).UniqueID.ToString(); }
        }

        public object[] SortedVisibleCanvasColumns
        {
            get
            {
                List<object> headings = new List<object>();
                foreach (CanvasColumn column in ModuleGlobals.GetTableAnnotationRoot(mRoot).SortedVisibleCanvasColumns())
                    headings.Add(column.DisplayName);
                return headings.ToArray();
            }
        }

        /// <summary>
        /// The rows of the current page, each the values of its visible cells: a text, or a
        /// picture as a PNG file's bytes.
        /// </summary>
        public object[] SortedVisibleCanvasRows
        {
            get
            {
                AnnotationsTableAnnotation table = ModuleGlobals.GetTableAnnotationRoot(mRoot);
                List<object> rows = new List<object>();
                foreach (CanvasRow row in table.SortedVisibleCanvasRows(true))
                {
                    List<object> values = new List<object>();
                    foreach (CanvasColumn column in table.SortedVisibleCanvasColumns())
                    {
                        CanvasCell cell = table.GetCell(row.RowID, column.ColumnID);
                        object value = null == cell ? null : cell.Value;
                        Image picture = value as Image;
                        if (null != picture)
                        {
                            using (MemoryStream stream = new MemoryStream())
                            {
                                picture.Save(stream, ImageFormat.Png);
                                value = stream.ToArray();
                            }
                        }
                        values.Add(null == value ? string.Empty : value);
                    }
                    rows.Add(values.ToArray());
                }
                return rows.ToArray();
            }
        }
    }
}
