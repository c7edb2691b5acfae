/*
 * Writes the annotations of the active 3D model sheet into an SVGFile, reading them through the
 * running application's active document. Export checks that this context exists, then runs two
 * passes over the same annotation collection. The first pass writes white halo outlines into
 * nested groups, and the second writes the annotations themselves with their text and images.
 * Detail views are skipped in the second pass and handed to DetailViewsExporter at the end.
 */
using Autodesk.Catalyst.Components.Annotations.Convertor;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Utility
{
    /// <summary>
    /// Stateless helper; only the static Export entry point is public, and each call builds its
    /// convertors and groups from scratch.
    /// </summary>
    public class AnnotationsExporter
    {
        /// <summary>
        /// Exports all annotations belonging to the active sheet into a SVGFile object
        /// </summary>
        /// <param name="svgFile"></param>
        public static void Export(SVGFile svgFile)
        {
            // Any missing piece of context (file, application, model document or 3D sheet) makes
            // the export a silent no-op rather than an error.
            if (svgFile == null) return;
            Application app = Application.ApplicationInstance;
            if (app == null) return;
            ModelDocument modelDocument = app.ActiveDocument as ModelDocument;
            if (modelDocument == null) return;
            ModelSheet3D modelSheet3D = modelDocument.ActiveModelSheet as ModelSheet3D;
            if (modelSheet3D == null) return;

            // Halos go first, so the halo group is saved to the file before any annotation
            // element.
            ExportAnnotationHalos(modelSheet3D, svgFile);
            ExportAnnotations(modelSheet3D, svgFile);
        }

        /// <summary>
        /// Exports all annotation halos belonging to the active sheet into a SVGFile object
        /// </summary>
        /// <param name="sheet3D"></param>
        /// <param name="svgFile"></param>
        private static void ExportAnnotationHalos(ModelSheet3D sheet3D, SVGFile svgFile)
        {
            //halo export
            AnnotationHaloConvertor annotationHaloConvertor = new AnnotationHaloConvertor();

            // The outer group is created first but receives the four typed sub-groups only after
            // the loop, so each sub-group is already filled when it is nested; all four are added
            // even when empty.
            SVGGroup generalHaloGroup = new SVGGroup(svgFile, "Annotation_Halos", false);
            SVGGroup calloutHaloGroup = new SVGGroup(svgFile, "Callout_Halos", false);
            SVGGroup labelHaloGroup = new SVGGroup(svgFile, "Label_Halos", false);
            SVGGroup detailViewHaloGroup = new SVGGroup(svgFile, "DetailView_Halos", false);
            SVGGroup arrowHaloGroup = new SVGGroup(svgFile, "Arrow_Halos", false);

            foreach (Annotation annotation in sheet3D.Model.ComponentInstance.Child.Annotations)
            {
                // Only visible annotations with the Halo flag produce outlines here.
                if (annotation.Visibility && annotation.Halo)
                {
                    foreach (EntityContainer entityConatainer in annotationHaloConvertor.Convert(annotation))
                    {
                        IList<SVGElement> elements = Entity2d2SVGElement.ConvertEntity2d2SVGElement(entityConatainer.Entities, entityConatainer.Matrix, svgFile);
                        foreach (SVGElement element in elements)
                        {
                            // Each halo element is stroked white, using the container's line width
                            // interpreted in points.
                            element.StrokeColor = Color.White;
                            element.StrokeWidth = entityConatainer.LineWidth;
                            element.StrokeWidthUnits = "pt";
                            // The type checks run in this order and the first match wins. Elements
                            // of an annotation matching none of the four types are put in no
                            // group, so they are not saved.
                            if (annotation is DetailView)
                                detailViewHaloGroup.AddElement(element);
                            else if (annotation is Label)
                                labelHaloGroup.AddElement(element);
                            else if (annotation is Callout)
                                calloutHaloGroup.AddElement(element);
                            else if (annotation is Arrow)
                                arrowHaloGroup.AddElement(element);
                        }
                    }
                }
            }

            // Fixes the order of the sub-groups inside the saved halo group: detail views, labels,
            // callouts, arrows.
            generalHaloGroup.AddElement(detailViewHaloGroup);
            generalHaloGroup.AddElement(labelHaloGroup);
            generalHaloGroup.AddElement(calloutHaloGroup);
            generalHaloGroup.AddElement(arrowHaloGroup);
            svgFile.SaveElement(generalHaloGroup);
        }

        /// <summary>
        /// Exports annotations of the active sheet into a SVGFile object
        /// </summary>
        /// <param name="sheet3D"></param>
        /// <param name="svgFile"></param>
        private static void ExportAnnotations(ModelSheet3D sheet3D, SVGFile svgFile)
        {
            //annotation export
            List<Annotation> detailViewList = new List<Annotation>();
            // One convertor instance serves the loop and is also passed on to the detail view
            // export at the end.
            AnnotationConvertor annotationConvertor = new AnnotationConvertor();
            IList<SVGElement> elements;
            foreach (Annotation annotation in sheet3D.Model.ComponentInstance.Child.Annotations)
            {
                if (annotation.Visibility)
                {
                    // Detail views are only collected here; their output is produced afterwards by
                    // DetailViewsExporter, after every other annotation.
                    if (annotation is DetailView)
                    {
                        detailViewList.Add(annotation);
                        continue;
                    }

                    foreach (EntityContainer entityConatainer in annotationConvertor.Convert(annotation))
                    {
                        elements = Entity2d2SVGElement.ConvertEntity2d2SVGElement(entityConatainer.Entities, entityConatainer.Matrix, svgFile);
                        //set svg element attributes
                        foreach (SVGElement element in elements)
                        {
                            element.FillColor = entityConatainer.FillColor;
                            // Every fill is reduced to black or white. Only a black with nonzero
                            // alpha stays black: (0,0,0,255) becomes Black, while (0,0,0,0) and
                            // any other color, for example (255,0,0,255), become White.
                            if (element.FillColor.R == 0 && element.FillColor.G == 0 && element.FillColor.B == 0 && element.FillColor.A == 0)
                                element.FillColor = Color.White;
                            else if (element.FillColor.R == 0 && element.FillColor.G == 0 && element.FillColor.B == 0 && element.FillColor.A != 0)
                                element.FillColor = Color.Black;
                            else
                                element.FillColor = Color.White;

                            element.StrokeWidth = entityConatainer.LineWidth;
                            element.StrokeColor = Color.Black;
                            // Each element is saved directly to the file, not grouped, in the
                            // order the convertor returns them.
                            svgFile.SaveElement(element);
                        }

                        //export text
                        if (entityConatainer.TextInformation != null)
                        {
                            // All spans share the text's font settings, and the text itself is
                            // always filled black.
                            SVGText svgText = new SVGText(svgFile);
                            svgText.FontSize = entityConatainer.TextInformation.FontSize;
                            svgText.Position = entityConatainer.TextInformation.Position;
                            svgText.Font = entityConatainer.TextInformation.Font;
                            svgText.FillColor = Color.Black;
                            svgText.Bold = entityConatainer.TextInformation.Bold;
                            svgText.Italic = entityConatainer.TextInformation.Italic;
                            svgText.Underline = entityConatainer.TextInformation.Underline;

                            int index = 0;
                            foreach (TextFrame textFrame in entityConatainer.TextInformation.TextFrames)
                            {
                                SVGTextSpan span = new SVGTextSpan(svgFile);
                                span.Text = textFrame.Text;
                                // The spans are shifted right and up by a quarter line height.
                                // Each frame moves one full line height further down. With
                                // LineHeight 12 and Position (100, 50), the spans sit at x 103 and
                                // y 47, 59, 71.
                                float offsetX = entityConatainer.TextInformation.LineHeight / 4;
                                float offsetY = -entityConatainer.TextInformation.LineHeight / 4;
                                span.X = (float)entityConatainer.TextInformation.Position.x + offsetX;
                                span.Y = (float)((entityConatainer.TextInformation.LineHeight * (index)) + entityConatainer.TextInformation.Position.y) + offsetY;
                                svgText.AddTextSpan(span);
                                index++;
                            }
                            // The text is saved after the container's shape elements.
                            svgFile.SaveElement(svgText);
                        }

                        //export image
                        if (entityConatainer.ImageInformation != null)
                        {
                            SVGImage svgImage = new SVGImage(svgFile);
                            svgImage.Positon = entityConatainer.ImageInformation.Position;
                            svgImage.Image = entityConatainer.ImageInformation.Image;
                            svgImage.Size = entityConatainer.ImageInformation.Size;
                            // A clip path is attached only when the image has clip entities. They
                            // are converted with the same matrix as the container's shapes.
                            if (entityConatainer.ImageInformation.ClipPath.Count > 0)
                            {
                                SVGClipPath clipPath = new SVGClipPath(svgFile);
                                SVGPath path = Entity2d2SVGElement.Entities2SVGPath(entityConatainer.ImageInformation.ClipPath, entityConatainer.Matrix, svgFile);
                                clipPath.Path = path;
                                // A fresh GUID keeps each clip path's id distinct from the others
                                // written to the file.
                                clipPath.Id = Guid.NewGuid().ToString();
                                svgImage.ClipPath = clipPath;
                            }
                            svgFile.SaveElement(svgImage);
                        }
                    }
                }
            }
            // Runs once, after all other visible annotations are written. It receives every
            // visible detail view, or an empty list if there were none.
            DetailViewsExporter.Export(svgFile, detailViewList, annotationConvertor);
        }
    }
}
