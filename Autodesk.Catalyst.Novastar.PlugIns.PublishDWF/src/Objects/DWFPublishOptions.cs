/*
 * Holds the settings specific to a DWF publish, on top of those in PublishOptions: the output file
 * name, whether to show the file in a viewer afterwards, and whether to include annotations.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Components.Model;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.Objects
{
    public class DWFPublishOptions : PublishOptions
    {
        /// <summary>
        /// Stays null until a caller assigns a name; no default path is supplied.
        /// </summary>
        private string mFileName;
        public string FileName
        {
            get { return mFileName;}
            set { mFileName = value; }
        }
        /// <summary>
        /// Both flags start as true, so an unconfigured options object shows the result and
        /// includes annotations.
        /// </summary>
        private bool mDisplayFileInViewer = true;
        public bool DisplayFileInViewer
        {
            get { return mDisplayFileInViewer; }
            set { mDisplayFileInViewer = value; }
        }
        private bool mPublishAnnotation = true;
        public bool PublishAnnotations
        {
            get { return mPublishAnnotation; }
            set { mPublishAnnotation = value; }
        }        
    }
}
