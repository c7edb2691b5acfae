/*
 * Writes each detail view of the active model sheet into an SVG file as a clipped, moved and
 * optionally scaled copy of the sheet's geometry and annotations. The public Export walks the list
 * and takes the view from the active sheet's scene. For each detail view, the private Export may
 * write hidden geometry under the snapshot's trait layer, then the fence shape, then a clip path.
 * It then builds a group clipped by that path, holding use references, halos and the annotation
 * group. Transform strings move the source anchor's pixel position onto the detail view's pixel
 * position. The static bUseOGSWay and transOptions fields must be set before Export runs, because
 * every export reads them.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Annotations.Convertor;
using Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Display.Renderer;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Utility
{
    /// <summary>
    /// Stateless helpers, apart from the two public static fields that configure every export.
    /// </summary>
    class DetailViewsExporter
    {
        /// <summary>
        /// Chooses how geometry is exported and which group ids the later use elements point at.
        /// Both choices read the same flag within one call, so the exported ids and the references
        /// stay in step.
        /// </summary>
        public static bool bUseOGSWay = false;
        /// <summary>
        /// Passed unchanged to the geometry export calls; the caller sets it before Export.
        /// </summary>
        public static TranslatorExportOptions transOptions = null;

        /// <summary>
        /// export all detail view as clip path
        /// </summary>
        /// <param name="convertor"> it should be a instant with same view and document</param>
        public static void Export(SVGFile svgFile, List<Annotation> detailViews, AnnotationConvertor convertor)
        {
            // Missing inputs end the export quietly, with nothing written to the file.
            if (null == svgFile || null == detailViews || null == convertor)
            {
                return;
            }

            // The convertor is expected to work on this same document and view, so the pixel
            // positions computed here and its converted entities share one window space.
            IView view = (Application.ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;
            if (null == view)
            {
                return;
            }

            // The loop index becomes the clip path id ("DetailView_0", "DetailView_1", ...). A
            // non-DetailView annotation is skipped by the inner Export but still uses up an index,
            // so the ids can have gaps.
            for (int i = 0; i < detailViews.Count; i++)
            {
                Export(svgFile, detailViews[i], convertor, view, i);
            }


        }

        /// <summary>
        /// Joins the entities of every path in the detail view's shape profile into one SVG path.
        /// It moves that path to the detail view's window position and saves it as a clip path
        /// whose id matches the url built by FormatClipPathAttributeValue. It returns false when
        /// the path conversion yields null, and the caller then drops this detail view.
        /// </summary>
        private static bool BuildClipPath(SVGFile svgFile, DetailView detailView, IView view, int id)
        {
            if (null == svgFile || null == detailView || null == view)
            {
                return false;
            }

            SVGClipPath svgClipPath = new SVGClipPath(svgFile);
            List<Entity2d> detailEnts = new List<Entity2d>();
            // Entities from all paths are appended in order, so a shape with several paths becomes
            // a single clip outline.
            foreach (Path path in detailView.Shape.Profile.Paths)
            {
                detailEnts.AddRange(path.Entities);
            }

            EntityContainer ec = new EntityContainer(detailEnts);
            Point2d p2dPosInWindow = view.WorldToWindow(detailView.Position);

            // The matrix holds only a translation, so the shape is placed at the detail view's
            // pixel position without scaling. For example, a position at pixel (200,150) moves
            // every entity by (200,150).
            Matrix2d mat = Matrix2d.Identity;
            mat.setTranslation(p2dPosInWindow);
            ec.Matrix = mat;

            SVGPath svgClipPathEnts = Entity2d2SVGElement.Entities2SVGPath(ec.Entities, ec.Matrix, svgFile);
            if (null == svgClipPathEnts)
            {
                return false;
            }

            SVGClipPath newClipPath = new SVGClipPath(svgFile);
            newClipPath.Path = svgClipPathEnts;
            // The id must equal the one FormatClipPathAttributeValue(id) builds, or the detail
            // view group's clip-path reference finds nothing.
            newClipPath.Id = CalculateDetailViewID(id);

            svgFile.SaveElement(newClipPath);
            return true;
        }

        /// <summary>
        /// For id 3 this gives "DetailView_3"; the clip path and its url reference both come from
        /// here.
        /// </summary>
        private static string CalculateDetailViewID(int id)
        {
            return "DetailView_" + id.ToString();
        }

        /// <summary>
        /// position of detailview anchor in window pixel
        /// </summary>
        private static Point2d? GetAnchorPointInPixel(DetailView detailView, IView view)
        {
            if (null == detailView || null == view)
            {
                return null;
            }

            // The snapshot mask's visible-window position is in device units of the document's
            // default model window. It goes device to world there, then world to window pixels of
            // the export view, so the anchor and GetPositionInPixel share one pixel space.
            Autodesk.Catalyst.Components.Core.Math.Point3d p3dPosInRealWrold
                = detailView.Document.DefaultModelWindow.DeviceToWorld(detailView.DetailViewSnapshot.DetailViewMask.DetailViewVisibleWindow.Position);

            Point2d? p2dPosInPixle = view.WorldToWindow(p3dPosInRealWrold);
            return p2dPosInPixle;
        }

        /// <summary>
        /// Pixel position of the detail view itself; null only when an input is null.
        /// </summary>
        private static Point2d? GetPositionInPixel(DetailView detailView, IView view)
        {
            if (null == detailView || null == view)
            {
                return null;
            }
            Point2d? p2dPosInPixle = view.WorldToWindow(detailView.Position);
            return p2dPosInPixle;
        }

        /// <summary>
        /// Builds "translate(t) scale(S)" with t = position - S * anchor. SVG applies the scale
        /// first, so the anchor pixel a maps to t + S*a = position. With bConsiderScale false, S is
        /// 1 and the transform is a plain shift. The result is null when either pixel position
        /// cannot be found.
        /// </summary>
        private static string CalculateTransformAttributeValue(DetailView detailView, IView view, bool bConsiderScale = true)
        {
            if (null == detailView || null == view)
            {
                return null;
            }

            Point2d? p2dAnchorPosInPixel = GetAnchorPointInPixel(detailView, view);
            if ((!p2dAnchorPosInPixel.HasValue) || (!p2dAnchorPosInPixel.HasValue))
            {
                return null;
            }

            Point2d? p2dPosInPixle = GetPositionInPixel(detailView, view);
            if ((!p2dPosInPixle.HasValue) || (!p2dPosInPixle.HasValue))
            {
                return null;
            }

            // Example: anchor (100,50), position (400,300), scale 2 give translate(200,200)
            // scale(2,2). The anchor then lands at (200+200, 200+100) = (400,300). Without scale
            // the result is translate(300,250) scale(1,1).
            double dTranslateX = 0.0;
            double dTranslateY = 0.0;
            double dXScale = 1.0;
            double dYScale = 1.0;
            // The detail view's single Scale value is used for both axes, so the copy is scaled
            // evenly.
            if (bConsiderScale)
            {
                dXScale = detailView.Scale;
                dYScale = detailView.Scale;
            }
            //NOTE: it is come from a inverse math calculation.
            //0 = CP - pos + S*CP - (a-CP)
            dTranslateX = p2dPosInPixle.Value.x - dXScale * p2dAnchorPosInPixel.Value.x;
            dTranslateY = p2dPosInPixle.Value.y - dYScale * p2dAnchorPosInPixel.Value.y;

            return FormatTransformAttributeValue(dTranslateX, dTranslateY, dXScale, dYScale);
        }

        /// <summary>
        /// Only LinearArrow and CircularArrow are drawn scaled inside a detail view. Label, Callout
        /// and every other type keep their size and are only shifted. The Label/Callout test runs
        /// first, so it wins for any type that would match both tests.
        /// </summary>
        private static bool IsAnnotationNeedScaleInDetailView(Annotation annotation)
        {
            if (annotation is Label || annotation is Callout)
            {
                return false;
            }
            if (annotation is LinearArrow || annotation is CircularArrow)
            {
                return true;
            }

            return false;
        }

        private static string FormatTransformAttributeValue(double dTranslateX, double dTranslateY, double dXScale, double dYScale)
        {

            // A fixed en-US culture forces '.' as the decimal point. A comma-decimal system
            // culture would otherwise write text such as "translate(1,5,2)", which an SVG parser
            // reads as different numbers. For example, (12.5, -3, 2, 2) gives "translate(12.5,-3)
            // scale(2,2)".
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
            string positionInfo = "translate(" + dTranslateX.ToString(ci) + "," + dTranslateY.ToString(ci) + ")";
            string scaleInfo = "scale(" + dXScale.ToString(ci) + "," + dYScale.ToString(ci) + ")";
            string finalTransformAttribueInfo = positionInfo + " " + scaleInfo;
            return finalTransformAttribueInfo;
        }

        /// <summary>
        /// For id 2 this gives "url(#DetailView_2)", which points at the clip path BuildClipPath
        /// saved with the same id.
        /// </summary>
        private static string FormatClipPathAttributeValue(int referenceClipPathID)
        {
            return "url(#" + CalculateDetailViewID(referenceClipPathID) + ")";
        }

        /// <summary>
        /// Order matters here. Geometry is written first, then the fence, then the clip path, then
        /// the clipped group that refers to them through use elements and the clip-path url.
        /// Non-DetailView annotations return at once. A failure of the fence or clip path step
        /// returns before any group is saved.
        /// </summary>
        private static void Export(SVGFile svgFile, Annotation annotation, AnnotationConvertor convertor, IView view, int id)
        {
            if (null == svgFile || null == annotation || null == convertor || null == view)
            {
                return;
            }

            DetailView detailView = annotation as DetailView;
            if (null == detailView)
            {
                return;
            }

            // When true, geometry is regenerated for this detail view under its snapshot.
            // Otherwise the shared geometry group from GeometryExporter is referenced instead.
            bool bNeedReExport = IsGeometryNeedReExport(detailView);

            //Step 1: output geometry
            //Step 1.1: Get Geometry from document
            if (bNeedReExport)
            {
                Application app = Catalyst.Components.Framework.Objects.Application.ApplicationInstance;
                TraitSystem traitSystem = app.ActiveDocument.ActiveSheet.TraitSystem;
                // The geometry export runs with the snapshot's trait layer active. The value
                // returned here decides the restore step below: it is reactivated when it is
                // non-null, and the layer is popped otherwise.
                TraitLayer traitLayer = traitSystem.ActivateTraitLayer(detailView.DetailViewSnapshot);
                // The name DisplayName + " Geometry" is the id that the use element in the
                // bUseOGSWay branch refers to.
                SVGGroup svgGeometryGroup = new SVGGroup(svgFile, detailView.DisplayName + " Geometry", true);

                if (bUseOGSWay)
                {
                    // The scene's display list is compiled and handed to the renderer before
                    // publishing, so the OGS publish step has compiled display data to read.
                    DisplayList displayList = detailView.Document.ActiveModelSheet.Scene.CompileDisplay();
                    ModelWindow mw = Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument.DefaultWindow as Catalyst.Components.Model.Objects.ModelWindow;
                    mw.Renderer.AfterRenderCompile(displayList, false, false);
                    GeometryExporter.PublishGeometryInformationByOGS(svgFile, transOptions, svgGeometryGroup);
                    // The whole group is later drawn through a transform scaled by Scale, so a
                    // stroke of 1/Scale shows as 1. For example, Scale 2 gives 0.5, which renders
                    // as 1.
                    svgGeometryGroup.StrokeWidth = 1.0 / detailView.Scale;
                    SVGGroup svgHiddenGeometryGroup = new SVGGroup(svgFile);
                    svgHiddenGeometryGroup.Visible = false;
                    // Wrapping the geometry in an invisible group keeps it in the file as a use
                    // target without drawing it on its own.
                    svgHiddenGeometryGroup.AddElement(svgGeometryGroup);
                    svgFile.SaveElement(svgHiddenGeometryGroup);
                }
                else
                {
                    // The use elements later refer to DisplayName + " Geometry InternalEdge" and "
                    // Geometry SilhouetteEdge" in this branch. The group is hidden so it appears
                    // only through those references.
                    GeometryExporter.ExportByIDW(svgFile, svgGeometryGroup, transOptions, detailView.Scale);
                    //hidden it.
                    svgGeometryGroup.Visible = false;
                    svgFile.SaveElement(svgGeometryGroup);
                }

                // Puts back the trait layer state that the activation above replaced, before the
                // next detail view or any later export runs.
                if (null != traitLayer)
                {
                    traitSystem.ActivateTraitLayer(traitLayer);
                }
                else
                {
                    traitSystem.PopTraitLayer();
                }
            }


            //Step 1.2 Save clip path with name, id, path to svg file
            if (!BuildFenceShape(svgFile, detailView, convertor))
            {
                // BuildFenceShape returns false only on null input. On failure the detail view
                // gets neither clip path nor group.
                return;
            }

            if (!BuildClipPath(svgFile, detailView, view, id))
            {
                return;
            }

            //Step 2: handle transform scale by story , and all element which have this clip path without any annotaion is can be ingored
            string transformAttributeValue = null;

            // Everything added to this group is clipped to the outline saved under the same id.
            SVGGroup detailViewGroup = new SVGGroup(svgFile);
            detailViewGroup.ClipPath = FormatClipPathAttributeValue(id);


            //detail view reference geometry
            transformAttributeValue = CalculateTransformAttributeValue(detailView, view);
            // The scaled transform is kept in transformAttributeValue and used again for the arrow
            // group. If a pixel position was unavailable it is null, and the group has no
            // transform.
            SVGGroup referenceViewGroup = new SVGGroup(svgFile);
            referenceViewGroup.Transform = transformAttributeValue;

            SVGUse refGeometryUse;
            if (!bNeedReExport)
            {
                // Use elements do not save their own style, so the referenced group's styling is
                // left to apply.
                refGeometryUse = new SVGUse(svgFile, GeometryExporter.GetSVGGroupIDForGeometry(), 0.0f, 0.0f, -1.0f, -1.0f);
                refGeometryUse.SavingStyleInformation = false;

                referenceViewGroup.AddElement(refGeometryUse);
            }
            else if (bUseOGSWay)
            {
                SVGUse idwRefGeometryUse = new SVGUse(svgFile, detailView.DisplayName + " Geometry", 0.0f, 0.0f, -1.0f, -1.0f);
                idwRefGeometryUse.SavingStyleInformation = false;

                referenceViewGroup.AddElement(idwRefGeometryUse);
            }
            else
            {
                //for internal edge
                SVGUse internalIdwRefGeometryUse = new SVGUse(svgFile, detailView.DisplayName + " Geometry InternalEdge", 0.0f, 0.0f, -1.0f, -1.0f);
                internalIdwRefGeometryUse.SavingStyleInformation = false;
                //for silhouette edge
                SVGUse silhouetteIdwRefGeometryUse = new SVGUse(svgFile, detailView.DisplayName + " Geometry SilhouetteEdge", 0.0f, 0.0f, -1.0f, -1.0f);
                silhouetteIdwRefGeometryUse.SavingStyleInformation = false;

                referenceViewGroup.AddElement(internalIdwRefGeometryUse);
                referenceViewGroup.AddElement(silhouetteIdwRefGeometryUse);
            }
            //add group to detail view group
            detailViewGroup.AddElement(referenceViewGroup);



            //annotation halo
            //NOTE: DetailView and Callout have same coordinate system, no need to handle this second level detail view case.
            SVGGroup annotationHaloGroup = new SVGGroup(svgFile);
            // Label halos stay unscaled: the transform is built with bConsiderScale false, so they
            // are only shifted from the anchor to the detail view position.
            annotationHaloGroup.Transform = CalculateTransformAttributeValue(detailView, view, false);

                SVGUse svgUse = new SVGUse(svgFile, "Label_Halos", 0.0f, 0.0f, -1.0f, -1.0f);
                svgUse.SavingStyleInformation = false;
                annotationHaloGroup.AddElement(svgUse);
            detailViewGroup.AddElement(annotationHaloGroup);

            //new group for arrows, which need to consider detailview extra scale.
            SVGGroup arrowGroup = new SVGGroup(svgFile);
            arrowGroup.Transform = transformAttributeValue;
            // Arrow halos follow the scaled transform, so their stroke is divided by Scale to keep
            // its drawn width.
            arrowGroup.StrokeWidth = 1.0 / detailView.Scale;

                SVGUse svgUse2 = new SVGUse(svgFile, "Arrow_Halos", 0.0f, 0.0f, -1.0f, -1.0f);
                svgUse2.SavingStyleInformation = false;
                arrowGroup.AddElement(svgUse2);
            detailViewGroup.AddElement(arrowGroup);



            //annotation
            SVGGroup annotationGroup = BuildAnnotationGroup(svgFile, convertor, detailView, view, detailViewGroup);
            // By this point BuildAnnotationGroup has already added the callout halo group to
            // detailViewGroup. The annotations are therefore appended after the halos and paint
            // over them.
            detailViewGroup.AddElement(annotationGroup);


            // Saved last, so every child added above is written with it.
            svgFile.SaveElement(detailViewGroup);
        }

        /// <summary>
        /// Converts the detail view annotation itself and saves each resulting element directly in
        /// the file, outside the clipped group, with a black stroke. Fill is normalised:
        /// transparent black (all channels 0) becomes white, opaque black (RGB 0, alpha non-zero)
        /// stays black, and any other colour becomes white. For example, ARGB(255,0,0,0) gives
        /// black and ARGB(255,200,0,0) gives white.
        /// </summary>
        private static bool BuildFenceShape(SVGFile svgFile, DetailView detailView, AnnotationConvertor convertor)
        {
            if (null == svgFile || null == detailView || null == convertor)
            {
                return false;
            }

            foreach (EntityContainer detailEnt in convertor.Convert(detailView))
            {
                //detail view fence is circle or rectangle, so can not have hole, 1 profile
                IList<SVGElement> svgElements = Entity2d2SVGElement.ConvertEntity2d2SVGElement(detailEnt.Entities, detailEnt.Matrix, svgFile);
                foreach (SVGElement svgElement in svgElements)
                {
                    svgElement.FillColor = detailEnt.FillColor;
                    if (svgElement.FillColor.R == 0 && svgElement.FillColor.G == 0 && svgElement.FillColor.B == 0 && svgElement.FillColor.A == 0)
                    {
                        svgElement.FillColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        if (svgElement.FillColor.R == 0 && svgElement.FillColor.G == 0 && svgElement.FillColor.B == 0 && svgElement.FillColor.A != 0)
                        {
                            svgElement.FillColor = System.Drawing.Color.Black;
                        }
                        else
                        {
                            svgElement.FillColor = System.Drawing.Color.White;
                        }
                    }
                    // Stroke width comes from the container, and stroke colour is forced to black
                    // whatever the source colour was.
                    svgElement.StrokeWidth = detailEnt.LineWidth;
                    svgElement.StrokeColor = System.Drawing.Color.Black;
                    svgFile.SaveElement(svgElement);
                }
            }
            return true;
        }

        /// <summary>
        /// Converts every visible, non-DetailView annotation of the active 3D sheet into SVG groups
        /// positioned for this detail view. It also appends an unscaled group of callout halos to
        /// svgDetailViewGroup. It activates the snapshot's trait layer and fires the Before
        /// draw-image event first. It fires the After event and restores the trait layer at the
        /// end. It returns null, before changing any state, when an input, the application, the
        /// document, the sheet or a pixel position is missing.
        /// </summary>
        public static SVGGroup BuildAnnotationGroup(SVGFile svgFile, AnnotationConvertor convertor, DetailView detailView, IView view, SVGGroup svgDetailViewGroup)
        {
            if (null == svgFile || null == convertor || null == detailView || null == view)
            {
                return null;
            }

            Application app = Application.ApplicationInstance;
            if (null == app)
            {
                return null;
            }

            ModelDocument pDoc = app.ActiveDocument as ModelDocument;
            if (null == pDoc)
            {
                return null;
            }

            ModelSheet3D sheet = pDoc.ActiveModelSheet as ModelSheet3D;
            if (null == sheet)
            {
                return null;
            }

            SVGGroup annotationsGroup = new SVGGroup(svgFile);
            //change to above of anchor detail view should put into anchor detailview
            SVGGroup annotationsHaloGroup = new SVGGroup(svgFile, detailView.DisplayName + "Callout_Halos", false);

            // These early returns come before the trait layer and events are touched, so nothing
            // needs restoring on this path.
            Point2d? p2dAnchorPosInPixel = GetAnchorPointInPixel(detailView, view);
            if ((!p2dAnchorPosInPixel.HasValue) || (!p2dAnchorPosInPixel.HasValue))
            {
                return null;
            }
            Point2d? p2dPosInPixle = GetPositionInPixel(detailView, view);
            if ((!p2dPosInPixle.HasValue) || (!p2dPosInPixle.HasValue))
            {
                return null;
            }


            TraitSystem traitSystem = app.ActiveDocument.ActiveSheet.TraitSystem;
            // Annotation conversion below runs with the snapshot's trait layer active. The same
            // reactivate-or-pop rule as in Export restores it at the end.
            TraitLayer traitLayer = traitSystem.ActivateTraitLayer(detailView.DetailViewSnapshot);

            Application detailViewApplication = detailView.Application;
            ModelWindow modelWindow = detailViewApplication.ActiveDocument.DefaultWindow as ModelWindow;
            ModelWindowEvents events = detailViewApplication.EventManager["Catalyst-Events-ModelWindow"] as ModelWindowEvents;

            // One context is built and fired twice, with Before here and After at the end, so
            // listeners see a matched pair around the conversion.
            DrawImageEventContext context = new DrawImageEventContext(detailViewApplication, modelWindow, new Size(modelWindow.ClientWindowSize.Width - 1, modelWindow.ClientWindowSize.Height),
                                                                      96, DrawImageFlags.RubberBandDisplayList, EventContextTiming.Before);
            events.FireDrawImage(context);

            //do real thing
            foreach (Annotation annotation in sheet.Model.ComponentInstance.Child.Annotations)
            {
                // Hidden annotations are skipped, and so are detail views, which keeps this detail
                // view from drawing other detail views.
                if (annotation.Visibility && (!(annotation is DetailView)))
                {

                    //before convert need adjust leaderpoint
                    bool bNeedRestore = annotation is Callout;
                    // Only callouts get their leader start points moved. bNeedAdjustLeaderPt is
                    // true only when the move actually happened, and only then are the original
                    // points, saved in leader order, written back after conversion.
                    bool bNeedAdjustLeaderPt = false;
                    IList<Point3d> orgStartPts = new List<Point3d>();
                    if (bNeedRestore)
                    {
                        bNeedAdjustLeaderPt = AdjustLeaderPoint(detailView, view, annotation as Callout, ref orgStartPts);
                    }

                    bool bNeedScaleInDetailView = IsAnnotationNeedScaleInDetailView(annotation);

                    // Unscaled annotations use S = 1, so the transform is a plain shift of
                    // position - anchor. For example, anchor (100,50) and position (400,300) give
                    // translate(300,250) scale(1,1).
                    double dXScale = 1.0;
                    double dYScale = 1.0;
                    if (bNeedScaleInDetailView)
                    {
                        dXScale = detailView.Scale;
                        dYScale = detailView.Scale;
                    }

                    double dTranslateX = p2dPosInPixle.Value.x - dXScale * p2dAnchorPosInPixel.Value.x;
                    double dTranslateY = p2dPosInPixle.Value.y - dYScale * p2dAnchorPosInPixel.Value.y;

                    string transformAttributeValue = FormatTransformAttributeValue(dTranslateX, dTranslateY, dXScale, dYScale);

                    //export detail view, leader line, text
                    SVGGroup entityGroup = new SVGGroup(svgFile);
                    // Each entity container becomes one group. Each of its converted elements gets
                    // its own wrapper group that carries the transform and style.
                    foreach (EntityContainer entityContainer in convertor.Convert(annotation))
                    {
                        SVGGroup oneEntityGroup = new SVGGroup(svgFile);
                        //entityContairner maybe slipt to smaller group whose have same line color ,type, width, and same group will be a svg path.
                        IList<SVGElement> svgElements = Entity2d2SVGElement.ConvertEntity2d2SVGElement(entityContainer.Entities, entityContainer.Matrix, svgFile);
                        foreach (SVGElement svgElement in svgElements)
                        {
                            SVGGroup oneSVGElementGroup = new SVGGroup(svgFile);
                            
                            
                            //each element inece can have self transform attribute
                            oneSVGElementGroup.Transform = transformAttributeValue;
                            //UGS lanedscape's pdf file and svg file can not display polygon well, so when fill color is large white, set it to white
                            //but for leader line if it is close, it need to has fill color, so allow black fill.
                            svgElement.FillColor = entityContainer.FillColor;
                            // Same fill rule as the fence: only opaque black stays black,
                            // everything else becomes white.
                            if (svgElement.FillColor.R == 0 && svgElement.FillColor.G == 0 && svgElement.FillColor.B == 0 && svgElement.FillColor.A == 0)
                            {
                                svgElement.FillColor = System.Drawing.Color.White;
                            }
                            else
                            {
                                if (svgElement.FillColor.R == 0 && svgElement.FillColor.G == 0 && svgElement.FillColor.B == 0 && svgElement.FillColor.A != 0)
                                {
                                    svgElement.FillColor = System.Drawing.Color.Black;
                                }
                                else
                                {
                                    svgElement.FillColor = System.Drawing.Color.White;
                                }
                            }
                            svgElement.StrokeWidth = entityContainer.LineWidth;
                            svgElement.StrokeColor = System.Drawing.Color.Black;

                            //for win in svg will display non line color , svg element should not have individual attribute
                            svgElement.SavingStyleInformation = false;


                            // The element no longer saves its own style, so the wrapper group
                            // copies fill, stroke colour, caps and joins from it.
                            oneSVGElementGroup.AddElement(svgElement);
                            //for win svg, halo line may display bit thicker than/under annotation line, so one sulotion is saving the type to following
                            oneSVGElementGroup.FillColor = svgElement.FillColor;
                            oneSVGElementGroup.StrokeColor = svgElement.StrokeColor;
                            oneSVGElementGroup.StrokeLineCap = svgElement.StrokeLineCap;
                            oneSVGElementGroup.StrokeLineJoin = svgElement.StrokeLineJoin;

                            // Scaled annotations have their stroke divided by Scale so it survives
                            // the scale transform. For example, width 2 at Scale 4 is stored as
                            // 0.5 and drawn as 2.
                            oneSVGElementGroup.StrokeWidth = bNeedScaleInDetailView ? svgElement.StrokeWidth / detailView.Scale : svgElement.StrokeWidth;

                            oneEntityGroup.AddElement(oneSVGElementGroup);
                        }
                        entityGroup.AddElement(oneEntityGroup);
                        // Text and image groups are created and added for each container even when
                        // it has no text or image, so some of these groups stay empty.
                        SVGGroup textGroup = new SVGGroup(svgFile);
                        textGroup.Transform = transformAttributeValue;
                        if (entityContainer.TextInformation != null)
                        {
                            SVGText svgText = new SVGText(svgFile);

                            svgText.FontSize = entityContainer.TextInformation.FontSize;
                            svgText.Position = entityContainer.TextInformation.Position;
                            svgText.Font = entityContainer.TextInformation.Font;
                            svgText.FillColor = System.Drawing.Color.Black;
                            svgText.Bold = entityContainer.TextInformation.Bold;
                            svgText.Italic = entityContainer.TextInformation.Italic;
                            svgText.Underline = entityContainer.TextInformation.Underline;

                            // Each text frame becomes one tspan line. With LineHeight 12 and
                            // Position (10,20), frame 0 sits at (13,17) and frame 1 at (13,29).
                            int i = 0;
                            foreach (TextFrame frame in entityContainer.TextInformation.TextFrames)
                            {
                                SVGTextSpan textSpan = new SVGTextSpan(svgFile);
                                textSpan.Text = frame.Text;
                                float fX = entityContainer.TextInformation.LineHeight / 4;
                                float fY = -entityContainer.TextInformation.LineHeight / 4;
                                textSpan.X = (float)(entityContainer.TextInformation.Position.x) + fX;
                                textSpan.Y = (float)(entityContainer.TextInformation.LineHeight * i + entityContainer.TextInformation.Position.y) + fY;
                                svgText.AddTextSpan(textSpan);

                                ++i;
                            }

                            textGroup.AddElement(svgText);
                        }
                        entityGroup.AddElement(textGroup);


                        SVGGroup imageGroup = new SVGGroup(svgFile);
                        imageGroup.Transform = transformAttributeValue;
                        if (entityContainer.ImageInformation != null)
                        {
                            SVGImage svgImage = new SVGImage(svgFile);

                            svgImage.Positon = entityContainer.ImageInformation.Position;
                            svgImage.Image = entityContainer.ImageInformation.Image;
                            svgImage.Size = entityContainer.ImageInformation.Size;
                            // The image clip path uses the container's matrix. Its id is a fresh
                            // GUID, so clip paths of different images never share an id.
                            if (entityContainer.ImageInformation.ClipPath.Count > 0)
                            {
                                SVGClipPath svgImageClipPath = new SVGClipPath(svgFile);
                                SVGPath clipPath = Entity2d2SVGElement.Entities2SVGPath(entityContainer.ImageInformation.ClipPath, entityContainer.Matrix, svgFile);
                                svgImageClipPath.Path = clipPath;
                                svgImageClipPath.Id = System.Guid.NewGuid().ToString();

                                svgImage.ClipPath = svgImageClipPath;
                            }


                            imageGroup.AddElement(svgImage);
                        }
                        entityGroup.AddElement(imageGroup);

                    }
                    annotationsGroup.AddElement(entityGroup);

                    //halo line.
                    AnnotationHaloConvertor haloConvertor = new AnnotationHaloConvertor();
                    // Halo elements get a white stroke in "pt" units. Only those of callouts are
                    // collected into annotationsHaloGroup.
                    if (annotation.Halo)
                    {
                        foreach (EntityContainer entityHaloContainer in haloConvertor.Convert(annotation))
                        {
                            IList<SVGElement> svgElements = Entity2d2SVGElement.ConvertEntity2d2SVGElement(entityHaloContainer.Entities, entityHaloContainer.Matrix, svgFile);
                            foreach (SVGElement svgElement in svgElements)
                            {
                                //for halo no need consider line color, line width, fill color, it will be handled by parent group class.
                                svgElement.StrokeColor = System.Drawing.Color.White;
                                svgElement.StrokeWidth = entityHaloContainer.LineWidth;
                                svgElement.StrokeWidthUnits = "pt"; // from ps, don't know why.
                                if (annotation is Callout)
                                    annotationsHaloGroup.AddElement(svgElement);
                            }
                        }
                    }

                    // Runs after the callout's conversion and halo work, so the model's leader
                    // points change only for the length of this export.
                    if (bNeedAdjustLeaderPt)
                    {
                        RestoreLeaderPoint(annotation as Callout, orgStartPts);
                    }
                }
            }


            //after all groups handle, transform refernece position to group halo, and add group
            {
              //use same logic as others, is making different between halo and others;
                double dTranslateX = p2dPosInPixle.Value.x - p2dAnchorPosInPixel.Value.x;
                // The shift is unscaled, the same as the transform callouts receive, so callout
                // halos line up with their callouts.
                double dTranslateY = p2dPosInPixle.Value.y - p2dAnchorPosInPixel.Value.y;

                annotationsHaloGroup.Transform = FormatTransformAttributeValue(dTranslateX, dTranslateY, 1.0, 1.0);
                annotationsHaloGroup.SavingStyleInformation = false;

                // The halo group joins the caller's group before the returned annotation group
                // does, so halos paint beneath the annotations.
                svgDetailViewGroup.AddElement(annotationsHaloGroup);
            }

            //handle back to origin
            context.Timing = EventContextTiming.After;
            // The After event is fired with the same context as the Before event at the start.
            events.FireDrawImage(context);

            // Restores the trait layer state replaced when the snapshot's layer was activated
            // above.
            if (null != traitLayer)
            {
                traitSystem.ActivateTraitLayer(traitLayer);
            }
            else
            {
                traitSystem.PopTraitLayer();
            }


            return annotationsGroup;
        }

        private static bool IsGeometryNeedReExport(DetailView detailview)
        {
            // Returns true for every detail view, so Export always regenerates geometry.
            return true;
        }


        /// <summary>
        /// Writes the saved start points back by index. When the leader count no longer matches the
        /// saved list, nothing is restored.
        /// </summary>
        private static void RestoreLeaderPoint(Callout callout, IList<Point3d> orgStartPts)
        {
            if (callout.Leaders.Count != orgStartPts.Count)
            {
                return;
            }

            int i = 0;
            foreach (Leader leader in callout.Leaders)
            {
                leader.StartPoint = orgStartPts[i];
                ++i;
            }
        }

        /// <summary>
        /// Moves each leader start point so that, after the callout's unscaled shift by offset =
        /// position - anchor, it lands where the detail view scale puts it. Example: anchor
        /// (100,100), position (300,200) and Scale 2 give an offset of (200,100). A start pixel
        /// (110,120) becomes (310,220), then is scaled about the position to (320,240), then has
        /// the offset removed to give (120,140). That last point is stored back in world
        /// coordinates.
        /// </summary>
        private static bool AdjustLeaderPoint(DetailView detailView, IView view, Callout callout, ref IList<Point3d> orgStartPts)
        {
            Point2d? p2dAnchorPosInPixel = GetAnchorPointInPixel(detailView, view);
            if ((!p2dAnchorPosInPixel.HasValue) || (!p2dAnchorPosInPixel.HasValue))
            {
                return false;
            }
            Point2d? p2dPosInPixle = GetPositionInPixel(detailView, view);
            if ((!p2dPosInPixle.HasValue) || (!p2dPosInPixle.HasValue))
            {
                return false;
            }

            double dTranslateX = p2dPosInPixle.Value.x - p2dAnchorPosInPixel.Value.x;
            double dTranslateY = p2dPosInPixle.Value.y - p2dAnchorPosInPixel.Value.y;
            Vector2d offset = new Vector2d(dTranslateX, dTranslateY);

            foreach (Leader leader in callout.Leaders)
            {
                // The original point is recorded before it is overwritten, in leader order, which
                // is the index order RestoreLeaderPoint relies on.
                orgStartPts.Add(leader.StartPoint);
                Point2d startPtInPixle = view.WorldToWindow(leader.StartPoint);
                //should scale after moving.
                Point2d newStartPt = startPtInPixle + offset;
                Point2d newStartPtWithScale = p2dPosInPixle.Value + detailView.Scale * (newStartPt - p2dPosInPixle.Value);
                Point2d onScaleChangePt = newStartPtWithScale - offset;
                Point3d worldPos = view.WindowToWorld(onScaleChangePt);
                leader.StartPoint = worldPos;

            }
            // Returns true even for a callout with no leaders; the empty list then matches the
            // zero count on restore.
            return true;
        }

    }
}
