/*
 * Exports the publish result through a translator chosen by the output file's extension. The
 * constructor registers the application's SVG translator under ".svg". OnPublish lower-cases the
 * file's extension, looks up the translator, copies the file name and vector and edge settings
 * into the SVG export options, and calls Export. The status bar text, progress bar and busy cursor
 * are set for the duration of the call. They are restored in finally, including when the method
 * returns early.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Objects
{
    public class VectorPublisher : Publisher
    {
        /// <summary>
        /// Keys are lower-case extensions with a leading dot, matching the lower-cased output of
        /// Path.GetExtension.
        /// </summary>
        private Dictionary<string, Translator> mExtention2Translator = new Dictionary<string, Translator>();

        public VectorPublisher( Application application )
            : base( application )
        {
            mExtention2Translator.Add( Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn.Statics.SVG, base.Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.SVG.UniqueIdentifier] );
        }

        #region properties
        public override string UniqueIdentifier
        {
            get
            {
                return Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn.Globals.VectorPublisher;
            }
        }
        #endregion

        #region methods
        protected override void OnPublish( PublishOptions options )
        {
            VectorPublishOptions vectorOptions = options as VectorPublishOptions;

            AnimatedBusyCursor busyCursor = new AnimatedBusyCursor( Application.ApplicationInstance.ActiveDocument );
            // The current status text is saved so that finally can restore it after the export.
            String statusBarText = base.Application.StatusBarText;
            base.Application.ControlManager.StatusBar.Text = Properties.Resources.PublishVectorProcessStatusBarText + vectorOptions.FileName;
            base.Application.ControlManager.ProgressBar.Visible = true;
            busyCursor.Start();

            try
            {
                if( vectorOptions == null && vectorOptions.FileName == String.Empty )
                {
                    return;
                }

                // For example, "plan.SVG" gives ".svg", which matches the registered key.
                String extension = System.IO.Path.GetExtension( vectorOptions.FileName ).ToLower();

                Translator translator = null;
                // An unregistered extension returns without exporting and without adding an
                // outcome, but finally still restores the UI.
                if( mExtention2Translator.TryGetValue( extension, out translator ) == false )
                {
                    return;
                }

                if( translator == null )
                {
                    return;
                }

                // The result is cast to SVG export options, matching the only translator
                // registered in the constructor.
                SVGTranslatorExportOptions translatorOptions = translator.CreateExportOptions() as SVGTranslatorExportOptions;
                //light weight XML
                translatorOptions.FileName = vectorOptions.FileName;
                translatorOptions.UseOGSWayToPubish = vectorOptions.UseOGSWayToPubish;
                translatorOptions.SaveWithVectorMode = vectorOptions.SaveWithVectorMode;
                translatorOptions.InternalEdgeWidth = vectorOptions.InternalEdgeWidth;
                translatorOptions.SilhouetteEdgeWidth = vectorOptions.SilhouetteEdgeWidth;
                translator.Export( translatorOptions );
            }

            finally
            {
                base.Application.ControlManager.ProgressBar.Visible = false;
                busyCursor.Stop();

                base.Application.StatusBarText = statusBarText;
            }
        }
        #endregion
    }
}
