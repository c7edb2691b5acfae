/*
 * Produces the 2D edge geometry of the active model sheet for SVG output by one of two routes. The
 * OGS methods wrap a scene pass over the default model window in two adorners and let a flat-image
 * visitor write into the file or a given group. The IDW methods ask SVGSupportUtil for a
 * dictionary whose keys are point lists and whose values flag internal edges. They turn each list
 * into an SVGLine or an SVGPolyline. Every route finds the document and sheet through the static
 * application instance and returns silently when one is missing.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Adorners;
using Autodesk.Catalyst.Novastar.PlugIns.SVG;
using Autodesk.Catalyst.Novastar.PlugIns.SVG.Utility;

using Autodesk.Catalyst.Novastar.Toolkits.InventorOnlyModule;
using InventorOnlyModule;
using Autodesk.Catalyst.Components.Display.Renderer;

using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Utility
{
    public class GeometryExporter
    {


        /// <summary>
        /// This value becomes the geometry group's Id, and the AHL fill appends suffixes to it,
        /// giving "main InternalEdge" and "main SilhouetteEdge".
        /// </summary>
        public static string GetSVGGroupIDForGeometry()
        {
            return "main";
        }

        /// <summary>
        /// This is only a starting value: it is passed by reference to SVGSupportUtil, and the
        /// value left after that call decides which fill method runs.
        /// </summary>
        public static bool UseAHLForVectorOutput()
        {
            return true;
        }

        static Application GetApplication()
        {
            return Application.ApplicationInstance;
        }

        /// <summary>
        /// Get active catalyst document. Might be an illustration document or a model document.
        /// </summary>
        /// <returns></returns>
        static ModelDocument GetActiveDocument()
        {
            Application application = GetApplication();
            if (application == null)
                return null;

            // Returns null when there is no application or the active document is not a
            // ModelDocument; every caller here treats null as nothing to export.
            ModelDocument myActiveDoc = application.ActiveDocument as ModelDocument;

            return myActiveDoc;
        }

        /// <summary>
        /// This utility method is used to get the scene from the active document
        /// </summary>
        /// <returns></returns>
        static ModelSheet3D GetActiveModelSheet()
        {
            // Null when there is no model document or its active sheet is not a ModelSheet3D.
            ModelDocument activeDoc = GetActiveDocument();

            if (activeDoc == null)
                return null;

            // results are stored in subfeatures of the scene, so we need it in place.
            ModelSheet3D modelSheet = activeDoc.ActiveModelSheet as ModelSheet3D;

            return modelSheet;
        }


        /// <summary>
        /// Export the geometry information using a OGS renderer. Puts all geometry stuff in the given group
        /// </summary>
        /// <param name="svgFile">Given SVG file to export the geometry information into</param>
        public static void PublishGeometryInformationByOGS(SVGFile svgFile, TranslatorExportOptions options, SVGGroup svgGeomGroup)
        {
            // A null file or options, a missing model document or a missing 3D sheet each end the
            // call before any adorner is added, so nothing needs removing.
            if (svgFile == null || options == null)
                return;

            ModelDocument activeDocument = GetActiveDocument();
            if (activeDocument == null)
                return;

            ModelSheet3D activeModelSheet = GetActiveModelSheet();
            if (activeModelSheet == null)
                return;

            // The path runs from the scene's top node through the sheet, its component instance
            // and that instance's child down to the child's annotations; the export adorner is
            // attached at that end.
            PathedObject path = new PathedObject();

            path.Push(activeModelSheet.Scene.TopNode);
            path.Push(activeModelSheet);
            path.Push(activeModelSheet.Model.ComponentInstance);
            path.Push(activeModelSheet.Model.ComponentInstance.Child);
            path.Push(activeModelSheet.Model.ComponentInstance.Child.Annotations);

            SVGExportAdorner exportAdorner = new SVGExportAdorner(path);
            // Add this adorner before adding the FaceEdgeTopologyAdorner 
            activeDocument.Adorners.Add(exportAdorner);

            // The topology adorner covers the whole scene from its top node, independent of the
            // annotations path.
            path = new PathedObject(activeModelSheet.Scene.TopNode);
            FaceEdgeTopologyAdorner topoAdorner = new FaceEdgeTopologyAdorner(path);
            activeDocument.Adorners.Add(topoAdorner);

            // The window is the active document's default window cast to ModelWindow; its
            // renderer's scalable 2D generator feeds a visitor that writes into svgGeomGroup
            // rather than straight into the file.
            ModelWindow window = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument.DefaultWindow as ModelWindow;
            FlatImageExportForSVGGroup visitor = new FlatImageExportForSVGGroup(window.Renderer.Scalable2DGenerator, options, svgFile, svgGeomGroup);

            window.PerformSceneProcess(visitor, false, false);

            // Removal runs in reverse order of adding, topology adorner first.
            activeDocument.Adorners.Remove(topoAdorner);

            activeDocument.Adorners.Remove(exportAdorner);
        }

        /// <summary>
        /// Export the geometry information using a OGS renderer. Puts all geometry stuff in the main group of the file
        /// </summary>
        /// <param name="svgFile">Given SVG file to export the geometry information into</param>
        public static void PublishGeometryInformationByOGS(SVGFile svgFile, TranslatorExportOptions options)
        {
            if (svgFile == null || options == null)
                return;

            ModelDocument activeDocument = GetActiveDocument();
            if (activeDocument == null)
                return;

            ModelSheet3D activeModelSheet = GetActiveModelSheet();
            if (activeModelSheet == null)
                return;

            PathedObject path = new PathedObject();

            path.Push(activeModelSheet.Scene.TopNode);
            path.Push(activeModelSheet);
            path.Push(activeModelSheet.Model.ComponentInstance);
            path.Push(activeModelSheet.Model.ComponentInstance.Child);
            path.Push(activeModelSheet.Model.ComponentInstance.Child.Annotations);

            SVGExportAdorner exportAdorner = new SVGExportAdorner(path);
            // Add this adorner before adding the FaceEdgeTopologyAdorner 
            activeDocument.Adorners.Add(exportAdorner);

            path = new PathedObject(activeModelSheet.Scene.TopNode);
            FaceEdgeTopologyAdorner topoAdorner = new FaceEdgeTopologyAdorner(path);
            activeDocument.Adorners.Add(topoAdorner);

            ModelWindow window = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument.DefaultWindow as ModelWindow;
            // Same sequence as the group overload, except that FlatImageExport is given only the
            // file, so geometry goes into the file itself.
            FlatImageExport visitor = new FlatImageExport(window.Renderer.Scalable2DGenerator, options, svgFile);

            window.PerformSceneProcess(visitor, false, false);

            activeDocument.Adorners.Remove(topoAdorner);

            activeDocument.Adorners.Remove(exportAdorner);
        }

        /// <summary>
        /// Export the geometry information using IDW utilities. Puts all geometry stuff in the main group of the file
        /// </summary>
        /// <param name="svgFile">Given SVG file to export the geometry information into</param>
        public static void ExportByIDW(SVGFile svgFile, TranslatorExportOptions options, ref bool bNeedToCreateNewGeoInfo)
        {
            // Only the file is checked; options go on unchecked.
            if (svgFile == null)
                return;

            Application application = GetApplication();
            if (application == null)
                return;

            bool bUseAHLToGenerateGeoInfo = UseAHLForVectorOutput();

            // bNeedToCreateNewGeoInfo travels by reference straight to SVGSupportUtil, so whatever
            // it sets reaches SVGExporter, which uses it to decide whether to dirty the document.
            Dictionary<List<Point2d>, bool> PolyLinesData = SVGSupportUtil.CreateGeometryInformationFromInventor(application, ref bNeedToCreateNewGeoInfo, ref bUseAHLToGenerateGeoInfo);
            // A null result means no geometry, and the file then gets no group at all.
            if (PolyLinesData == null)
                return;

            // Add the main SVG group element            
            SVGGroup svgMainGroup = new SVGGroup(svgFile);

            // Add a child group for geometry information
            SVGGroup svgGeomGroup = new SVGGroup(svgFile);

            // Don't save style information in the polyline element itself
            svgGeomGroup.SavingStyleInformation = false;

            // Add id text for geometry group
            svgGeomGroup.Id = GeometryExporter.GetSVGGroupIDForGeometry();

            // The AHL fill gets a scale of 1.0 here, so stroke widths equal the option values on
            // this route.
            if (bUseAHLToGenerateGeoInfo)
            {
                FillSVGGroupFromAHLResults(PolyLinesData, svgFile, svgGeomGroup, options, 1.0f);
            }
            else
            {
                FillSVGGroupFromIDWResults(PolyLinesData, svgFile, svgGeomGroup);
            }
            
            svgMainGroup.AddElement(svgGeomGroup);

            // Only the outer group is saved; the geometry group was added just above, so it is
            // written as its child.
            svgFile.SaveElement(svgMainGroup);
        }

        /// <summary>
        /// Fills a group the caller owns instead of saving to the file; nothing is saved here, so
        /// writing the group is left to the caller.
        /// </summary>
        public static void ExportByIDW(SVGFile svgFile, SVGGroup svgGroup, TranslatorExportOptions options, float dScale)
        {
            if (svgGroup == null)
                return;

            Application application = GetApplication();
            if (application == null)
                return;

            // The update flag stays local, so this overload never tells its caller whether the
            // document needs an update.
            bool bNeedToUpdateDocument = false;

            bool bUseAHLToGenerateGeoInfo = UseAHLForVectorOutput();

            Dictionary<List<Point2d>, bool> PolyLinesData = SVGSupportUtil.CreateGeometryInformationFromInventor(application, ref bNeedToUpdateDocument, ref bUseAHLToGenerateGeoInfo);
            if (PolyLinesData == null)
                return;

            if (bUseAHLToGenerateGeoInfo)
            {
                FillSVGGroupFromAHLResults(PolyLinesData, svgFile, svgGroup, options, dScale);
            }
            else
            {
                FillSVGGroupFromIDWResults(PolyLinesData, svgFile, svgGroup);
            }
        }

        /// <summary>
        /// Converts each point list to pixel units with a flipped y axis; the internal-edge flag in
        /// the dictionary is not read here, so every edge goes directly into svgGroup.
        /// </summary>
        static void FillSVGGroupFromIDWResults(Dictionary<List<Point2d>, bool> PolyLinesData, SVGFile svgFile, SVGGroup svgGroup)
        {
            ModelDocument activeDoc = GetActiveDocument();
            if (activeDoc == null)
                return;

            // Get pixel size from the active catalyst document:            
            IView currentView = activeDoc.ActiveModelSheet.Scene.View;
            // The pixel size is measured at the view's target point and applied to every point.
            double pixelSize = currentView.GetPixelSize(currentView.Target);

            int nLinesNumber = 0;
            foreach (List<Point2d> polyLine in PolyLinesData.Keys)
            {
                nLinesNumber = polyLine.Count;

                // If line has just two coords, save it as a line instead.
                if (nLinesNumber == 2)
                {
                    // Two-point lists become SVGLine; any other count, including 0 or 1, becomes
                    // an SVGPolyline, which writes no points below two.
                    Point2d point = polyLine[0];
                    Point2d point2 = polyLine[1];

                    // Remove scaling done in silloueteRenderer
                    Point2d p1 = new Point2d(point.x / pixelSize, (currentView.Height / pixelSize) - point.y / pixelSize);
                    // x is divided by the pixel size and y is mirrored against the view height:
                    // with pixel size 0.5, height 100 and point (10, 20), x is 20 and y is 200 -
                    // 40 = 160.
                    Point2d p2 = new Point2d(point2.x / pixelSize, (currentView.Height / pixelSize) - point2.y / pixelSize);

                    SVGLine line = new SVGLine((float)p1.x, (float)p1.y, (float)p2.x, (float)p2.y, svgFile);
                    // Elements here carry no style of their own.
                    line.SavingStyleInformation = false;
                    svgGroup.AddElement(line);
                }
                else
                {

                    SVGPolyline polyline = new Novastar.PlugIns.SVG.Objects.SVGPolyline(svgFile);
                    polyline.SavingStyleInformation = false;
                    int nPointIndex = 0;
                    for (nPointIndex = 0; nPointIndex < nLinesNumber; nPointIndex++)
                    {
                        double x = polyLine[nPointIndex].x / pixelSize;
                        double y = (currentView.Height / pixelSize) - polyLine[nPointIndex].y / pixelSize;

                        Point2d Pixelp = new Point2d(x,y);

                        polyline.AddPoint(Pixelp);
                    }
                    svgGroup.AddElement(polyline);
                }
            }
        }

        /// <summary>
        /// Sorts edges into an internal and a silhouette subgroup of svgGroup, keeping coordinates
        /// as given; both subgroups are appended at the end even when empty, internal first.
        /// </summary>
        static void FillSVGGroupFromAHLResults(Dictionary<List<Point2d>, bool> PolyLinesData, SVGFile svgFile, SVGGroup svgGroup, TranslatorExportOptions options, float dScale)
        {
            ModelDocument activeDoc = GetActiveDocument();
            if (activeDoc == null)
                return;

            // Null here, from null or plain options, leaves widths unset and sends every edge to
            // the internal group.
            SVGTranslatorExportOptions SVGOptions = options as SVGTranslatorExportOptions;

            // The internal edges are saved in such group
            SVGGroup svgInternalGroup = new SVGGroup(svgFile, svgGroup.Id + " InternalEdge", true);

            // The silhouette edges are saved in such group
            SVGGroup svgSilhouetteGroup = new SVGGroup(svgFile, svgGroup.Id + " SilhouetteEdge", true);

            // Widths are divided by dScale: SilhouetteEdgeWidth 3 with dScale 1.5 gives 2, and a
            // zero dScale gives an infinite width, since this is float division.
            if (SVGOptions != null)
            {
                svgInternalGroup.StrokeWidth = SVGOptions.InternalEdgeWidth / dScale;
                svgSilhouetteGroup.StrokeWidth = SVGOptions.SilhouetteEdgeWidth / dScale;
            }


            int nLinesNumber = 0;
            foreach (List<Point2d> polyLine in PolyLinesData.Keys)
            {
                nLinesNumber = polyLine.Count;

                // If line has just two coords, save it as a line instead.
                if (nLinesNumber == 2)
                {
                    Point2d pointStart = polyLine[0];
                    Point2d pointEnd = polyLine[1];
                 
                    SVGLine line = new SVGLine((float)pointStart.x, (float)pointStart.y, (float)pointEnd.x, (float)pointEnd.y, svgFile);
                    line.SavingStyleInformation = false;
                    if (SVGOptions != null)
                    {
                        // The lookup uses the same list instance taken from Keys, so it finds the
                        // entry even though List keys compare by reference.
                        bool bIsInternalEdge = PolyLinesData[polyLine];
                        if (bIsInternalEdge)
                        {
                            svgInternalGroup.AddElement(line);
                        }
                        else
                        {
                            svgSilhouetteGroup.AddElement(line);
                        }
                    }
                    else
                    {
                        svgInternalGroup.AddElement(line);
                    }
                }
                else
                {

                    SVGPolyline polyline = new SVGPolyline(svgFile);
                    polyline.SavingStyleInformation = false;

                    // Defaults to internal so that polylines, like lines, go to the internal group
                    // when no SVG options are given.
                    bool bIsInternalEdge = true;
                    if (SVGOptions != null)
                    {
                        bIsInternalEdge = PolyLinesData[polyLine];
                    }

                    int nPointIndex = 0;
                    for (nPointIndex = 0; nPointIndex < nLinesNumber; nPointIndex++)
                    {
                        // Points are copied unchanged, unlike the IDW fill, which rescales by
                        // pixel size and flips y.
                        double x = polyLine[nPointIndex].x;
                        double y = polyLine[nPointIndex].y;

                        Point2d Pixelp = new Point2d(x, y);

                        polyline.AddPoint(Pixelp);
                    }
                    if (bIsInternalEdge)
                    {
                        svgInternalGroup.AddElement(polyline);
                    }
                    else
                    {
                        svgSilhouetteGroup.AddElement(polyline);
                    }
                }
            }
            svgGroup.AddElement(svgInternalGroup);
            svgGroup.AddElement(svgSilhouetteGroup);
        }
    
    }
}
