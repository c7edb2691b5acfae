/*
 * Runs an SVG export of the active illustration document. It clears the shared outcome list and
 * picks the OGS or IDW geometry route from the options. It keeps the document's vector-mode
 * setting in step with the options, then writes annotations and closes the file. Success depends
 * only on whether an error outcome was recorded during the run.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using System.Drawing;
using Autodesk.Catalyst.Components.Model.Adorners;
using Autodesk.Catalyst.Novastar.PlugIns.SVG.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Display.Renderer;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
    class SVGExporter
    {
        TranslatorExportOptions mOptions;
        Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        public SVGExporter(Autodesk.Catalyst.Components.Framework.Objects.Application application, TranslatorExportOptions options)
        {
            mOptions = options;
            mApplication = application;
        }
        
        public bool Export()
        {
            SVGFile file = new SVGFile(mOptions.FileName, Rectangle.Empty);
            OutcomeManager resutls = OutcomeManager.Instance;
            // Clearing first means errors left from earlier operations cannot make this export
            // report failure.
            resutls.ClearOutcomes();

            // Plain TranslatorExportOptions give null here, and both flags then default to true,
            // matching the defaults of SVGTranslatorExportOptions.
            SVGTranslatorExportOptions extOptions = mOptions as SVGTranslatorExportOptions;
            bool bUseOGSWayToPublish = extOptions == null ? true : extOptions.UseOGSWayToPubish;
            bool bSaveWithVectorMode = extOptions == null ? true : extOptions.SaveWithVectorMode;
            IllustrationDocument myIllDoc = mApplication.ActiveDocument as IllustrationDocument;
            // Only for the illustration documents, we can get the publish information about current model sheet;
            if (myIllDoc == null)
                return false;
            
            if (!bUseOGSWayToPublish)
            {
                // Set by the geometry export through its ref parameter; it only matters when
                // vector mode is already on and unchanged.
                bool bNeedToUpdateDocument = false;
                // This is the IDW way to generate the geometry information about current model sheet.
                GeometryExporter.ExportByIDW(file, mOptions, ref bNeedToUpdateDocument);

                // Update the Vector output mode for illustration document.
                if (bSaveWithVectorMode != myIllDoc.SaveWithVectorMode)
                {
                    // A changed vector mode always marks the document dirty. Otherwise the
                    // document is dirtied only when vector mode stays on and the geometry export
                    // asked for an update. Example: option true, document true, flag true gives
                    // one Dirty call.
                    myIllDoc.SaveWithVectorMode = bSaveWithVectorMode;
                    myIllDoc.Dirty();
                }
                else if (myIllDoc.SaveWithVectorMode)
                {
                    if (bNeedToUpdateDocument)
                    {
                        myIllDoc.Dirty();
                    }
                }
            }
            else
            {
                 // The OGS route reports no update flag, so only a change of vector mode dirties
                 // the document here.
                 GeometryExporter.PublishGeometryInformationByOGS(file, mOptions);
                 if (bSaveWithVectorMode != myIllDoc.SaveWithVectorMode)
                 {
                     myIllDoc.SaveWithVectorMode = bSaveWithVectorMode;
                     myIllDoc.Dirty();;
                 }
                 
            }

            DetailViewsExporter.bUseOGSWay = bUseOGSWayToPublish;
            DetailViewsExporter.transOptions = mOptions;

            AnnotationsExporter.Export(file);

            file.Close();
            if (resutls.HasErrorOutcomes())
                return false;


            return true;
        }

    }
}
